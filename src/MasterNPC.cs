/*
 * NPC master row: the range it reacts in, plus its script, prefab, description and image.
 */
using System;
using LitJson;
using UnityEngine;
using SQLite4Unity3d;
[Serializable]
public class MasterNPC : MasterModel {

    public MasterNPC()
    {

    }
    public float ReactionRange { get; set; }
    public string Script { get; set; }
    public string Prefab { get; set; }
    public string Description { get; set; }
    public string Image { get; set; }
}
