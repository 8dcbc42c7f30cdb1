/*
 * Holds display, sound, language and control settings and converts them to and from JSON with
 * JsonUtility; the copy constructor duplicates each field.
 */
using UnityEngine;
using ObreBex;

public class GameSettingData
{
	public int FullScreen;
	public int Resolution;
	public float Brightness;
	public int Language;
	public int AllSound;
	public float BGMVolume;
	public float SEVolume;
	public int ControllType;
	public int GamepadPattern;
	public int KeyboardPattern;

	public GameSettingData()
	{
	}

	/// <summary>
	/// A new setting field must also be copied here, or copies will lose it.
	/// </summary>
	public GameSettingData(GameSettingData data)
	{
		FullScreen = data.FullScreen;
		Resolution = data.Resolution;
		Brightness = data.Brightness;
		Language = data.Language;
		AllSound = data.AllSound;
		BGMVolume = data.BGMVolume;
		SEVolume = data.SEVolume;
		ControllType = data.ControllType;
		GamepadPattern = data.GamepadPattern;
		KeyboardPattern = data.KeyboardPattern;
	}

	/// <summary>
	/// Keys missing from the JSON keep their default zero values.
	/// </summary>
	public GameSettingData(string json)
	{
		JsonUtility.FromJsonOverwrite(json, this);
	}

	public override string ToString()
	{
		return JsonUtility.ToJson(this);
	}
}
