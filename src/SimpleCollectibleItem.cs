/*
 * Handles a dropped pickup. Start picks the target (the "NPC_9009" character if targetVio,
 * otherwise the player view) and flies a parabolic arc to a point 3 to 5 units from the drop spot,
 * in a direction turned from the line pointing away from the target, with a shorter second hop if
 * bounce is set. Once collection begins, by autoCollect mid-flight or by a DoCollect call, a short
 * random delay passes. Update then spirals the item in around the target while shrinking it, and
 * destroys it when close.
 */
using UnityEngine;
using System.Collections;

public class SimpleCollectibleItem : MonoBehaviour
{
    private enum DROP_ITEM_STATE
    {
        MOVE_OUT,
        CHECK,
        COLLECT
    }

    /// <summary>
    /// Used twice: as a divisor, so autoCollect starts after 1/1.25 = 80% of the flight time, and
    /// as a squared distance, so absorption happens within sqrt(1.25) ≈ 1.12 units.
    /// </summary>
    const float absorbRange = 1.25f;
    const float collectRange = 20f;
    const float checkRange = 60f;
    /// <summary>
    /// Serves as the arc's gravity: vertical speed drops by 40 per scaled second.
    /// </summary>
    const float dragDownThreshold = 40f;

    public GameObject core;
    public GameObject coreEffect;

    public Vector3 targetPosition;
    public int itemPosIndex;
    public bool autoCollect;
    public bool bounce;
    public bool targetVio;

    public GameObject onDestroyFX;

    public float outTimeFactor = 1.0f;
    public float flyAngle = 60f;

    private Vector3 desiredPosition;
    private float radius = 0.75f; //吃到道具后围着角色转的半径
    private float radiusSpeed = 10f; //运动半径的速度
    private float rotationSpeed = 360f; // 转圈的速度360/秒
    private float accelaration = 10f;
    private float scaleSpeed = 1.5f;

    private bool dropping = true;
    private bool collecting = false;

    private Transform targetTransform;

    private bool waitForCollect = false;

    IEnumerator Start()
    {
        if (targetVio)
        {
            targetTransform = GM.Objects.GetCharacter("NPC_9009").transform;
        }
        else
        {
            targetTransform = GM.Player.PlayerView.transform;
        }

        collecting = false;

        Vector3 distance = (transform.position - targetTransform.position).normalized;
        // Turns the away-from-target direction around world up by 30 to 40 degrees times
        // itemPosIndex, so items with different indexes fan out. Example: index 2 turns it 60 to
        // 80 degrees.
        distance = Quaternion.AngleAxis(Random.Range(30f, 40f) * itemPosIndex, Vector3.up) * distance * Random.Range(3f, 5f);

        targetPosition = transform.position + distance;

        yield return StartCoroutine(ParapoleMovement());

        if (bounce)
        {
            // The bounce lands a quarter of the first offset further on from where the first arc
            // ended.
            targetPosition = transform.position + distance / 4;
            yield return StartCoroutine(ParapoleMovement());

            dropping = false;
        }
    }

    /// <summary>
    /// waitForCollect makes repeated calls, such as autoCollect's call every frame, start only one
    /// delay; any AutoDestruct component on this object is removed first.
    /// </summary>
    public void DoCollect()
    {
        if (waitForCollect == false)
        {
            Destroy(GetComponent<AutoDestruct>());
            waitForCollect = true;
            StartCoroutine(DelayCollect());
        }
    }

    IEnumerator DelayCollect()
    {
        yield return new WaitForSeconds(Random.Range(0.1f, 0.2f));
        if (collecting == false)
        {
            collecting = true;
        }
    }

    IEnumerator ParapoleMovement()
    {
        yield return null;

        //目標物と自機の距離
        float target_Distance = Vector3.Distance(transform.position, targetPosition);
        float randomAngle = flyAngle;
        //np.p.sin(2 * rad_angle) / 9.8を使い飛距離から速度を割り出す
        float projectile_Velocity = target_Distance / (Mathf.Sin(2 * randomAngle * Mathf.Deg2Rad) / 40);
        //ベクトルのx軸成分を出す
        float Vx = Mathf.Sqrt(projectile_Velocity) * Mathf.Cos(randomAngle * Mathf.Deg2Rad);
        //ベクトルのy軸成分を出す
        float Vy = Mathf.Sqrt(projectile_Velocity) * Mathf.Sin(randomAngle * Mathf.Deg2Rad);
        //目標物までの飛行時間 = 距離／速度(※速度にはベクトルも含まれているので垂直方向の速度を求めることもここでできる)
        float flightDuration = target_Distance / Vx / outTimeFactor;

        //砲弾を飛ばすという点で、その砲弾の矢印を目標の方に向けるように設置
        transform.rotation = Quaternion.LookRotation(targetPosition - transform.position);

        float elapse_time = 0;

        // Example: d = 4 and flyAngle 60 give sin 120° = 0.866, speed² ≈ 184.8, Vx ≈ 6.80, Vy ≈
        // 11.77 and a duration ≈ 0.588 s, where 11.77·0.588 − 20·0.588² ≈ 0. An outTimeFactor
        // above 1 ends the flight before it lands.
        while (elapse_time < flightDuration)
        {
            transform.Translate(0, (Vy - (dragDownThreshold * elapse_time)) * Time.deltaTime * GM.TimeManager.TIMESCALE, Vx * Time.deltaTime * GM.TimeManager.TIMESCALE);

            elapse_time += Time.deltaTime * GM.TimeManager.TIMESCALE;


            yield return null;

            // This runs after the yield, so the check uses the updated time; DoCollect's flag
            // keeps repeat calls harmless.
            if (autoCollect && elapse_time > flightDuration / absorbRange)
            {
                DoCollect();
            }
        }
    }

    void Update()
    {
        if (collecting)
        {
            // Both the inward speed and the orbit speed grow by 10 per scaled second; the orbit
            // starts at 360 degrees/s.
            radiusSpeed += accelaration * Time.deltaTime * GM.TimeManager.TIMESCALE;
            rotationSpeed += accelaration * Time.deltaTime * GM.TimeManager.TIMESCALE;
            transform.RotateAround(targetTransform.position, Vector3.up, rotationSpeed * Time.deltaTime * GM.TimeManager.TIMESCALE);
            // The point at radius 0.75 from the target in the item's current direction;
            // MoveTowards pulls the item toward it at radiusSpeed.
            desiredPosition = (transform.position - targetTransform.position).normalized * radius + targetTransform.position;
            transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * GM.TimeManager.TIMESCALE * radiusSpeed);

            // Shrinks uniformly by 1.5 per scaled second, based on the x scale.
            float s = transform.localScale.x - Time.deltaTime * GM.TimeManager.TIMESCALE * scaleSpeed;
            transform.localScale = new Vector3(s, s, s);

            // sqrMagnitude against 1.25 means within about 1.12 units, which is outside the 0.75
            // orbit radius, so the pull-in reaches it. The effect is placed half a unit up the
            // target before this object is destroyed.
            if ((transform.position - targetTransform.position).sqrMagnitude <= absorbRange)
            {
                if (onDestroyFX != null)
                {
                    onDestroyFX.transform.position = targetTransform.position + targetTransform.up * 0.5f;
                    onDestroyFX.SetActive(true);
                }
                Destroy(gameObject);
            }
        }
    }
}
