/*
 * Serializable item record: id, texts, icon, amount, slot number and equip flag.
 */
using System;

[Serializable]
public class ItemData
{
    public string id;
    public string name;
    public string description;
    public string icon;
    public int amount;
    public int slot;
    public bool equip;
}
