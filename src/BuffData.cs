/*
 * Holds one timed buff of a given TattooType: its value, its total lifetime and its remaining
 * time. The type is fixed once built, while the value and both times can be changed through
 * setters.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BuffData {

    private TattooType type;
    private int buffValue;
    private float timeLifeRemain;
    private float timeLife;

    /// <summary>
    /// A new buff starts with its remaining time equal to its full lifetime.
    /// </summary>
    public BuffData(TattooType _type, int val, float _timeLife) {
        this.type = _type;
        this.buffValue = val;
        this.timeLife = _timeLife;
        this.timeLifeRemain = _timeLife;
    }

    /// <summary>
    /// Restores a buff that has already partly run, e.g. remaining 3 of lifetime 10, keeping both
    /// figures as given.
    /// </summary>
    public BuffData(TattooType _type, int val, float _timeLifeRemain, float _timeLife) {
        this.type = _type;
        this.buffValue = val;
        this.timeLifeRemain = _timeLifeRemain;
        this.timeLife = _timeLife;
    }

    public TattooType Type {
        get { return this.type; }
    }

    public int BuffValue {
        get { return this.buffValue; }
        set { this.buffValue = value; }
    }

    public float TimeLifeRemain {
        get { return this.timeLifeRemain; }
        set { this.timeLifeRemain = value; }
    }

    public float TimeLife {
        get { return this.timeLife; }
        set { this.timeLife = value; }
    }
}
