/*
 * When the player's capsule collider enters this trigger, plays the bat particles and deactivates
 * this object, so it cannot fire again while inactive.
 */
using UnityEngine;

public class BatAnimalViewcomponent : MonoBehaviour
{
    public ParticleSystem bat;

    private void OnTriggerEnter(Collider other)
    {

        if (other is CapsuleCollider &&  ReferenceEquals(other.gameObject , GM.Player.PlayerView.gameObject))
        {
            bat.Play();
            gameObject.SetActive(false);
        }

    }
}
