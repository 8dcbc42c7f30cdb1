/*
 * Plays a burning enemy's fire and explosion particles and sounds, and lets it act as a bomb that
 * burns the player and then kills itself. Once InBombMode is set, Update explodes the enemy as
 * soon as the player comes within explosionDamageDistance. OnActiveBomb instead explodes it by
 * chance when both IsBomb and fire mode are set. Both explosion paths build the same burn status,
 * pass it to GM.Combat.Hit, and call Die.
 */
using UnityEngine;
using UnityEngine.AI;

public class FireMonsterViewComponent : MonoBehaviour
{
		[SerializeField]
		private ParticleSystem onFireParticle;
		[SerializeField]
		private ParticleSystem onExplosionParticle;
		public float explosionForce;
		[HideInInspector] public bool IsInFireMode;
		private bool InBombMode;
		public float DamageMultiplier;
		public bool IsBomb;
		public float explosionDamageDistance = 2;
		public PlayerStatus badStatus;

		public float lifeTime;
		public float damage;
		public int Propability;
		
		/// <summary>
		/// A negative index means no sound is played.
		/// </summary>
		public int soundBomExplosionIndex = -1;
		public int soundFireIndex = -1;
		
		/// <summary>
		/// The fire particle is stopped only for bombs. The explosion object is activated before
		/// Play in case it starts inactive.
		/// </summary>
		void BombExplosion () {
				if (IsBomb) {
						onFireParticle.Stop ();
				}
				if(soundBomExplosionIndex >= 0)
					GetComponent<EnemyView> ().PlaySE(soundBomExplosionIndex);
				onExplosionParticle.gameObject.SetActive(true);
				onExplosionParticle.Play ();
		}

		public void OnFire (bool onFire) {
				IsInFireMode = onFire;
				if (IsInFireMode) {
						onFireParticle.gameObject.SetActive(true);
						onFireParticle.Play ();
						if(soundFireIndex >= 0)
							GetComponent<EnemyView> ().PlaySE(soundFireIndex);
				} else {
						onFireParticle.Stop ();
				}
		}

		public void StartFireMode () {
				OnFire (true);
		}

		/// <summary>
		/// Besides stopping the fire, this needs an EnemyView on the object to trigger the kneel
		/// animation and stop movement.
		/// </summary>
		public void StopFireMode () {
				OnFire (false);
				EnemyView enemy = GetComponent<EnemyView> ();
				enemy.AnimationViewComponent.SetTrigger (AnimatorParameter.KNEEL_DOWN);
				enemy.StopMove (0);
		}

		public void StopBurningParticle () {
				onFireParticle.Stop ();
		}

		void OnActiveBomb () {
				if (IsBomb && IsInFireMode) {
						// The integer Random.Range excludes its maximum, so r is one of 0 through
						// 100. The test r < 90 therefore passes 90 out of 101 times, about 89
						// percent.
						int r = Random.Range (0, 101);
						if (r < 90) {
								BombExplosion ();
								EnemyView enemy = GetComponent<EnemyView> ();
								// Only a player within range is hit, but the enemy dies whenever
								// the roll succeeds.
								if (Vector3.Distance (transform.position, GM.Player.PlayerView.transform.position) < explosionDamageDistance) {
										MasterBadStatusData data = new MasterBadStatusData ();
										data.Type = PlayerStatus.BURN;
										data.LifeTime = 5f;
										data.EffectTime = 1f;
										data.Value = 10;
										data.Propability = 100;
										data.Icon = GM.Combat.GetIconNameByStatus (data.Type);
										GM.Combat.Hit (enemy, GM.Player.PlayerView, WeaponType.None, AttackType.None, data, null, 14);
								}
								enemy.Die (false);
						}
				}
				// This is cleared on every call, so any pending proximity explosion is cancelled
				// whether or not the bomb went off.
				InBombMode = false;
		}

		void Update () {
				// Checked every frame; clearing InBombMode at the end makes this fire only once.
				if (InBombMode && Vector3.Distance (transform.position, GM.Player.PlayerView.transform.position) < explosionDamageDistance) {
						BombExplosion ();
						EnemyView enemy = GetComponent<EnemyView> ();
						enemy.StopMove (0);
						MasterBadStatusData data = new MasterBadStatusData ();
						data.Type = PlayerStatus.BURN;
						data.LifeTime = 5f;
						data.EffectTime = 1f;
						data.Value = 10;
						data.Propability = 100;
						data.Icon = GM.Combat.GetIconNameByStatus (data.Type);
						GM.Combat.Hit (enemy, GM.Player.PlayerView, WeaponType.None, AttackType.None, data, null, 14);
						enemy.Die (false);
						InBombMode = false;
				}
		}

		/// <summary>
		/// Only arms the bomb; the explosion waits for the distance check in Update.
		/// </summary>
		void OnBombMode () {
				InBombMode = true;
		}
}
