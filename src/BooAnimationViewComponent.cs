/*
 * Spawns kunai projectiles for an enemy's attacks, chosen by index through spawnAttack. Each kunai
 * is cloned from kunaiTemplate, placed at the template's local offset from this object with the
 * template's facing, detached, activated and thrown for this object's EnemyView. attack1 throws
 * template 7, and attack2 throws templates 0 to 4 at once. attack3 runs a coroutine that fires a
 * spread of ten from template 5, pauses, then rains ten from template 6 around the player.
 */
using System;
using System.Collections;
using UnityEngine;

public class BooAnimationViewComponent : FXSpawnerBaseComponent
{
    public GameObject[] kunaiTemplate;
    public float kunaiSpawnGap = 0.05f;
    public float  spawnRndOffsetMax = 1.0f;

    public float kunaiRainGap = 0.2f;
    public float kunaiRainOffsetMax = 1f;

    public void spawnAttack(int index)
    {
        switch (index)
        {
            case 1:
                attack1();
                break;

            case 2:
                attack2();
                break;

            case 3:
                attack3();
                break;

            // Indexes other than 1 to 3 do nothing.
            default:
                break;
        }
    }

    public GameObject getKunaiClone(int index)
    {
        GameObject kunaiClone = GM.Effect.CloneEffect(kunaiTemplate[index], transform.position, transform.forward, true);
        // Parenting for a moment applies the template's local position relative to this object;
        // unparenting then leaves the clone at that world position.
        kunaiClone.transform.parent = transform;
        kunaiClone.transform.localPosition = kunaiTemplate[index].transform.localPosition;
        kunaiClone.transform.forward = kunaiTemplate[index].transform.forward;
        kunaiClone.transform.parent = null;

        kunaiClone.SetActive(true);
        if (kunaiClone.GetComponent<ExplosionProjectViewComponent>() != null)
        {
            kunaiClone.GetComponent<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
        }
        if (kunaiClone.GetComponentInChildren<ExplosionProjectViewComponent>() != null)
        {
            kunaiClone.GetComponentInChildren<ExplosionProjectViewComponent>().Throw(GetComponent<EnemyView>());
        }

        return kunaiClone;
    }


     public void attack1()
    {       
        getKunaiClone(7);
    }

    public void attack2()
    {
        for (int i = 0; i < 5; i++)
        {
            GameObject kunaiClone = getKunaiClone(i);
        }
    }

    public void attack3()
    {       
        StartCoroutine(_attack3());
    }

    IEnumerator _attack3()
    {
        for (int i = 0; i < 10; i++)
        {
            GameObject kunaiClone = getKunaiClone(5);
            // A random sideways offset within plus or minus half of spawnRndOffsetMax; with the
            // default of 1 that is -0.5 to 0.5 along the kunai's right axis.
            Vector3 offset = kunaiClone.transform.right * (-spawnRndOffsetMax/2 + UnityEngine.Random.value * spawnRndOffsetMax);
            kunaiClone.transform.position += offset;
            yield return new WaitForSeconds(kunaiSpawnGap);
        }

        // WaitForSeconds isn't scaled by GM.TimeManager.TIMESCALE, so these gaps ignore it.
        yield return new WaitForSeconds(0.5f);

        for (int i = 0; i < 10; i++) {
            GameObject kunaiClone = getKunaiClone(6);
            Vector3 offset = kunaiClone.transform.right * (-kunaiRainOffsetMax / 2 + UnityEngine.Random.value * kunaiRainOffsetMax)
                             + kunaiClone.transform.forward * (-kunaiRainOffsetMax / 2 + UnityEngine.Random.value * kunaiRainOffsetMax);
            // Each rain kunai is moved to the player's current position plus a random offset
            // within a square of side kunaiRainOffsetMax, on the kunai's right and forward axes.
            kunaiClone.transform.position = GM.Player.PlayerView.transform.position + offset;
            GM.Sound.PlayEffect( SoundType.SFX_EBT_9003_FALLENKUNAI_FALL_1);
            yield return new WaitForSeconds(kunaiRainGap);
        }
    }

    public void OnPreFallingKunai()
    {
        // Spawns effects 0 and 1 through the base spawner and resets each one's local rotation to
        // zero.
        spawnFXatIndex(0).transform.localRotation = Quaternion.Euler(Vector3.zero);
        spawnFXatIndex(1).transform.localRotation = Quaternion.Euler(Vector3.zero);
    }
}
