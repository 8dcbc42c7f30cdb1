namespace InControl
{
	public enum InputDeviceStyle
	{
		Unknown,
		// Xbox 360 / Xbox One controllers and derivatives.
		Xbox360,
		XboxOne,
		// PlayStation 2 / 3 / 4 controllers and derivatives.
		PlayStation2,
		PlayStation3,
		PlayStation4,
		PlayStationVita,
		PlayStationMove,
		Ouya,
		Steam,
		AppleMFi,
		AmazonFireTV,
		NVIDIAShield,
		NintendoWii,
		NintendoWiiU,
		NintendoSwitch,
		// VR
		Vive,
		Oculus
	}
}
