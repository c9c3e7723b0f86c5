// Stand-in for the HSP SDK's detailed profile (HSPDetailedProfile): an index into the first
// commit's HspProfileImpl detail list, and the gender values it reports.
public class HSPDetailedProfile
{
    public enum HSPGender
    {
        HSP_GENDER_MALE,
        HSP_GENDER_FEMALE,
        HSP_GENDER_NOT_AVAILABLE,
    }

    private int m_index;

    public HSPDetailedProfile(int index)
    {
        m_index = index;
    }
}
