using System.Collections;
using UnityEngine;

/// <summary>
/// Sends an energy effect from the player (this object) to a target: a copy of energyTemplate flies
/// to the target over flyDuration seconds of scaled game time, and is destroyed on arrival.
/// </summary>
public class EnergyPassControl : MonoBehaviour
{
    public GameObject energyTemplate;
    public float flyDuration = 1f;

    public void ReleaseEnergy(Transform target)
    {
        if (energyTemplate == null || target == null)
        {
            return;
        }

        GameObject energy = Instantiate(energyTemplate);
        energy.transform.position = transform.position;
        energy.SetActive(true);
        StartCoroutine(FlyToTarget(energy, transform.position, target));
    }

    IEnumerator FlyToTarget(GameObject energy, Vector3 start, Transform target)
    {
        float timer = 0f;

        while (timer < flyDuration && energy != null && target != null)
        {
            timer += Time.deltaTime * GM.TimeManager.TIMESCALE;
            energy.transform.position = Vector3.Lerp(start, target.position, Mathf.Clamp01(timer / flyDuration));
            yield return null;
        }

        if (energy != null)
        {
            Destroy(energy);
        }
    }
}
