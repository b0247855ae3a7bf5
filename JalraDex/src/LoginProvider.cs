namespace JalraDex
{
	/// <summary>
	/// Defines the possible account providers to allow.
	/// </summary>
	public enum LoginProvider
	{
		/// <summary>
		/// No login provider is enabled.
		/// </summary>
		None = 0,

		/// <summary>
		/// Only allow Xbox Live accounts.
		/// </summary>
		XBoxLive = 1,

		/// <summary>
		/// Only allow PlayStation Network accounts.
		/// </summary>
		PSN = 2
	}
}
