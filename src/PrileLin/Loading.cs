using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// The loading indicator over the whole screen (one instance). Layout "ui/loading/loading",
    /// parts in the order of layOut_loading; it loads on first use (a layout loads at once).
    /// </summary>
    public class Loading
    {
        static Loading s_inst;

        NALayOut m_layout;
        GameObject m_parent;

        public static Loading Inst()
        {
            if (s_inst == null)
            {
                s_inst = new Loading();
            }
            return s_inst;
        }

        Loading()
        {
            m_parent = new GameObject("Loading");
            m_parent.layer = (int)LAYERDefine.emLayerID.Loading;
            m_parent.SetActive(false);
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/loading/loading", null, false);
            m_layout.SetParent(m_parent);
        }

        /// <summary>Shows the indicator: the dark cover, the "loading" texts, the "downloading" text.</summary>
        public void ON(bool black, bool loading, bool download)
        {
            m_parent.SetActive(true);
            m_layout.GetMesh((int)layOut_loading.bg_black).Visible(black);
            m_layout.GetMesh((int)layOut_loading.txt_loa).Visible(loading);
            m_layout.GetMesh((int)layOut_loading.txt_yomi).Visible(loading);
            m_layout.GetMesh((int)layOut_loading.txt_dlg).Visible(download);
        }

        public void OFF()
        {
            m_parent.SetActive(false);
        }
    }
}
