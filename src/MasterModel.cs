/*
 * Base for master rows keyed by a string primary key, filled from parsed JSON through ParseDict.
 */
using System;
using System.Collections.Generic;
using SQLite4Unity3d;
using System.Text;

/// <summary>
/// ユーザーが持つマスター系テーブル基底
/// </summary>
[Serializable]
public abstract class MasterModel : BaseModel
{
    /// <summary>
    /// コンストラクタ
    /// </summary>
    protected MasterModel()
    {
    }

    [PrimaryKey]
    public string Id { set; get; }

    public string MyContent { set; get; }

    public virtual void ParseDict(Dictionary<string, object> dict)
    {
        // A null dict leaves Id unchanged.
        if (dict != null)
        {
            Id = JsonParser.GetString(dict, "id");
        }
    }

    public sealed override string GetId()
    {
        // Throws if Id is null, since ToString is called on it.
        return Id.ToString();
    }
}
