using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// The common sound effects, each played through its own NASound from the shipped
    /// Resources/sound/se/&lt;SE_TYPE&gt;.
    /// </summary>
    public class CommonSE
    {
        public enum SE_TYPE
        {
            SE001,
            SE003,
            SE004,
            SE005,
            SE008,
            SE011,
        }

        static CommonSE s_inst;

        NASound[] m_sound = new NASound[System.Enum.GetValues(typeof(SE_TYPE)).Length];

        public static CommonSE Inst()
        {
            if (s_inst == null)
            {
                s_inst = new CommonSE();
            }
            return s_inst;
        }

        /// <summary>Plays the effect from its start, loading it on first use.</summary>
        public void Play(SE_TYPE type)
        {
            NASound sound = m_sound[(int)type];
            if (sound == null)
            {
                string path = "sound/se/" + type;
                sound = new NASound();
                sound.Initialize(path);
                sound.SetAudioClip(Resources.Load<AudioClip>(path));
                m_sound[(int)type] = sound;
            }
            sound.Stop();
            sound.Volume(NAFileSave.Inst().Option().se);
            sound.Play();
        }
    }
}
