/// <summary>
/// Holds one string constant, USER_DATA_CHANGE, whose value is its own name.
/// </summary>
public static class DataEventDefine
{
    public const string USER_DATA_CHANGE = "USER_DATA_CHANGE";
}
