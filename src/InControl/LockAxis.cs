/*
 * Three axis lock choices; None, value 0, is the default.
 */
namespace InControl
{
	public enum LockAxis
	{
		None,
		Horizontal,
		Vertical
	}
}
