// Stand-in for the Unity engine: the AudioSource settings NASound makes for the game's common
// sounds. They are only stored; nothing is heard.
namespace UnityEngine
{
    public enum AudioVelocityUpdateMode { Auto }
    public enum AudioRolloffMode { Linear }

    public partial class AudioSource
    {
        public AudioVelocityUpdateMode velocityUpdateMode;
        public float spatialBlend;
        public float panStereo;
        public float dopplerLevel = 1;
        public float minDistance = 1;
        public float maxDistance = 500;
        public AudioRolloffMode rolloffMode;
        public int priority = 128;
        public bool bypassEffects;
    }
}
