using System;

namespace Autodesk.AutoCAD.ButterflyExt
{
	/// <summary>
	/// The extension's application: its settings and the messages it shows the user.
	/// </summary>
	public class MainApp
	{
		private static MainApp mInstance = new MainApp();

		public static MainApp Instance
		{
			get { return mInstance; }
		}

		/// <summary>
		/// Address of the web service the extension talks to.
		/// </summary>
		public string ServletsUrl { get; set; }

		public void ShowMessage(string message)
		{
			Console.WriteLine(message);
		}
	}
}
