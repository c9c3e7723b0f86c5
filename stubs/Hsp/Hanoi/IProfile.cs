// Stand-in for the Hanoi platform client's profile service interface (Hanoi.IProfile).
using System.Collections.Generic;

namespace Hanoi
{
    public interface IProfile
    {
        void LoadProfile(List<long> memberNoList, ProfileDelegate callback);
        void LoadDetailProfile(long memberNo, DetailProfileDelegate callback);
        void DownloadProfilePhoto(string photoURL, PhotoDelegate callback);
    }
}
