namespace Autodesk.AutoCAD.ButterflyExt
{
	/// <summary>
	/// The messages the extension shows.
	/// </summary>
	public static class LocalResources
	{
		public const string CANNOT_CONNECT_TO_SERVER = "Cannot connect to the server. Check your network connection.";

		public const string UNABLE_CONNECT_AUTOCADWS_SERVICE = "Unable to connect to the web service. Try again later.";
	}
}
