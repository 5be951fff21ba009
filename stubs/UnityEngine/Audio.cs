// Unity engine stand-in: AudioSource, AudioClip, AudioListener. No sound is made; playing state, time and clip length are kept.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; internal set; }
        public int samples { get; internal set; }

        // Length from a WAV header; other formats (not decoded here) give a clip of length 0.
        internal static AudioClip FromBytes(string name, byte[] d)
        {
            var clip = new AudioClip { name = name };
            if (d != null && d.Length >= 44 && d[0] == 'R' && d[1] == 'I' && d[2] == 'F' && d[3] == 'F' && d[8] == 'W')
            {
                int channels = d[22] | (d[23] << 8), rate = d[24] | (d[25] << 8) | (d[26] << 16) | (d[27] << 24), bits = d[34] | (d[35] << 8);
                int i = 12;
                while (i + 8 <= d.Length)
                {
                    int size = d[i + 4] | (d[i + 5] << 8) | (d[i + 6] << 16) | (d[i + 7] << 24);
                    if (d[i] == 'd' && d[i + 1] == 'a' && d[i + 2] == 't' && d[i + 3] == 'a' && channels > 0 && bits > 0 && rate > 0)
                    {
                        clip.samples = size / (channels * bits / 8);
                        clip.length = (float)clip.samples / rate;
                        break;
                    }
                    i += 8 + size;
                }
            }
            return clip;
        }
    }

    public sealed class AudioSource : Behaviour, IEngineTick
    {
        [SerializeField] AudioClip m_Clip;
        /// <summary>
        /// Pitch only scales how fast time advances in Tick and has no public property here, unlike
        /// Unity's AudioSource, which exposes it as pitch.
        /// </summary>
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f;
        [SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
        bool playing, paused;

        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get { return m_Volume; } set { m_Volume = Mathf.Clamp01(value); } }
        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool mute { get { return m_Mute; } set { m_Mute = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public float panStereo { get; set; }
        // Unity 4 names
        public float pan { get { return panStereo; } set { panStereo = value; } }
        public float panLevel { get { return spatialBlend; } set { spatialBlend = value; } }
        public float spatialBlend { get; set; } = 1f;
        public float time { get; set; }

        public bool isPlaying { get { return playing && !paused; } }

        public void Play()
        {
            if (m_Clip == null) return;
            playing = true; paused = false; time = 0f;
        }
        public void Stop() { playing = false; paused = false; time = 0f; }
        public void Pause() { if (playing) paused = true; }

        void IEngineTick.Tick(float deltaTime)
        {
            if (!playing || paused || !enabled || !gameObject.activeInHierarchy) return;
            time += deltaTime * Mathf.Abs(m_Pitch);
            float length = m_Clip != null ? m_Clip.length : 0f;
            if (time < length) return;
            if (m_Loop && length > 0f) time %= length;
            else Stop();
        }
    }

    /// <summary>
    /// Declares no members in this stub, unlike Unity's AudioListener, which has the static volume
    /// and pause properties.
    /// </summary>
    public sealed class AudioListener : Behaviour
    {
    }
}
