using System;
using System.Collections.Generic;
using System.Globalization;

/// <summary>
/// Reads typed values from a parsed JSON dictionary. A missing key or a null value gives the
/// type's empty value (null or 0).
/// </summary>
public static class JsonParser
{
    public static string GetString(Dictionary<string, object> dict, string key)
    {
        object value;

        if (dict == null || !dict.TryGetValue(key, out value) || value == null)
        {
            return null;
        }

        return Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    public static int GetInt(Dictionary<string, object> dict, string key)
    {
        object value;

        if (dict == null || !dict.TryGetValue(key, out value) || value == null)
        {
            return 0;
        }

        return Convert.ToInt32(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Parses an enum name, ignoring case. An empty or unknown name gives the enum's default value.
    /// Also callable as id.ParseEnum&lt;T&gt;().
    /// </summary>
    public static T ParseEnum<T>(this string value) where T : struct, Enum
    {
        T result;

        if (string.IsNullOrEmpty(value) || !Enum.TryParse(value, true, out result))
        {
            return default(T);
        }

        return result;
    }
}
