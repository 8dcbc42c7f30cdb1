using UnityEngine;

public class DragonThunderStrikeViewComponent : MonoBehaviour {

    public float lifeTime = 1.0f;

    // Use this for initialization
    void Start () { }

    // Update is called once per frame
    void Update () {

        // Scaled time keeps the strike alive longer when game time slows. The object destroys
        // itself once lifeTime reaches zero.
        lifeTime -= (Time.deltaTime * GM.TimeManager.TIMESCALE);

        if (lifeTime <= 0) {
            Destroy (this.gameObject);
        }
    }
}
