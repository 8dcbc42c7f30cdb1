/*
 * Serializable shop master record with script, open and quit strings; the constructor gives
 * MenuItem an empty list.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterShop : MasterModel
{
    public MasterShop()
    {
        this.MenuItem = new List<string>();
    }

    public string Script { get; set; }
    public List<string> MenuItem { get; set; }
    public string OpenShop { get; set; }
    public string QuitShop { get; set; }
}
