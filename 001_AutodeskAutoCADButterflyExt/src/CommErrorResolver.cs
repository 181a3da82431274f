/*
 * Works out why a server connection failed and shows the user a matching localized message. It
 * first asks WinInet whether the machine has any network connection, then opens a WinInet session
 * and tries the servlets URL, closing each handle it opens.
 */
using System;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.ButterflyExt
{
	public class CommErrorResolver
	{
		[Flags]
		enum WinInetAccessType : int
		{
			INTERNET_OPEN_TYPE_PRECONFIG = 0, // use registry configuration
			INTERNET_OPEN_TYPE_DIRECT = 1, // direct to net
			INTERNET_OPEN_TYPE_PROXY = 3, // via named proxy
			INTERNET_OPEN_TYPE_PRECONFIG_WITH_NO_AUTOPROXY = 4, // prevent using java/script/INS
		}

		[DllImport("Wininet.dll")]
		private extern static bool InternetGetConnectedState(out int Description, int ReservedValue);

		[DllImport("wininet.dll", SetLastError = true)]
		private static extern IntPtr InternetOpen(string lpszAgent, WinInetAccessType dwAccessType, string lpszProxyName, string lpszProxyBypass, int dwFlags);

		[DllImport("wininet.dll", SetLastError = true)]
		private static extern IntPtr InternetOpenUrl(IntPtr hOpen, string sUrl, string sHeaders, int lLength, uint lFlags, int lContext);

		[DllImport("WinInet.dll")]
		private extern static bool InternetCloseHandle(IntPtr hInternet);

		public static void ResoloveConnectionError()
		{
			int flags;

			// If this is false the machine has no connection, so the server is not probed and the
			// generic cannot-connect message is shown.
			bool connectResult = InternetGetConnectedState(out flags, 0);
            if (!connectResult)
            {
                MainApp.Instance.ShowMessage(LocalResources.CANNOT_CONNECT_TO_SERVER);
            }
            else
            {
                // Preconfigured access takes proxy settings from the system configuration, so the
                // empty proxy and bypass strings are not used for routing.
                IntPtr hOpen = InternetOpen("JALRANIX", WinInetAccessType.INTERNET_OPEN_TYPE_PRECONFIG, string.Empty, string.Empty, 0);
                if (hOpen != IntPtr.Zero)
                {
                    // Network is up here; a zero handle means the service itself could not be
                    // reached.
                    IntPtr hUrl = InternetOpenUrl(hOpen, MainApp.Instance.ServletsUrl, null, 0, 0, 0);
                    if (hUrl != IntPtr.Zero)
                    {
                        InternetCloseHandle(hUrl);
                    }
                    else
                    {
                        MainApp.Instance.ShowMessage(LocalResources.UNABLE_CONNECT_AUTOCADWS_SERVICE);
                    }

                    // The session handle is closed in both URL branches, after any URL handle.
                    InternetCloseHandle(hOpen);
                }
                else
                {
                    MainApp.Instance.ShowMessage(LocalResources.CANNOT_CONNECT_TO_SERVER);
                }
            }
		}
	}
}
