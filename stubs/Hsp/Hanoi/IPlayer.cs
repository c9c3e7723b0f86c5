// Stand-in for the Hanoi platform client's player service interface (Hanoi.IPlayer).
namespace Hanoi
{
    public interface IPlayer
    {
        string GetPlayerProfile(PlayerInfoType type);
        void ModifyNickname(string nickname, OrangeDelegate callback);
        void ModifyAge(string birth, OrangeDelegate callback);
        void ModifyGender(GenderType gender, OrangeDelegate callback);
        void ModifyStatusMessage(string message, OrangeDelegate callback);
        void UploadProfilePhoto(byte[] photo, ImageType type, OrangeDelegate callback);
    }
}
