/*
 * Broad device categories; Unknown, value 0, is the default for unset fields.
 */
namespace InControl
{
	public enum InputDeviceClass
	{
		Unknown,
		Keyboard,
		Mouse,
		Controller,
		Remote,
		FlightStick
	}
}
