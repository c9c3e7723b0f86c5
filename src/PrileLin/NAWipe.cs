using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// A screen wipe: a full-screen cover in one colour that fades the screen out (covered) or in
    /// (clear), plainly or as a curtain from the middle. It is the scenes' fade (SceneMng.Fade, a
    /// scene's m_fade) and the script's fade tags (ScriptFade). Proc advances it one frame;
    /// EndFlg() is true while it runs, so false means finished.
    /// </summary>
    public class NAWipe
    {
        /// <summary>Frames a fade lasts when it is given 0 and Speed was never called.</summary>
        const int DEFAULT_SPEED = 15;

        static readonly Color[] COLOR = { Color.black, Color.white };

        GameObject m_obj;
        Renderer m_renderer;
        Color m_color = COLOR[0];
        int m_speed = DEFAULT_SPEED;
        float m_from;       // cover at the start: 0 clear, 1 covered
        float m_to;
        float m_rate;       // cover now
        int m_frame;
        int m_count;
        bool m_curtain;
        bool m_run;

        public NAWipe()
        {
            m_obj = new GameObject("NAWipe");
            m_obj.layer = (int)LAYERDefine.emLayerID.Loading;
            m_renderer = m_obj.AddComponent<MeshRenderer>();
            m_renderer.material = new Material(Shader.Find("Unlit/Transparent"));
            Apply();
        }

        public void Release()
        {
            if (m_obj != null)
            {
                Object.Destroy(m_obj);
                m_obj = null;
            }
        }

        /// <summary>Colour of the cover: 0 black, 1 white.</summary>
        public void ColorNo(byte no)
        {
            m_color = COLOR[no < COLOR.Length ? no : 0];
            Apply();
        }

        /// <summary>Stops any wipe and uncovers the screen.</summary>
        public void Clear()
        {
            m_run = false;
            m_rate = 0;
            Apply();
        }

        /// <summary>Frames that a fade given 0 frames lasts (0: at once).</summary>
        public void Speed(int frame)
        {
            m_speed = frame;
        }

        public void FadeIn() { FadeIn(0, true); }
        public void FadeIn(int frame) { FadeIn(frame, true); }

        /// <summary>
        /// Uncovers the screen over frame frames (0: the Speed). With reset it starts fully covered,
        /// otherwise from the cover it has now.
        /// </summary>
        public void FadeIn(int frame, bool reset)
        {
            Start(reset ? 1 : m_rate, 0, frame, false);
        }

        /// <summary>FadeType.Normal (0) fades at the Speed.</summary>
        public void FadeIn(COMMDefine.FadeType type, bool reset) { FadeIn((int)type, reset); }

        public void FadeOut() { FadeOut(0); }

        /// <summary>Covers the screen over frame frames (0: the Speed), from the cover it has now.</summary>
        public void FadeOut(int frame)
        {
            Start(m_rate, 1, frame, false);
        }

        public void FadeOut(COMMDefine.FadeType type) { FadeOut((int)type); }

        /// <summary>The plane style draws as the plain one.</summary>
        public void PlaneFadeIn(int frame) { FadeIn(frame); }
        public void PlaneFadeOut(int frame) { FadeOut(frame); }

        /// <summary>The curtain opens from the middle.</summary>
        public void CurtainFadeIn(int frame) { Start(1, 0, frame, true); }
        /// <summary>The curtain closes toward the middle.</summary>
        public void CurtainFadeOut(int frame) { Start(0, 1, frame, true); }

        public void Proc()
        {
            if (!m_run)
            {
                return;
            }
            m_count++;
            m_rate = m_from + (m_to - m_from) * m_count / m_frame;
            if (m_count >= m_frame)
            {
                m_rate = m_to;
                m_run = false;
            }
            Apply();
        }

        /// <summary>True while a wipe runs; false once it has finished.</summary>
        public bool EndFlg()
        {
            return m_run;
        }

        void Start(float from, float to, int frame, bool curtain)
        {
            m_frame = frame > 0 ? frame : m_speed;
            m_from = from;
            m_to = to;
            m_rate = m_frame > 0 ? from : to;
            m_count = 0;
            m_curtain = curtain;
            m_run = m_frame > 0;
            Apply();
        }

        /// <summary>Shows the cover: a plain one by its alpha, a curtain by its width.</summary>
        void Apply()
        {
            if (m_obj == null)
            {
                return;
            }
            float w = Screen.width * (m_curtain ? m_rate : 1);
            m_obj.transform.position = new Vector3((Screen.width - w) / 2, 0, 0);
            m_obj.transform.localScale = new Vector3(w, Screen.height, 1);
            m_renderer.material.color = new Color(m_color.r, m_color.g, m_color.b, m_curtain ? 1 : m_rate);
            m_renderer.enabled = m_rate > 0;
        }
    }
}
