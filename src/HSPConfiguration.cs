/*
 * Exposes HSP service settings as static properties that keep no C# state: each getter reads and
 * each setter writes straight through HspNativeBridge using an HspConfigContract key, so the
 * values live on the native side. Launching zone and log level are translated between enums and
 * fixed strings in both directions, and unrecognised values fall back to ALPHA-KR and NONE. The
 * store id and arbitrary settings share the Generic contract as key/value strings.
 * HSPCore.CreateInstance() writes the log level, market code, store id, zone and UI flags here
 * before it calls the native Initialize.
 */
using EVDANO.Hsp;

/*
 * HSP 서비스 환경 설정 정보 관리 Class 
 * HSP 서비스의 라이프 사이클이 시작되는 Initialize 이전에 반드시 HSP Configuration 설정들을 변경해 주어야만, HSP 서비스 환경에 반영된다,
 */
public class HSPConfiguration
{
    /// <summary>
    /// Market codes written to MarketCode. HSPCore's Android setup pairs each one with the
    /// AndroidStores entry of the same name; APPLE and _91 have no store counterpart here.
    /// </summary>
    public class Markets
    {
        public const string APPLE = "KA";
        public const string GOOGLE = "KG";
        public const string TSTORE = "KS";
        public const string _360 = "C3";
        public const string BAIDU = "CB";
        public const string _91 = "C9";
        public const string XIAOMI = "CX";
        public const string UC = "CU";
        public const string BILIBILI = "CI";
        public const string FLYME = "CF";
        public const string _37 = "CA";
        public const string RAKUTEN = "JR";
    }

    /// <summary>
    /// Store ids are written through StoreId, which sends them under the HSP_PAYMENT_STORE_ID
    /// generic key rather than through a dedicated contract entry.
    /// </summary>
    public class AndroidStores
    {
        public const string GOOGLE = "GG";
        public const string TSTORE = "TS";
        public const string _360 = "A1";
        public const string BAIDU = "A3";
        public const string XIAOMI = "A4";
        public const string UC = "A2";
        public const string BILIBILI = "A7";
        public const string FLYME = "A8";
        public const string _37 = "A9";
        public const string RAKUTEN = "RK";
    }

    /// <summary>
    /// Wire strings for LogLevel. Only these four values are ever written, and any other string
    /// read back is treated as NONE.
    /// </summary>
    private const string LOG_LEVEL_NONE = "NONE";
    private const string LOG_LEVEL_LOW = "LOW";
    private const string LOG_LEVEL_MIDDLE = "MIDDLE";
    private const string LOG_LEVEL_HIGH = "HIGH";

    /// <summary>
    /// Wire strings for LaunchingZone. KAKAOGAME is still recognised when read, but the setter
    /// never writes it.
    /// </summary>
    private const string LAUNCHINGZONE_ALPHA_KR = "ALPHA-KR";
    private const string LAUNCHINGZONE_ALPHA_JP = "ALPHA-JP";
    private const string LAUNCHINGZONE_KAKAOGAME = "KAKAOGAME";
    private const string LAUNCHINGZONE_REAL_KR = "REAL-KR";
    private const string LAUNCHINGZONE_REAL_JP = "REAL-JP";
    private const string LAUNCHINGZONE_REAL_US = "REAL-US";
    private const string LAUNCHINGZONE_REAL_TOAST = "REAL-TOAST";

    private const string KEY_STORE_ID = "HSP_PAYMENT_STORE_ID";

    public static HSPLaunchingZoneType LaunchingZone
    {
        get
        {
            // A null or unrecognised string falls through to the default branch and reads as
            // ALPHA_KR.
            string zone = HspNativeBridge.ConfigGet<string>(HspConfigContract.LaunchingZone);

            switch (zone)
            {
                case LAUNCHINGZONE_ALPHA_KR:
                    return HSPLaunchingZoneType.ALPHA_KR;
                case LAUNCHINGZONE_ALPHA_JP:
                    return HSPLaunchingZoneType.ALPHA_JP;
                case LAUNCHINGZONE_KAKAOGAME:
                    return HSPLaunchingZoneType.KAKAOGAME;
                case LAUNCHINGZONE_REAL_KR:
                    return HSPLaunchingZoneType.REAL_KR;
                case LAUNCHINGZONE_REAL_JP:
                    return HSPLaunchingZoneType.REAL_JP;
				case LAUNCHINGZONE_REAL_US:
					return HSPLaunchingZoneType.REAL_US;
                case LAUNCHINGZONE_REAL_TOAST:
                    return HSPLaunchingZoneType.REAL_TOAST;
                default:
                    return HSPLaunchingZoneType.ALPHA_KR;
            }
        }
        set
        {
            string zone = null;
            switch (value)
            {
                case HSPLaunchingZoneType.ALPHA_KR:
                    zone = LAUNCHINGZONE_ALPHA_KR;
                    break;
                case HSPLaunchingZoneType.ALPHA_JP:
                    zone = LAUNCHINGZONE_ALPHA_JP;
                    break;
                // KAKAOGAME is stored as REAL-TOAST. If the native side returns what was written,
                // setting KAKAOGAME and then reading the property gives REAL_TOAST, not KAKAOGAME.
                case HSPLaunchingZoneType.KAKAOGAME:
                    HSPLog.Warn("Use REAL_TOAST zone instead of KAKAOGAME zone.");
                    zone = LAUNCHINGZONE_REAL_TOAST;
                    break;
                case HSPLaunchingZoneType.REAL_KR:
                    zone = LAUNCHINGZONE_REAL_KR;
                    break;
                case HSPLaunchingZoneType.REAL_JP:
                    zone = LAUNCHINGZONE_REAL_JP;
                    break;
				case HSPLaunchingZoneType.REAL_US:
					zone = LAUNCHINGZONE_REAL_US;
					break;
                case HSPLaunchingZoneType.REAL_TOAST:
                    zone = LAUNCHINGZONE_REAL_TOAST;
                    break;
                // Enum values outside the listed cases, such as a cast integer, are written as
                // ALPHA-KR, matching the getter's fallback.
                default:
                    zone = LAUNCHINGZONE_ALPHA_KR;
                    break;
            }

            HspNativeBridge.ConfigCall(HspConfigContract.LaunchingZone, zone);
        }
    }

