// Stands in for Unity's audio: AudioSource, AudioClip and the AudioMixer, as state only (no sound).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; set; }
    }

    public class AudioSource : Behaviour
    {
        AudioClip _clip;
        // As in Unity, another clip stops the one playing.
        public AudioClip clip
        {
            get { return _clip; }
            set
            {
                if (value != _clip)
                {
                    Stop();
                }
                _clip = value;
            }
        }
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        public float time;
        // Set by a scene builder on the sources that play as their object comes on.
        public bool playOnAwake;

        bool playing;
        float startedAt;

        // Playback runs in real time: a clip that is not looping ends after its length.
        public bool isPlaying
        {
            get
            {
                return playing && (loop || clip != null && time + (Time.unscaledTime - startedAt) * pitch < clip.length);
            }
        }

        // As in Unity, a source on an inactive object, or a disabled one, plays nothing.
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                return;
            }
            if (playing && !isPlaying)
            {
                time = 0f;
            }
            playing = clip != null;
            startedAt = Time.unscaledTime;
        }

        internal override void Refresh()
        {
            bool was = live;
            base.Refresh();
            if (playOnAwake && live && !was)
            {
                Play();
            }
        }

        public void Stop()
        {
            playing = false;
            time = 0f;
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            return values.TryGetValue(name, out value);
        }
    }
}
