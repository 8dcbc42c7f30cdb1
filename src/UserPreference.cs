/*
 * Stores typed key-value preferences as user rows: each key becomes a UserPreferenceModel Id, and
 * each value is saved as its ToString text in Value. Setters go through InsertOrUpdate or
 * InsertOrUpdateAsync. Getters read the row through Find and parse the text back. They return the
 * given default when the row is missing, the text is null or empty, or parsing fails.
 */
using SQLite4Unity3d;
using System;

public class UserPreference
{
	public static void SetString(string key, string value)
	{
		var obj = new UserPreferenceModel ();
		obj.Id = key;
		obj.Value = value;
		CrudFactory.GetUserCrud<UserPreferenceModel> ().InsertOrUpdate (obj);
	}

	public static void SetStringAsync(string key, string value, Action<bool> callback)
	{
		var obj = new UserPreferenceModel ();
		obj.Id = key;
		obj.Value = value;
		CrudFactory.GetUserCrud<UserPreferenceModel> ().InsertOrUpdateAsync (obj, callback);
	}

	/// <summary>
	/// Returns def only when no row exists; a stored empty string comes back as "", while the typed
	/// getters treat it as missing.
	/// </summary>
	public static string GetString(string key, string def = null)
	{
		var obj = CrudFactory.GetUserCrud<UserPreferenceModel> ().Find (key);
		if (obj != null) {
			return obj.Value;
		}

		return def;
	}

	public static void SetBool(string key, bool value)
	{
		SetString (key, value.ToString ());
	}

	public static void SetBoolAsync(string key, bool value, Action<bool> callback)
	{
		SetStringAsync (key, value.ToString (), callback);
	}

	public static bool GetBool(string key, bool def = false)
	{
		var val = GetString (key);
		if (!string.IsNullOrEmpty (val)) {
			bool parseResult;
			if(bool.TryParse(val, out parseResult))
			{
				return parseResult;
			}
			// Unparsable text is logged and falls through to def; for example, SetInt("k", 10)
			// stores "10", so GetBool("k") logs an error and returns false.
			Logger.LogError ("GetBool Error: " + key);
		}
		return def;
	}

	public static void SetInt(string key, int value)
	{
		SetString (key, value.ToString ());
	}

	public static void SetIntAsync(string key, int value, Action<bool> callback)
	{
		SetStringAsync (key, value.ToString (), callback);
	}

	public static int GetInt(string key, int def = 0)
	{
		var val = GetString (key);
		if (!string.IsNullOrEmpty (val)) {
			int parseResult;
			if(int.TryParse(val, out parseResult))
			{
				return parseResult;
			}
			Logger.LogError ("GetInt Error: " + key);
		}
		return def;
	}

	public static void SetLong(string key, long value)
	{
		SetString (key, value.ToString ());
	}

	public static void SetLongAsync(string key, long value, Action<bool> callback)
	{
		SetStringAsync (key, value.ToString (), callback);
	}

	public static long GetLong(string key, long def = 0)
	{
		var val = GetString (key);
		if (!string.IsNullOrEmpty (val)) {
			long parseResult;
			if(long.TryParse(val, out parseResult))
			{
				return parseResult;
			}
			Logger.LogError ("GetLong Error: " + key);
		}
		return def;
	}

	public static void SetFloat(string key, float value)
	{
		SetString (key, value.ToString ());
	}

	public static void SetFloatAsync(string key, float value, Action<bool> callback)
	{
		SetStringAsync (key, value.ToString (), callback);
	}

	public static float GetFloat(string key, float def = 0f)
	{
		var val = GetString (key);
		if (!string.IsNullOrEmpty (val)) {
			float parseResult;
			if(float.TryParse(val, out parseResult))
			{
				return parseResult;
			}
			Logger.LogError ("GetFloat Error: " + key);
		}
		return def;
	}

	public static void SetEnum<T>(string key, T value)
	{
		// The member name is stored; for example, TestEnum.ONE becomes "ONE", which GetEnum parses
		// back with Enum.Parse.
		SetString (key, value.ToString ());
	}

	public static void SetEnumAsync<T>(string key, T value, Action<bool> callback)
	{
		SetStringAsync (key, value.ToString (), callback);
	}

	public static T GetEnum<T>(string key, T def)
	{
		var val = GetString (key);
		if (!string.IsNullOrEmpty (val)) {
			try
			{
				return (T)Enum.Parse(typeof(T), val);
			}
			catch(ArgumentException e)
			{
				// Enum.Parse throws ArgumentException for a name that is not a member of T, or
				// when T is not an enum; either case is logged and def is returned.
				Logger.LogError ("GetEnum Error: " + key + " " + e.ToString ());
			}
		}
		return def;
	}

	/// <summary>
	/// After deletion, GetString returns its def and the typed getters return their defaults for
	/// this key.
	/// </summary>
	public static void Delete(string key)
	{
		CrudFactory.GetUserCrud<UserPreferenceModel> ().Delete (key);
	}

	public static void DeleteAsync(string key, Action<bool> callback)
	{
		CrudFactory.GetUserCrud<UserPreferenceModel> ().DeleteAsync (key, callback);
	}
}

/// <summary>
/// Row type behind UserPreference: Id holds the key and Value holds the text form.
/// </summary>
public class UserPreferenceModel : UserModel
{
	[Column("Value")]
	public string Value { get; set; }
}