    public static HSPLogLevelType LogLevel
    {
        get
        {
            string logLevel = HspNativeBridge.ConfigGet<string>(HspConfigContract.LogLevel);
            // == is ordinal string equality, so a lowercase "high" from the native side falls
            // through to NONE.
            if (logLevel == LOG_LEVEL_HIGH)
            {
                return HSPLogLevelType.HIGH;
            }
            else if (logLevel == LOG_LEVEL_MIDDLE)
            {
                return HSPLogLevelType.MIDDLE;
            }
            else if (logLevel == LOG_LEVEL_LOW)
            {
                return HSPLogLevelType.LOW;
            }
            else
            {
                return HSPLogLevelType.NONE;
            }
        }
        set
        {
            switch (value)
            {
                case HSPLogLevelType.LOW:
                    HspNativeBridge.ConfigCall(HspConfigContract.LogLevel, LOG_LEVEL_LOW);
                    break;
                case HSPLogLevelType.MIDDLE:
                    HspNativeBridge.ConfigCall(HspConfigContract.LogLevel, LOG_LEVEL_MIDDLE);
                    break;
                case HSPLogLevelType.HIGH:
                    HspNativeBridge.ConfigCall(HspConfigContract.LogLevel, LOG_LEVEL_HIGH);
                    break;
                // NONE and any out-of-range enum value both write NONE, so the setter always sends
                // one of the four known strings.
                default:
                    HspNativeBridge.ConfigCall(HspConfigContract.LogLevel, LOG_LEVEL_NONE);
                    break;
            }
        }
    }

    /// <summary>
    /// No validation is done here. HSPCore supplies a Markets constant, and it skips the write
    /// entirely for unlisted Android markets.
    /// </summary>
    public static string MarketCode
    {
        get
        {
            return HspNativeBridge.ConfigGet<string>(HspConfigContract.MarketCode);
        }
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.MarketCode, value);
        }
    }

    /// <summary>
    /// The value is passed to and from the native side unchanged, with no range check or unit
    /// conversion here; TimeoutHTTP behaves the same way.
    /// </summary>
    public static long TimeoutTCP
    {
        get
        {
            return HspNativeBridge.ConfigGet<long>(HspConfigContract.TimeoutTCP);
        } 
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.TimeoutTCP, value);
        }
    }

    public static long TimeoutHTTP
    {
        get
        {
			return HspNativeBridge.ConfigGet<long>(HspConfigContract.TimeoutHTTP);
        } 
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.TimeoutHTTP, value);
        }
    }

    /// <summary>
    /// The UI flags are plain bool pass-throughs. HSPCore.CreateInstance() copies the maintenance,
    /// version-check and welcome-message flags from HSPUnityPlugin; it does not set UsePush or
    /// UseWebviewHardwareAcceleration.
    /// </summary>
    public static bool UseUiForWelcomeMessage
    {
        get
        {
			return HspNativeBridge.ConfigGet<bool>(HspConfigContract.UseUiForWelcomeMessage);
        }
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.UseUiForWelcomeMessage, value);
        }
    }

    public static bool UseUiForVersionCheck
    {
        get
        {
			return HspNativeBridge.ConfigGet<bool>(HspConfigContract.UseUiForVersionCheck);
        }
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.UseUiForVersionCheck, value);
        }
    }

    public static bool UseUiForMaintenance
    {
        get
        {
			return HspNativeBridge.ConfigGet<bool>(HspConfigContract.UseUiForMaintenance);
        }
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.UseUiForMaintenance, value);
        }
    }

    public static bool UsePush
    {
        get
        {
			return HspNativeBridge.ConfigGet<bool>(HspConfigContract.UsePush);
        }
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.UsePush, value);
        }
    }

    public static bool UseWebviewHardwareAcceleration {
        get
        {
            return HspNativeBridge.ConfigGet<bool>(HspConfigContract.UseWebviewHardwareAcceleration);
        }
        set
        {
            HspNativeBridge.ConfigCall(HspConfigContract.UseWebviewHardwareAcceleration, value);
        }
    }

    /// <summary>
    /// Stored through the generic key/value channel, so StoreId and
    /// GetConfigurationInfo("HSP_PAYMENT_STORE_ID") read the same value.
    /// </summary>
    public static string StoreId
    {
        get
        {
            return GetConfigurationInfo(KEY_STORE_ID);
        }
        set
        {
            SetConfigurationInfo(KEY_STORE_ID, value);
        }
    }

    /// <summary>
    /// Reads any native setting by key through the Generic contract. The key string is forwarded as
    /// given, with no lookup or check on the C# side.
    /// </summary>
    public static string GetConfigurationInfo(string key)
    {
        return HspNativeBridge.ConfigGet<string>(HspConfigContract.Generic, key);
    }

    /// <summary>
    /// Writes a key/value string pair through the Generic contract. StoreId is one user of this
    /// path.
    /// </summary>
    public static void SetConfigurationInfo(string key, string val)
    {
        HspNativeBridge.ConfigCall(HspConfigContract.Generic, key, val);
    }
}
