/*
 * Master record listing source ids, read through HistoryService.GetDropSource; the list starts
 * empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterDropSource : MasterModel
{
    public MasterDropSource()
    {
        Sources = new List<string>();
    }

    public List<string> Sources { get; set; }
}
