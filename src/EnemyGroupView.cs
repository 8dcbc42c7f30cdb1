/*
 * Runs a group of enemies for one model. It spawns their views from the field service's group
 * settings, tracks the live ones and respawns them on a timer once all have died. EnemyDie starts
 * respawnTimer, Update counts it down and calls SpawnEnemy, and FixedUpdate switches each enemy's
 * behavior tree on or off from the group's enable state, forceHide and game loading. One-time
 * groups whose UserData.isActive is false skip spawning in Binding, Update and FixedUpdate. The
 * remaining methods return target points around the group's center, scaled by Master.Radius, for
 * patrolling, retreating and circling the player.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BehaviorDesigner.Runtime;
using DarkTest.Factories;
using UnityEngine;
using ObreBex;
using Object = UnityEngine.Object;

public class EnemyGroupView : ObjectView<EnemyGroupModel>
{
    /// <summary>
    /// -1 means no respawn is pending. EnemyDie sets RespawnTime here and Update counts it down.
    /// With a RespawnTime of 0, Update skips the countdown and spawns on the next frame, because 0
    /// is neither above 0 nor -1.
    /// </summary>
    private float respawnTimer = -1f;
    /// <summary>
    /// Set by Hide and checked by FixedUpdate, so trees of a hidden group are not switched back on
    /// each physics step.
    /// </summary>
    private bool forceHide;
    /// <summary>
    /// Stays true once SpawnEnemy has run, so the auto-spawn in FixedUpdate fires once for this
    /// view.
    /// </summary>
    private bool spawned;

    /// <summary>
    /// Static, so it is shared by every group. The spawn callback clears it when the instance with
    /// the last index of a setting arrives.
    /// </summary>
    public static bool isLoading = false;

    /// <summary>
    /// Filled by the instantiation callbacks in SpawnEnemy, not at the time of the request, so
    /// EnemyCount can lag behind what was asked for.
    /// </summary>
    private List<EnemyView> enemies = new List<EnemyView>();

    public EnemyGroupView()
    {
    }
    public int EnemyCount => enemies.Count;

    private void Start()
    {
    }

    /// <summary>
    /// Names the object after MasterID before the one-time check, so inactive one-time groups still
    /// get their name but never spawn here.
    /// </summary>
    public override void Binding(BaseObjectModel model)
    {
        base.Binding(model);
        name = model.MasterID;
        if (!Model.UserData.isActive && Model.Master.OneTimes)
            return;

        if (Model.Master.AutoSpawn && IsEnable())
        {
            SpawnEnemy();
        }
    }

    /// <summary>
    /// Affects only the enemies in the list right now. When unhiding, a tree is switched back on
    /// only if the group is enabled.
    /// </summary>
    public void Hide(bool hide)
    {
        forceHide = hide;

        foreach (var enemyView in enemies)
        {
            if (hide)
                enemyView.BehaviorTree.DisableBehavior();
            else if (IsEnable()) enemyView.BehaviorTree.EnableBehavior();

            var renderers = enemyView.GetComponentsInChildren<Renderer>();
            foreach (var renderer in renderers)
                renderer.enabled = !hide;
        }
    }


    /// <summary>
    /// When the list empties, this starts the respawn timer and raises ON_GROUP_CLEAR with the
    /// master Id. A one-time group is also marked inactive and saved, which makes Binding, Update
    /// and FixedUpdate skip it from then on.
    /// </summary>
    public void EnemyDie(EnemyView enemy)
    {
        enemies.Remove(enemy);
        if (enemies.Count <= 0)
        {
            respawnTimer = Model.Master.RespawnTime;
            UIEventDispatcher.TriggerEvent(GameEventName.ON_GROUP_CLEAR, Model.Master.Id);
            if (Model.Master.OneTimes)
            {
                Model.UserData.isActive = false;
                Model.UserData.Save();
            }
        }
    }

    /// <summary>
    /// Clears the list without touching earlier views, then requests Quantity instances for each
    /// setting. Views join the list only as their callbacks run.
    /// </summary>
    public void SpawnEnemy(bool isEventEnemy = false)
    {
        spawned = true;
        enemies.Clear();
        var settings = GM.Service<FieldService>().GetGroupSettings(Model.MasterID);
        foreach (var setting in settings)
        {
            for (var i = 0; i < setting.Quantity; i++)
            {
                EnemyView enemyView;
                // A for-loop variable is shared by every closure made in the loop, so without this
                // copy each callback could see i after the loop ended. The last-index test would
                // then never match.
                int index = i;
                var request = GM.Objects.InstanceView(setting.EnemyId, enemyObject =>
                {
                    enemyView = enemyObject.GetComponent<EnemyView>();
                    enemyView.Setup(this, isEventEnemy);
                    enemies.Add(enemyView);
                    if (index == setting.Quantity - 1) isLoading = false;
                });
            }
        }
    }

    /// <summary>
    /// Resumes only event characters. The null check skips entries whose objects have been
    /// destroyed.
    /// </summary>
    public void Fight()
    {
        foreach (EnemyView enemyView in enemies)
        {
            if (enemyView != null && enemyView.eventCharacter)
            {
                enemyView.ResumeFromEvent();
            }
        }
    }
    /// <summary>
    /// Each enemy waits a random 0.25 to 1 seconds before HAS_TARGET is set, so the group does not
    /// react in the same frame.
    /// </summary>
    public void RaiseAlert()
    {
        foreach (EnemyView enemyView in enemies)
        {
            StartCoroutine(DelayAlert(enemyView, UnityEngine.Random.Range(0.25f, 1f)));
        }
    }

    IEnumerator DelayAlert(EnemyView enemyView, float time)
    {
        yield return new WaitForSeconds(time);
        var haveTarget = enemyView.BehaviorTree.GetVariable(EnemyParameter.HAS_TARGET) as SharedBool;
        haveTarget.Value = true;
    }

    /// <summary>
    /// insideUnitCircle is 2D, so its y goes to world z and height stays at the group's own y. The
    /// point lies within Master.Radius of the center.
    /// </summary>
    public Vector3 GetPatrolPosition()
    {
        var rd = UnityEngine.Random.insideUnitCircle * Model.Master.Radius;
        return transform.position + new Vector3(rd.x, 0, rd.y);
    }
    /// <summary>
    /// percent scales the disc. For example, Radius 10 and percent 0.5 keep the point within 5
    /// units.
    /// </summary>
    public Vector3 GetPatrolPosition(float percent)
    {
        var rd = UnityEngine.Random.insideUnitCircle * Model.Master.Radius * percent;
        return transform.position + new Vector3(rd.x, 0, rd.y);
    }

    /// <summary>
    /// If the enemy and the player lie within 90 degrees of each other as seen from the center, the
    /// point goes on the enemy's side. Otherwise it goes opposite the player. Both are turned by a
    /// random integer angle from -10 to 9 degrees. With Radius 10 and radius 0.95, the point sits
    /// 9.5 units from the center.
    /// </summary>
    public Vector3 GetBackwardFromMCPosition(Vector3 currentEnemyPos, float radius = 0.95f)
    {
        var enemyVector = currentEnemyPos - transform.position;
        var MCVector = GM.Player.PlayerView.transform.position - transform.position;
        var angle = Vector3.Angle(enemyVector, MCVector);

        if (angle < 90f)
        {
            return transform.position + Quaternion.AngleAxis(UnityEngine.Random.Range(-10, 10), transform.up) * enemyVector.normalized * radius * Model.Master.Radius;
        }

        return transform.position - Quaternion.AngleAxis(UnityEngine.Random.Range(-10, 10), transform.up) * MCVector.normalized * radius * Model.Master.Radius;
    }

    /// <summary>
    /// Builds two candidates safeRange from the player by turning the player-to-enemy direction by
    /// minAngle up to maxAngle, once each way. The integer Range excludes maxAngle.
    /// </summary>
    public Vector3 GetAroundMCPosition(Vector3 currentEnemyPos, float safeRange = 5f, int minAngle = 45, int maxAngle = 90, bool clampInsideZone = true)
    {
        var MCPos = GM.Player.PlayerView.transform.position;
        var rightVector = MCPos + Quaternion.AngleAxis(UnityEngine.Random.Range(minAngle, maxAngle), transform.up) * (currentEnemyPos - MCPos).normalized * safeRange;
        var leftVector = MCPos + Quaternion.AngleAxis(UnityEngine.Random.Range(-maxAngle, -minAngle), transform.up) * (currentEnemyPos - MCPos).normalized * safeRange;

        if (clampInsideZone)
        {
            var result = Vector3.zero;
            var rightVectorDistance = Vector3.Distance(rightVector, transform.position);
            var leftVectorDistance = Vector3.Distance(leftVector, transform.position);
            // If both candidates lie outside the zone, both are pulled to its edge. The pick is
            // the one whose direction from the enemy differs more from the direction to the
            // player.
            if (rightVectorDistance > Model.Master.Radius && leftVectorDistance > Model.Master.Radius)
            {
                var rightDirection = rightVector - transform.position;
                rightVector = Vector3.ClampMagnitude(rightDirection, Model.Master.Radius) + transform.position;

                var leftDirection = leftVector - transform.position;
                leftVector = Vector3.ClampMagnitude(leftDirection, Model.Master.Radius) + transform.position;

                var MCDirection = MCPos - currentEnemyPos;
                if (Vector3.Angle(rightVector - currentEnemyPos, MCDirection) > Vector3.Angle(leftVector - currentEnemyPos, MCDirection))
                    result = rightVector;
                else result = leftVector;
            }
            else if (rightVectorDistance > Model.Master.Radius) result = leftVector;
            else if (leftVectorDistance > Model.Master.Radius) result = rightVector;
            else
            {
                result = UnityEngine.Random.Range(0, 2) == 1 ? rightVector : leftVector;
            }

            // Flattens to world height 0, not to the group's height. The unclamped return keeps
            // the candidate's height.
            result.Set(result.x, 0, result.z);
            return result;
        }

        return UnityEngine.Random.Range(0, 2) == 1 ? rightVector : leftVector;
    }

    /// <summary>
    /// When avoidAngle is not 180, the turn is drawn from avoidAngle to 360 - avoidAngle. For
    /// example, avoidAngle 30 gives 30 to 330 degrees, so the point never lands within 30 degrees
    /// of the current direction. inverse mirrors the point through the center.
    /// </summary>
    public Vector3 GetAroundZonePosition(Vector3 currentPos, float radius = 0.95f, float avoidAngle = 0f, bool inverse = false)
    {
        // The point lies radius (a share of the zone's Radius) from the center, the current
        // position's direction turned; avoidAngle 180 gives the exact opposite direction.
        var result = transform.position + Quaternion.AngleAxis(avoidAngle == 180f ? 180f : UnityEngine.Random.Range(avoidAngle, 360f - avoidAngle), transform.up) * (currentPos - transform.position).normalized * Model.Master.Radius * radius * (inverse ? -1 : 1);
        result.Set(result.x, 0, result.z);
        return result;
    }

    public Vector3 GetAwayFromPlayerAndAroundZone(Vector3 currentEnemyPos, float radius = 0.95f, bool avoidMC = true, float avoidDistance = 3f, float clampMove = 0f)
    {
        var result = Vector3.zero;
        // With avoidMC off, an enemy within avoidDistance of the player heads for the far edge
        // from its own side. Otherwise the enemy-to-player direction is used, measured out from
        // the center.
        if (!avoidMC)
        {
            if (Vector3.Distance(currentEnemyPos, GM.Player.PlayerView.transform.position) < avoidDistance)
            {
                result = transform.position + Quaternion.AngleAxis(UnityEngine.Random.Range(-2, 2), Vector3.up) * (transform.position - currentEnemyPos).normalized * Model.Master.Radius * radius;
            }
            else
            {
                result = transform.position + Quaternion.AngleAxis(UnityEngine.Random.Range(-2, 2), Vector3.up) * (GM.Player.PlayerView.transform.position - currentEnemyPos).normalized * Model.Master.Radius * radius;
            }

            result.Set(result.x, 0, result.z);
            return result;
        }

        var playerToEnemy = Vector3.Distance(GM.Player.PlayerView.transform.position, transform.position);
        var enemyToMCVector = currentEnemyPos - GM.Player.PlayerView.transform.position;
        var enemyToZoneVector = currentEnemyPos - transform.position;
        // playerToEnemy measures the player's distance from the group center. Inside a third of
        // Radius, the point goes to the enemy's side turned ±45 degrees, and this return skips
        // both the flattening and clampMove.
        if (playerToEnemy < Model.Master.Radius / 3f)
        {
            result = transform.position + Quaternion.AngleAxis(UnityEngine.Random.Range(-45, 45), Vector3.up) * enemyToZoneVector.normalized * Model.Master.Radius * radius;
            return result;
        }


        // cross is the center-to-enemy direction turned 90 degrees about up. Its angle to the
        // player-to-enemy vector tells which side the player is on and flips the sign of the
        // result.
        var cross = Quaternion.AngleAxis(90f, Vector3.up) * enemyToZoneVector;
        var mcOnRightSide = Vector3.Angle(enemyToMCVector, cross) < 90f;
        var zoneToEnemyAndMCtAngle = Vector3.Angle(enemyToZoneVector, enemyToMCVector);
        // When the enemy, the center and the player are nearly in line (under 20 or over 160
        // degrees), the turn is drawn from 60 to 119 degrees. Otherwise it is drawn from 50 to
        // 139.
        if (zoneToEnemyAndMCtAngle < 20f || zoneToEnemyAndMCtAngle > 160f)
            result = transform.position + Quaternion.AngleAxis(UnityEngine.Random.Range(60, 120), Vector3.up) * enemyToZoneVector.normalized * radius * Model.Master.Radius * (mcOnRightSide ? 1 : -1);
        else result = transform.position + Quaternion.AngleAxis(UnityEngine.Random.Range(50, 140), Vector3.up) * enemyToZoneVector.normalized * radius * Model.Master.Radius * (mcOnRightSide ? 1 : -1);

        result.Set(result.x, 0, result.z);

        // Limits the step from the enemy. With clampMove 2 and a target 5 units away, the result
        // is 2 units along that line.
        if (clampMove > 0f)
        {
            var clamp = result - currentEnemyPos;
            clamp = Vector3.ClampMagnitude(clamp, clampMove);
            result = currentEnemyPos + clamp;
        }
        return result;
    }

    public Vector3 GetStatregyPoint(Vector3 enemyPos, Vector3 MCPos, bool allowFollow = true)
    {
        var enemyPosAngle = Vector3.Angle(transform.forward, enemyPos - transform.position);
        var enemyRightPosAngle = Vector3.Angle(transform.right, enemyPos - transform.position);
        var MCPosAngle = Vector3.Angle(transform.forward, MCPos - transform.position);
        var MCRightPosAngle = Vector3.Angle(transform.right, MCPos - transform.position);
        // Each position gets a quadrant code from its angles to the group's forward and right
        // axes. In front and right gives 1, in front and left gives 2, behind and right gives -1,
        // and behind and left gives -2.
        int enemySpline = 0;
        int MCSpline = 0;
        if (enemyPosAngle > 90f)
        {
            if (enemyRightPosAngle > 90f)
                enemySpline = -2;
            else enemySpline = -1;
        }
        else
        {
            if (enemyRightPosAngle > 90f)
                enemySpline = 2;
            else enemySpline = 1;
        }

        if (MCPosAngle > 90f)
        {
            if (MCRightPosAngle > 90f)
                MCSpline = -2;
            else MCSpline = -1;
        }
        else
        {
            if (MCRightPosAngle > 90f)
                MCSpline = 2;
            else MCSpline = 1;
        }

        var enemyDistance = Vector3.Distance(transform.position, enemyPos);
        var MCDistance = Vector3.Distance(transform.position, MCPos);

        var enemyInHalf = enemyDistance < Model.Master.Radius / 2f;
        var MCInHalf = MCDistance < Model.Master.Radius / 2f;

        if (enemySpline == MCSpline)
        {
            if (enemyInHalf == MCInHalf)
            {
                if (enemyInHalf)
                {
                    if (enemyDistance < MCDistance)
                        return new Vector3()
                        {
                        };
                }
                else if (enemyDistance < MCDistance)
                    return new Vector3()
                    {
                    };
            }
            else if (enemyDistance < MCDistance)
                return new Vector3()
                {
                };
        }
        else if (enemyInHalf == MCInHalf)
        {
            if (enemyInHalf)
            {
                return new Vector3()
                {

                };
            }
        }
        else if (enemyInHalf)
        {
            return new Vector3()
            {                
            };
        }

        return Vector3.zero;
    }

    public override void Update()
    {
        base.Update();
        // When the camera check fails for an active group, the group is handed to the
        // observed-group list and its GameObject is deactivated, which stops this Update and
        // FixedUpdate.
        if (!IsEnableCamera() && Model.UserData.isActive)
        {
            GM.Objects.AddObservedEnemyGroup(this);
            gameObject.SetActive(false);
        }

        if (!Model.UserData.isActive && Model.Master.OneTimes)
            return;

        if (respawnTimer > 0)
        {
            // Scaled by the game's TIMESCALE. For example, with RespawnTime 5 and a TIMESCALE of
            // 0.5, about 10 real seconds pass before the respawn.
            respawnTimer -= Time.deltaTime * GM.TimeManager.TIMESCALE;
        }
        else if (respawnTimer != -1f)
        {
            respawnTimer = -1f;
            SpawnEnemy();
        }
    }

    private void FixedUpdate()
    {
        if (!Model.UserData.isActive && Model.Master.OneTimes)
            return;

        // Event characters are left out of both branches. Their trees are handled through Fight
        // and their own resume logic.
        if (IsEnable() && !forceHide && !GM.Instance.Loading)
        {
            if (!spawned && Model.Master.AutoSpawn)
            {
                SpawnEnemy();
            }

            for (int i = 0; i < enemies.Count; i++)
            {
                if (enemies[i] != null && !enemies[i].eventCharacter)
                {
                    enemies[i].BehaviorTree.EnableBehavior();
                }
            }
            
        }
        else
        {
            for (int i = 0; i < enemies.Count; i++)
            {
                // Only trees of enemies that are not in combat and not enabled on their own are
                // switched off, so fights in progress continue.
                if (enemies[i] != null && !enemies[i].eventCharacter && !enemies[i].InCombat.Value && !enemies[i].IsEnable())
                {
                    enemies[i].BehaviorTree.DisableBehavior();
                }
            }

        }
    }

    /// <summary>
    /// Returns four independent random points from GetPatrolPosition, all within Master.Radius of
    /// the center.
    /// </summary>
    public Vector3[] GenerateWaypoints()
    {
        var result = new List<Vector3>();
        for (int i = 0; i < 4; i++)
        {
            result.Add(GetPatrolPosition());
        }

        return result.ToArray();
    }
}
