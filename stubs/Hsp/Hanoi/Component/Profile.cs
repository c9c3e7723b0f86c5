// Stand-in for the Hanoi profile service (Hanoi.Component.Profile): the profiles known here are
// those of the logged-in member. No server is called.
using System.Collections.Generic;

namespace Hanoi.Component
{
    public class Profile : IProfile
    {
        public void LoadProfile(List<long> memberNoList, ProfileDelegate callback)
        {
            Dictionary<long, ProfileInfo> profiles = new Dictionary<long, ProfileInfo>();
            foreach (long memberNo in memberNoList)
            {
                if (memberNo == Orange.MemberNo)
                {
                    ProfileInfo info = new ProfileInfo();
                    info.MemberNo = memberNo;
                    info.Nickname = Player.m_nickname;
                    info.ThumbnailURL = string.Empty;
                    info.PhotoURL = string.Empty;
                    info.LastLoggedInTime = Auth.m_loginTime.ToString("yyyy-MM-dd HH:mm:ss");
                    profiles[memberNo] = info;
                }
            }
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null), profiles);
        }

        /// <summary>The age is not known here (-1): the birth date is kept as given.</summary>
        public void LoadDetailProfile(long memberNo, DetailProfileDelegate callback)
        {
            if (memberNo != Orange.MemberNo)
            {
                callback(new OrangeResult(OrangeException.ERROR_ILLEGAL_ARGUMENT, 0, "Unknown member."), null);
                return;
            }
            DetailProfileInfo info = new DetailProfileInfo();
            info.Age = -1;
            info.Gender = Player.m_gender;
            info.StatusMessage = Player.m_statusMessage;
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null), info);
        }

        public void DownloadProfilePhoto(string photoURL, PhotoDelegate callback)
        {
            callback(new OrangeResult(OrangeException.ERROR_NOT_SUPPORTED, 0, "Profile photos are not available here."), null);
        }
    }
}
