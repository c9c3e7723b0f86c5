// Stand-in for the Unity engine: audio clips and sources. Nothing is heard; a source logs its clip and
// volume where it starts, and reports playing until its clip's length has passed in game time, or it is stopped.
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; internal set; }

        /// <summary>Reads the length from a RIFF/WAVE header; other data gives a one-second clip.</summary>
        public static AudioClip FromBytes(string name, byte[] data)
        {
            AudioClip c = new AudioClip { name = name, length = 1f };
            if (data != null && data.Length >= 44 && data[0] == 'R' && data[8] == 'W')
            {
                int byteRate = BitConverter.ToInt32(data, 28);
                int pos = 12;
                while (pos + 8 <= data.Length)
                {
                    int len = BitConverter.ToInt32(data, pos + 4);
                    if (data[pos] == 'd' && data[pos + 1] == 'a' && data[pos + 2] == 't' && data[pos + 3] == 'a')
                    {
                        c.length = byteRate > 0 ? (float)len / byteRate : 0;
                        break;
                    }
                    pos += 8 + len;
                }
            }
            return c;
        }
    }

    public enum AudioVelocityUpdateMode { Auto }
    public enum AudioRolloffMode { Linear }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public float pitch = 1;
        public bool loop;
        public bool playOnAwake;
        public float time;
        // The settings NASound makes for the game's common sounds: only stored.
        public AudioVelocityUpdateMode velocityUpdateMode;
        public float spatialBlend;
        public float panStereo;
        public float dopplerLevel = 1;
        public float minDistance = 1;
        public float maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public int priority = 128;
        public bool bypassEffects;
        bool m_playing;

        public bool isPlaying { get { return m_playing; } }
        public void Play() { m_playing = clip != null; time = 0; EngineHost.Audio(this); Debug.Log("[Audio] play " + (clip != null ? clip.name : "-") + " volume " + volume); }
        public void Stop() { m_playing = false; time = 0; }
        public void Pause() { m_playing = false; }

        /// <summary>Advances the play position by one frame of game time.</summary>
        internal void Advance(float dt)
        {
            if (!m_playing || clip == null) return;
            time += dt * pitch;
            if (time >= clip.length)
            {
                if (loop) time = 0;
                else { m_playing = false; time = 0; }
            }
        }
    }
}
