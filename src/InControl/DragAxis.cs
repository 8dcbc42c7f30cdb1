/*
 * Three drag axis choices; Both, value 0, is the default.
 */
namespace InControl
{
	public enum DragAxis
	{
		Both,
		Horizontal,
		Vertical
	}
}
