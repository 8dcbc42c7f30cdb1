/// <summary>
/// Save slot numbers. Checkpoint saves (save points, events, tutorials, teleports) all write slot 0.
/// </summary>
public enum StorageSlot
{
    AUTOSAVE = 0,
}
