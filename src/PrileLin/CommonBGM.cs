using UnityEngine;

namespace PrileLin
{
    /// <summary>
    /// The background music: one NASound that plays the shipped Resources/sound/bgm/&lt;BGM_TYPE&gt;
    /// over and over. Load reads the clips, Init makes the sound; Play does both itself if needed.
    /// </summary>
    public class CommonBGM
    {
        public enum BGM_TYPE
        {
            BGM_002,
            BGM_008,
        }

        static CommonBGM s_inst;

        AudioClip[] m_clip;
        NASound m_sound;
        BGM_TYPE m_type;
        bool m_play;

        public static CommonBGM Inst()
        {
            if (s_inst == null)
            {
                s_inst = new CommonBGM();
            }
            return s_inst;
        }

        public void Load()
        {
            m_clip = new AudioClip[System.Enum.GetValues(typeof(BGM_TYPE)).Length];
            for (int i = 0; i < m_clip.Length; i++)
            {
                m_clip[i] = Resources.Load<AudioClip>("sound/bgm/" + (BGM_TYPE)i);
            }
        }

        public bool IsDone()
        {
            return m_clip != null;
        }

        public void Init()
        {
            m_sound = new NASound();
            m_sound.Initialize("sound/bgm");
            m_sound.Loop(true);
        }

        /// <summary>Starts the music; the one already playing goes on.</summary>
        public void Play(BGM_TYPE type)
        {
            if (m_clip == null)
            {
                Load();
            }
            if (m_sound == null)
            {
                Init();
            }
            if (m_play && m_type == type)
            {
                return;
            }
            m_type = type;
            m_play = true;
            m_sound.Stop();
            m_sound.SetAudioClip(m_clip[(int)type]);
            Volume();
            m_sound.Play();
        }

        /// <summary>The music plays at the option's BGM volume; the one playing now follows it.</summary>
        public void Volume()
        {
            if (m_sound != null)
            {
                m_sound.Volume(NAFileSave.Inst().Option().bgm);
            }
        }

        public void Stop()
        {
            m_play = false;
            if (m_sound != null)
            {
                m_sound.Stop();
            }
        }
    }
}
