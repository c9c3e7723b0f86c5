// Stand-in for the Hanoi platform client's callback delegates.
using System.Collections.Generic;

namespace Hanoi
{
    public delegate void OrangeDelegate(OrangeResult result);

    public delegate void ProfileDelegate(OrangeResult result, Dictionary<long, ProfileInfo> profiles);

    public delegate void DetailProfileDelegate(OrangeResult result, DetailProfileInfo profile);

    public delegate void PhotoDelegate(OrangeResult result, byte[] photo);
}
