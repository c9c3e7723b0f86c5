// Stand-in for the HSP SDK's portal UI (HSPUiLauncher): Launch logs the page and closes it on the
// next frame, telling the listeners OnClose.
using System.Collections.Generic;
using UnityEngine;

public class HSPUiLauncher
{
    public interface HSPUiEventListener
    {
        void OnShow();
        void OnHide();
        void OnClose();
    }

    private static HSPUiLauncher m_instance;
    private List<HSPUiEventListener> m_listeners = new List<HSPUiEventListener>();

    public static HSPUiLauncher GetInstance()
    {
        if (m_instance == null)
        {
            m_instance = new HSPUiLauncher();
        }
        return m_instance;
    }

    public void AddUiEventListener(HSPUiEventListener listener)
    {
        m_listeners.Add(listener);
    }

    public void Launch(HSPUiUri uri)
    {
        Debug.Log("[HSP UI] " + uri);
        EngineHost.Later(0, () =>
        {
            foreach (HSPUiEventListener listener in m_listeners.ToArray())
            {
                listener.OnClose();
            }
        });
    }
}
