// Stand-in for the HSP SDK's listener registry (HSPEventListener): the lists and sets HSPCore adds
// its login/logout/reset/mapping listeners to. Nothing here fires them.
using System.Collections.Generic;

public static class HSPEventListener
{
    public static List<HSPCore.HSPAfterLoginListener> afterLoginListenerList = new List<HSPCore.HSPAfterLoginListener>();
    public static List<HSPCore.HSPAfterLogoutListener> afterLogoutListenerList = new List<HSPCore.HSPAfterLogoutListener>();
    public static List<HSPCore.HSPAfterResetAccountListener> afterResetAccountListenerList = new List<HSPCore.HSPAfterResetAccountListener>();
    public static List<HSPCore.HSPAfterMappingToAccountListener> afterMappingToAccountListenerList = new List<HSPCore.HSPAfterMappingToAccountListener>();

    public static HashSet<HSPCore.HSPBeforeLoginListener> sReceiveBeforeLoginListenerSet = new HashSet<HSPCore.HSPBeforeLoginListener>();
    public static HashSet<HSPCore.HSPBeforeLogoutListener> sReceiveBeforeLogoutListenerSet = new HashSet<HSPCore.HSPBeforeLogoutListener>();
    public static HashSet<HSPCore.HSPBeforeResetAccountListener> sReceiveBeforeResetAccountListenerSet = new HashSet<HSPCore.HSPBeforeResetAccountListener>();
    public static HashSet<HSPCore.HSPBeforeMappingToAccountListener> sReceiveBeforeMappingToAccountListenerSet = new HashSet<HSPCore.HSPBeforeMappingToAccountListener>();
}
