using UnityEngine;


namespace InControl
{
	public interface InputControlSource
	{
		// If this method returns a value, then it's assumed that GetState() will
		// return true, however GetState() *may* still return true if this value
		// is zero (i.e. mouse). In general, though, if this method returns zero,
		// it means the source is "off". Because this method requires either Get()
		// or Multiply(), it would force extraneous multiplications, so this seems
		// the best pattern at the time.
		float GetValue( InputDevice inputDevice );
		bool GetState( InputDevice inputDevice );
	}
}
