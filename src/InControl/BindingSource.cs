namespace InControl
{
	/// <summary>
	/// The type of binding source.
	/// </summary>
	public enum BindingSourceType
	{
		/// <summary>
		/// Values are explicit, so they stay fixed if members are reordered, and None (0) is the
		/// default.
		/// </summary>
		None                     = 0,
		DeviceBindingSource      = 1,
		KeyBindingSource         = 2,
		MouseBindingSource       = 3,
		UnknownDeviceBindingSource = 4
	}


	/// <summary>
	/// Reason for a binding source being rejected by a binding source listener.
	/// </summary>
	public enum BindingSourceRejectionType
	{
		None                      = 0,
		DuplicateBindingOnAction  = 1,
		DuplicateBindingOnActionSet = 2
	}

	public interface BindingSourceListener
	{
		void Reset();

		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
