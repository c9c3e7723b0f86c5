// Stand-in for the HSP SDK's configuration ids sent through HspNativeBridge (HSPConfiguration's calls).
namespace EVDANO.Hsp
{
    public enum HspConfigContract
    {
        LaunchingZone,
        LogLevel,
        MarketCode,
        TimeoutTCP,
        TimeoutHTTP,
        UseUiForWelcomeMessage,
        UseUiForVersionCheck,
        UseUiForMaintenance,
        UsePush,
        UseWebviewHardwareAcceleration,
        Generic,
    }
}
