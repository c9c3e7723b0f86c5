// Stand-in for the Hanoi platform client's sign-in service interface (Hanoi.IAuth).
namespace Hanoi
{
    public interface IAuth
    {
        bool IsLoggedIn { get; }
        long MemberNo { get; }
        string Ticket { get; }
        void SetConfig(int gameNo, string gameId, string gameVersion, MarketType market, string serverAddress, int os);
        void Init(OrangeDelegate callback);
        void Login(LoginType loginType, OrangeDelegate callback, string data, string testUserKey);
        bool CheckLoggedin(string methodName);
        void Logout(OrangeDelegate callback);
    }
}
