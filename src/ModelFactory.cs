/*
 * Maps object IDs to the factory that builds their model, and a model to its prefab's resource
 * file. The static constructor registers one instance of each listed factory in Factories. By
 * picks the factory whose Prefix equals the ID's first three characters, and LoadModel on that
 * factory builds the model. SetSpawnPointData copies a spawn point's position, rotation and map
 * onto any model.
 */
using System;
using System.Collections.Generic;

public class ModelFactory
{
    public string Prefix = string.Empty;

    public string Path = string.Empty;

    public static List<ModelFactory> Factories;

    static ModelFactory()
    {
        var list = new List<ModelFactory>();

        list.Add(new EnemyModelFactory());
        list.Add(new PlayerFactory());
        list.Add(new GimmickModelFactory());
        list.Add(new NpcModelFactory());
        list.Add(new EnemyGroupModelFactory());
        list.Add(new SavePointModelFactory());
        list.Add(new StartPointModelFactory());
        list.Add(new MapJumpModelFactory());
        list.Add(new SafeZoneModelFactory());
        list.Add(new SoundPointModelFactory());
        list.Add(new RegionPointModelFactory());
        Factories = list;
    }

    /// <summary>
    /// 팩토리에서 갖고 있는 프리픽스를 확인하고 헤더 정보를 제공하기
    /// </summary>
    public static ModelFactory By(string baseId)
    {
       // Substring throws for IDs shorter than three characters, such as "ab".
       var header = baseId.Substring(0, 3);

        ModelFactory info = null;
        foreach (var factory in Factories)
        {
            // There is no break, so if two prefixes matched, the later registered factory would
            // win. StartPointModelFactory keeps an empty prefix and never equals a three-character
            // header.
            if (factory.Prefix.Equals(header))
            {
                info = factory;
            }
        }

        if(info==null)
        {
            Logger.Log(null, "ModelFactory", "Not Found {0}", baseId);
        }

        return info;
    }

    public static void SetSpawnPointData(BaseObjectModel model, MasterSpawnPoint spawnPoint)
    {
        model.PosX = spawnPoint.PosX;
        model.PosZ = spawnPoint.PosZ;
        model.RotY = spawnPoint.RotY;
        model.Area = spawnPoint.MapId;
    }

    public virtual BaseObjectModel LoadModel(string baseId, UserObject userObject)
    {
        return null;
    }

    public virtual string ResPathOf(BaseObjectModel model)
    {
        // A null or empty Prefab falls back to the master ID.
        var prefab = string.IsNullOrEmpty(model.Prefab) ? model.MasterID : model.Prefab;

        //prefab의 내부 명칭으로 파일명을 구해옴
        var file = ResourceConvention.Instance.GetFilePath(prefab, ResourceConvention.ResourceType.None);

        return file;
    }

}
