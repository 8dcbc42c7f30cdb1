/*
 * Shows weapon models and slash objects for an enemy from integer IDs, and hides them again. IDs
 * group by their leading digit: 1x is the katana, 2x the taiken, 3x the kunai, 4x the axes and 5x
 * the shield swords, with the second digit selecting a slash or action. ID 20 drops a cloned
 * taiken from above and ahead of the enemy. IDs 31 and 32 throw a new kunai from the right or left
 * anchor. HideWeaponById hides one family's models, or all of them for -1, and does nothing for an
 * unknown ID.
 */
using UnityEngine;

//Treaso Animation Viewcomponent

public class TreasoAnimationViewComponent : MonoBehaviour
{
    [Header("katana")]
    public GameObject katanaModel;
    public GameObject[] katanaSlashes;

    [Header("taiken")]
    public GameObject taikenModel;
    public GameObject orbPreparedForTaiken;

    [Header("axes")]
    public GameObject[] axeModels;
    public GameObject[] axeSlashes;

    [Header("ShieldSwords")]
    public GameObject[] shieldModels;
    public GameObject[] shieldSlashes;

    [Header("kunais")]
    public GameObject kunaiModel;
    public Transform kunaiAnchorR;
    public Transform kunaiAnchorL;

    public void WeaponShow(int id)
    {
        print("WeaponShow " + id);
        
        // Tests the decimal text, so 5, 50 to 58 and any other number beginning with 5 show both
        // shield models; negative IDs begin with "-" and never match.
        if (id.ToString().StartsWith("5"))
        {
            // shield sword spawn
            shieldModels[0].SetActive(true);
            shieldModels[1].SetActive(true);
        }

        switch (id)
        {
            case 1:
                katanaModel.SetActive(true);
                break;
            case 10:
                // IDs 10 to 13 activate katanaSlashes 0 to 3, so that array needs at least four
                // entries.
                katanaSlashes[0].SetActive(true);
                break;
            case 11:
                katanaSlashes[1].SetActive(true);
                break;
            case 12:
                katanaSlashes[2].SetActive(true);
                break;
            case 13:
                katanaSlashes[3].SetActive(true);
                break;
            case 2:
                orbPreparedForTaiken.SetActive(true);
                break;
            case 20:
                // Instantiate copies the template's inactive state, so the clone is activated
                // explicitly.
                GameObject clone = Instantiate(taikenModel);
                clone.SetActive(true);
                // Places the clone 5 units ahead of and 10 units above this object, pointing down,
                // and throws it with this enemy's EnemyView; the template needs an
                // ExplosionProjectViewComponent.
                clone.transform.position = transform.position + transform.forward * 5 + transform.up * 10;
                clone.transform.forward = Vector3.down;
                clone.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
                break;
            case 31:
                WeaponShow(3);
                // A new kunai starts at the right anchor, faces this object's forward and is
                // thrown as a dagger with Combo_1; case 32 does the same from the left anchor with
                // Combo_2.
                GameObject kunaiR = Instantiate(kunaiModel);
                kunaiR.transform.position = kunaiAnchorR.position;
                kunaiR.transform.forward = transform.forward;
                DaggerViewComponent daggerR = kunaiR.GetComponent<DaggerViewComponent>();
                daggerR.Throw(transform, WeaponType.Dagger, AttackType.Combo_1);
                break;
            case 32:
                WeaponShow(3);
                GameObject kunaiL = Instantiate(kunaiModel);
                kunaiL.transform.position = kunaiAnchorL.position;
                kunaiL.transform.forward = transform.forward;
                DaggerViewComponent daggerL = kunaiL.GetComponent<DaggerViewComponent>();
                daggerL.Throw(transform, WeaponType.Dagger, AttackType.Combo_2);
                break;
            case 4:
                axeModels[0].SetActive(true);
                axeModels[1].SetActive(true);
                break;
            case 40:
                // IDs 40 and 41 activate the two axe slashes.
                axeSlashes[0].SetActive(true);
                break;
            case 41:
                axeSlashes[1].SetActive(true);
                break;
            case 5:
                shieldModels[0].SetActive(true);
                shieldModels[1].SetActive(true);
                break;
            case 50:
                // IDs 50 to 58 activate shieldSlashes 0 to 8, so that array needs at least nine
                // entries.
                shieldSlashes[0].SetActive(true);
                break;
            case 51:
                shieldSlashes[1].SetActive(true);
                break;
            case 52:
                shieldSlashes[2].SetActive(true);
                break;
            case 53:
                shieldSlashes[3].SetActive(true);
                break;
            case 54:
                shieldSlashes[4].SetActive(true);
                break;
            case 55:
                shieldSlashes[5].SetActive(true);
                break;
            case 56:
                shieldSlashes[6].SetActive(true);
                break;
            case 57:
                shieldSlashes[7].SetActive(true);
                break;
            case 58:
                shieldSlashes[8].SetActive(true);
                break;
        }
    }
    public void HideWeaponById(int id)
    {
        switch (id)
        {
            // Hides the katana, taiken, axe and shield models only; slash objects, the orb and
            // thrown kunai are left as they are.
            case -1:
                katanaModel.SetActive(false);
                taikenModel.SetActive(false);
                axeModels[0].SetActive(false);
                axeModels[1].SetActive(false);
                shieldModels[0].SetActive(false);
                shieldModels[1].SetActive(false);
                break;
            case 1:
                katanaModel.SetActive(false);
                break;
            case 2:
                // Hides the taiken template, not the clones dropped by ID 20.
                taikenModel.SetActive(false);
                break;
            case 4:
                axeModels[0].SetActive(false);
                axeModels[1].SetActive(false);
                break;
            case 5:
                shieldModels[0].SetActive(false);
                shieldModels[1].SetActive(false);
                break;
        }
    }
}
