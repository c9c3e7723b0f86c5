/*
 * Maps integer handles to callback objects in one static table, so a callback can travel to native
 * code as a number and later be fetched or dropped by that number.
 */
using System.Collections.Generic;

namespace EVDANO.Hsp
{
    public class HSPCallbackHandler
    {
        private static int handle = 0;
        private static Dictionary<int, object> callbackDic = new Dictionary<int, object>();
		
        public static int RegisterCallback(object callback)
        {
            if (callback != null)
            {
                callbackDic.Add(handle, callback);
                // Returns the key just used, then advances the shared counter; a null callback
                // gets -1 and is never stored.
                return handle++;
            }
            return -1;
        }
		
        public static object GetCallback(int handle)
        {
            if (callbackDic.ContainsKey(handle))
            {
                return callbackDic[handle];
            }
            return null;
        }
		
        public static void UnregisterCallback(int handle)
        {
            if (callbackDic.ContainsKey(handle))
            {
                callbackDic.Remove(handle);
            }
        }
    }
}
