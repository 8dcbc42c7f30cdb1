/*
 * Serializable master-data record for a tattoo attribute node, with links to its neighbouring
 * attributes and a list of buff ids.
 */
using System.Collections.Generic;

[System.Serializable]
public class MasterTattooAttribute : MasterModel {

    /// <summary>
    /// BuffId starts as an empty list rather than null.
    /// </summary>
    public MasterTattooAttribute()
    {
        BuffId = new List<string>();
    }
    public int Status { get; set; }
    public int PointRequire { get; set; }
    public int AttributeTree { get; set; }
    public string AttributeBefore { get; set; }
    public string AttributeNext { get; set; }
    public string Description { get; set; }
    public bool IsInkSlot { get; set; }
    public List<string> BuffId { get; set; }
}
