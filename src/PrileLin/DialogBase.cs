using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// Base of the pop-up dialogs. A dialog owns a parent object that its layout (m_layout) and
    /// texts hang under; Open shows it, resets Result to None and plays the open sound unless
    /// m_stop_se was set for this open; Close hides it and keeps Result, so a caller can read the
    /// answer after the dialog closed itself.
    /// </summary>
    public class DialogBase
    {
        public enum emResult
        {
            None,
            Yes,
            No,
        }

        protected NALayOut m_layout;
        protected GameObject m_parent;
        protected emResult m_result = emResult.None;
        /// <summary>True: the next Open plays no sound (the dialog plays its own).</summary>
        protected bool m_stop_se;
        /// <summary>Id of the last button pressed.</summary>
        protected int m_id;

        public emResult Result
        {
            get { return m_result; }
        }

        public DialogBase()
        {
            m_parent = new GameObject();
            m_parent.layer = (int)LAYERDefine.emLayerID.Dialog;
        }

        public virtual void Load(byte count)
        {
        }

        public virtual bool IsDone(byte count)
        {
            return true;
        }

        /// <summary>Puts the loaded layout under the dialog's parent.</summary>
        public virtual void Init()
        {
            if (m_layout != null)
            {
                m_layout.SetParent(m_parent);
            }
        }

        public virtual void Proc()
        {
        }

        public virtual void Release()
        {
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
            if (m_parent != null)
            {
                GameObject.Destroy(m_parent);
                m_parent = null;
            }
        }

        public virtual void Open()
        {
            m_result = emResult.None;
            Visible(true);
            if (!m_stop_se)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE004);
            }
            m_stop_se = false;
        }

        public virtual void Close()
        {
            Visible(false);
        }

        public void Visible(bool flg)
        {
            m_parent.SetActive(flg);
        }

        protected virtual void OnButton(NAButton button)
        {
        }
    }
}
