// Stand-in for the HSP SDK's member profile (HSPProfile): an index into the game's
// HspProfileImpl, which holds the loaded profiles.
using System.Collections.Generic;
using EVDANO.Hsp;

public class HSPProfile
{
    public interface HSPLoadProfilesCB
    {
        void OnProfilesLoad(List<HSPProfile> profiles, HSPResult result);
    }

    public interface HSPLoadDetailedProfileCB
    {
        void OnDetailedProfileLoad(HSPDetailedProfile detailedProfile, HSPResult result);
    }

    protected int m_index;

    public HSPProfile(int index)
    {
        m_index = index;
    }

    public long GetMemberNo()
    {
        return HspProfileImpl.Instance.GetMemberNo(m_index);
    }
}
