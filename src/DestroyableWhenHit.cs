using UnityEngine;

/// <summary>
/// Marks a projectile that a player attack can set off: AttackViewComponent explodes its
/// ExplosionProjectViewComponent at once when the attack touches it.
/// </summary>
public class DestroyableWhenHit : MonoBehaviour
{
}
