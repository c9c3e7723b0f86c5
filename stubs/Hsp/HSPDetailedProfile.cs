// Stand-in for the HSP SDK's detailed profile (HSPDetailedProfile) and the gender values it reports.
public class HSPDetailedProfile
{
    public enum HSPGender
    {
        HSP_GENDER_MALE,
        HSP_GENDER_FEMALE,
        HSP_GENDER_NOT_AVAILABLE,
    }

    public HSPDetailedProfile(int index)
    {
    }
}
