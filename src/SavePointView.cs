/*
 * Adds a trigger from save point master data in Start. When the player enters, it stores the
 * player position and saves slot 0. The float time acts as a cooldown: it starts at -1 so the
 * first entry saves, is set to 3 after each save, and counts down in Update by frame time. A save
 * can run again only once time drops below zero.
 */
using UnityEngine;

/// <summary>
/// Control save game when player in Save point
/// </summary>
public class SavePointView : ObjectView<SavePointModel>
{
    Collider col;
    float time = -1.0f;
    public SavePointView()
    {
    }

    /// <summary>
    /// AddCollider reads Model.Master, so the model must be bound before Unity calls Start.
    /// </summary>
    void Start()
    {
        AddCollider();
    }

    void Update()
    {
        if(time > 0)
        {
            // Only positive values are decremented. After a save, about 180 frames at 60 fps bring
            // 3.0 below zero.
            time -= Time.deltaTime;
        }
    }

    // Add collider base on master data
    void AddCollider()
    {
        if (Model.Master.ColliderType == ColliderType.BOX)
        {
            BoxCollider b = gameObject.AddComponent<BoxCollider>();
            b.center = new Vector3(Model.Master.CenterX, Model.Master.CenterY, Model.Master.CenterZ);
            b.size = new Vector3(Model.Master.SizeX, Model.Master.SizeY, Model.Master.SizeZ);
            col = b;
        }
        else
        {
            SphereCollider s = gameObject.AddComponent<SphereCollider>();
            s.center = new Vector3(Model.Master.CenterX, Model.Master.CenterY, Model.Master.CenterZ);
            s.radius = Model.Master.Radius;
            col = s;
        }

        col.isTrigger = true;
    }

    // Control save game when player in Save point
    void OnTriggerEnter(Collider other)
    {
        // Re-entering within about three seconds of a save is ignored.
        if(other.CompareTag(Tags.PLAYER) && time < 0)
        {
            // The position is stored before SaveGame so that the saved data includes it.
            GM.Service<UserInfoService>().SetLastPosition(GM.Player.PlayerView.transform.position);
            GM.Storage.SaveGame(0);
            time = 3.0f;
        }
    }

    void OnTriggerExit(Collider other)
    {
    }
}
