/*
 * Master record listing location ids, read through HistoryService.GetDropLocation; the list starts
 * empty.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MasterDropLocation : MasterModel
{
    public MasterDropLocation()
    {
        Locations = new List<string>();
    }

    public List<string> Locations { get; set; }
}
