namespace JalraDex
{
	/// <summary>
	/// The game's web services.
	/// </summary>
	public static class WebServices
	{
		/// <summary>Whether the server answered the last request.</summary>
		public static bool isOnline_cached;
	}
}
