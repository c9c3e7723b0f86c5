// Stand-in for the Hanoi platform client's launching service interface (Hanoi.ILaunching).
using System.Collections.Generic;

namespace Hanoi
{
    public interface ILaunching
    {
        void LoadLaunchingInfo(OrangeDelegate callback);
        string GetLaunchingData(string key);
        Dictionary<string, string> GetLaunchingDataAll();
    }
}
