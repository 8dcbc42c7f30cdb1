namespace InControl
{
	/// <summary>
	/// The severity of a particuar log message.
	/// </summary>
	public enum LogMessageType
	{
		/// <summary>
		/// Info is 0, so a default LogMessage has type Info and null text.
		/// </summary>
		Info,
		Warning,
		Error
	}


	/// <summary>
	/// A message that describes the reason a log event was made.
	/// </summary>
	public struct LogMessage
	{
		public string text;
		public LogMessageType type;
	}
}
