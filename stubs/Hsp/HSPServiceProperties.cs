// Stand-in for the HSP SDK's service properties (HSPServiceProperties): the launching state and
// server addresses, read from the game's HspCoreImpl (Hanoi launching data).
using EVDANO.Hsp;

public class HSPServiceProperties
{
    public interface HSPLoadServicePropertiesCB
    {
        void OnServicePropertiesLoad(HSPResult result);
    }

    public enum HSPLaunchingState
    {
        HSP_LAUNCHINGSTATE_OK = 0,
        HSP_LAUNCHINGSTATE_HANGAME_INSPECTION = 1,
        HSP_LAUNCHINGSTATE_GAME_INSPECTION = 2,
        HSP_LAUNCHINGSTATE_PLATFORM_INSPECTION = 3,
    }

    public enum HSPServerName
    {
        HSP_SERVERNAME_GAMESVR,
    }

    public HSPLaunchingState GetLaunchingState()
    {
        return HspCoreImpl.Instance.GetLaunchingState();
    }
}
