// Stand-in for the Hanoi platform client's enums.
namespace Hanoi
{
    public enum MarketType
    {
        GOOGLE,
        TSTORE,
        ETC,
    }

    public enum LoginType
    {
        GUEST,
        FACEBOOK,
    }

    public enum GenderType
    {
        MALE,
        FEMALE,
        NOT_AVAILABLE,
    }

    public enum PlayerInfoType
    {
        NICKNAME,
        BIRTH,
        GENDER,
    }

    public enum ImageType
    {
    }
}
