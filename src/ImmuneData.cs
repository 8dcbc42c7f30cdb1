/*
 * Tracks how long an immunity granted by a MasterItem has left, starting from the item's
 * EffectDuration or resetting to it.
 */
using UnityEngine;

public class ImmuneData {

    private MasterItem data;
    private float timeLifeRemain;

    public ImmuneData(MasterItem _dt) {
        this.data = _dt;
        this.timeLifeRemain = _dt.EffectDuration;
    }

    /// <summary>
    /// Restores an immunity with a given time left instead of the full duration.
    /// </summary>
    public ImmuneData(MasterItem _dt, float _t) {
        this.data = _dt;
        this.timeLifeRemain = _t;
    }

    public MasterItem Data {
        get { return this.data; }
    }

    public float TimeLifeRemain {
        get { return this.timeLifeRemain; }
        set { this.timeLifeRemain = value; }
    }

    public void ResetDuration() {
        this.timeLifeRemain = this.data.EffectDuration;
    }

}
