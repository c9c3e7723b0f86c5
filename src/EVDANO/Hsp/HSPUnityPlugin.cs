/*
 * Holds static, process-wide plugin settings that any code can read or assign: game identity,
 * service zone, log level, target stores and UI flags.
 */
using EVDANO.Hsp;
using EVDANO.Hsp.Util;
using Hanoi;

namespace EVDANO.Hsp
{
	public class HSPUnityPlugin
    {
		public static string ObjectName{ get; set; }
		/// <summary>
		/// Fixed at compile time and read-only, unlike every other property here.
		/// </summary>
		public static string Version { get { return "2.47.2"; } }

		public static int GameNo { get; set; }
		public static string GameId { get; set; }
		public static string GameVersion { get; set; }
		public static HSPLaunchingZoneType ServiceZone { get; set; }
		public static LogLevelType LogLevel { get; set; }

		public static HSPAndroidMarkets AndroidMarket { get; set; }
		public static HSPIOSMarkets IOSMarket { get; set; }

		public static bool UseUiForVersionCheck { get; set; }
		public static bool UseUiForWelcomeMessage { get; set; }
		public static bool UseUiForMaintenance { get; set; }
	}
}
