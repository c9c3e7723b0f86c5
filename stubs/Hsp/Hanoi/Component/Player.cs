// Stand-in for the Hanoi player service (Hanoi.Component.Player): keeps the logged-in member's
// profile values on this machine for this run. Photos are not available here.
namespace Hanoi.Component
{
    public class Player : IPlayer
    {
        internal static string m_nickname = string.Empty;
        internal static string m_birth = string.Empty;
        internal static GenderType m_gender = GenderType.NOT_AVAILABLE;
        internal static string m_statusMessage = string.Empty;

        public string GetPlayerProfile(PlayerInfoType type)
        {
            switch (type)
            {
                case PlayerInfoType.NICKNAME:
                    return m_nickname;
                case PlayerInfoType.BIRTH:
                    return m_birth;
                case PlayerInfoType.GENDER:
                    return m_gender.ToString();
                default:
                    return m_statusMessage;
            }
        }

        public void ModifyNickname(string nickname, OrangeDelegate callback)
        {
            m_nickname = nickname;
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public void ModifyAge(string birth, OrangeDelegate callback)
        {
            m_birth = birth;
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public void ModifyGender(GenderType gender, OrangeDelegate callback)
        {
            m_gender = gender;
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public void ModifyStatusMessage(string message, OrangeDelegate callback)
        {
            m_statusMessage = message;
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public void UploadProfilePhoto(byte[] photo, ImageType type, OrangeDelegate callback)
        {
            callback(new OrangeResult(OrangeException.ERROR_NOT_SUPPORTED, 0, "Profile photos are not available here."));
        }
    }
}
