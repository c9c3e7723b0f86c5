// Stand-in for the HSP SDK's own-profile class (HSPMyProfile): loads the logged-in member's profile
// through the game's HspProfileImpl.
using EVDANO.Hsp;

public class HSPMyProfile : HSPProfile
{
    public interface HSPLoadMyProfileCB
    {
        void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result);
    }

    public interface HSPReportNicknameCB
    {
        void OnReport(HSPResult result);
    }

    public interface HSPReportBirthDateCB
    {
        void OnReport(HSPResult result);
    }

    public interface HSPReportGenderCB
    {
        void OnReport(HSPResult result);
    }

    public interface HSPReportTodayWordsCB
    {
        void OnReport(HSPResult result);
    }

    public HSPMyProfile(int index) : base(index)
    {
    }

    public static void LoadMyProfile(HSPLoadMyProfileCB callback)
    {
        HspProfileImpl.Instance.LoadMyProfile(callback);
    }
}
