// Stand-in for the HSP SDK's utilities (HSPUtil): version strings and the age alert before a
// purchase. The alert's answer here is Continue (no one on this machine to ask), on the next frame
// as a dialog's would be.
using EVDANO.Hsp;
using UnityEngine;

public class HSPUtil
{
    public enum HSPAgeRequirement
    {
        Stop,
        Continue,
    }

    public interface HSPAlertViewWithAgeRequirementCB
    {
        void OnCheckResult(HSPAgeRequirement ageRequirement);
    }

    public static string HSPNativeSdkVersion { get { return "stand-in"; } }
    public static string HSPUnitySdkVersion { get { return HSPUnityPlugin.Version; } }

    public static void AlertViewWithAgeRequirement(HSPAlertViewWithAgeRequirementCB callback)
    {
        Debug.Log("[HSP] age alert");
        EngineHost.Later(0, () => callback.OnCheckResult(HSPAgeRequirement.Continue));
    }
}
