// Stand-in for the Hanoi platform client's member profile (Hanoi.ProfileInfo).
namespace Hanoi
{
    public class ProfileInfo
    {
        public long MemberNo { get; set; }
        public string Nickname { get; set; }
        public string ThumbnailURL { get; set; }
        public string PhotoURL { get; set; }
        public string LastLoggedInTime { get; set; }
    }
}
