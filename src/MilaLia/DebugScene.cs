using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The debug menu behind the title's spare button: one button opens the script picker
    /// (TestScript), back returns to the title. Its buttons are made as TestScript makes its own.
    /// </summary>
    public class DebugScene : Scene
    {
        NAFile m_file;
        NAButton[] m_button = new NAButton[2];     // 0: TestScript, 1: back

        public DebugScene(SceneMng scene)
            : base(scene)
        {
        }

        public override void Init()
        {
            m_file = new NAFile();
            Material mat = m_file.LoadMaterial("Texture/Common/common");
            string[] name = { "TestScript", "back" };
            // 84 is half the 168-wide button, so TestScript sits centred; back sits 88 from the
            // left and 66 above the bottom edge.
            Vector2[] pos = { new Vector2(NAUtil.ScreenWidth() / 2.0f - 84, 250), new Vector2(88, NAUtil.ScreenHeight() - 66) };
            for (int i = 0; i < m_button.Length; ++i)
            {
                m_button[i] = new NAButton();
                // Both buttons use the same two 168x66 areas of the common texture, so only their
                // labels differ.
                m_button[i].NAButtonTap(name[i], mat, pos[i], new Rect(518, 88, 168, 66), new Rect(518, 14, 168, 66), null, OnButton);
                // OnButton tells them apart by this value: 0 opens TestScript, any other value
                // goes back.
                m_button[i].SetVarInt(i);
            }
            m_fade.FadeIn(10, true);
            m_mainFunc = Button;
        }

        public override void Release()
        {
            for (int i = 0; i < m_button.Length; ++i)
            {
                if (m_button[i] != null)
                {
                    m_button[i].Release();
                    m_button[i] = null;
                }
            }
            if (m_file != null)
            {
                m_file.Release();
                m_file = null;
            }
        }

        void Button()
        {
            for (int i = 0; i < m_button.Length; ++i)
            {
                // Runs every frame; Init must have made every button before m_mainFunc is set to
                // this.
                m_button[i].Proc();
            }
        }

        void OnButton(NAButton button)
        {
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            if (button.GetVarInt() == 0)
            {
                m_scene.ChangeScene(new TestScript(m_scene));
            }
            else
            {
                m_scene.ChangeScene(new SceneTitle(m_scene));
            }
            // Stops Button, so no further tap asks for a second scene change while this one runs.
            m_mainFunc = null;
        }
    }
}
