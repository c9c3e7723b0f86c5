// Stand-in for the Hanoi launching service (Hanoi.Component.Launching): the launching data says the
// service is open. No server is called.
using System.Collections.Generic;

namespace Hanoi.Component
{
    public class Launching : ILaunching
    {
        private Dictionary<string, string> m_data = new Dictionary<string, string>();

        public Launching()
        {
            m_data["state"] = ((int)HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_OK).ToString();
        }

        public void LoadLaunchingInfo(OrangeDelegate callback)
        {
            callback(new OrangeResult(OrangeResult.SUCCESS, 0, null));
        }

        public string GetLaunchingData(string key)
        {
            string value;
            m_data.TryGetValue(key, out value);
            return value;
        }

        public Dictionary<string, string> GetLaunchingDataAll()
        {
            return m_data;
        }
    }
}
