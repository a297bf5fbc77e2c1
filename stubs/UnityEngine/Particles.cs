// Stands in for Unity's ParticleSystem: play state and particle life in game time, nothing drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct MainModule
        {
            internal ParticleSystem system;

            public bool loop
            {
                get { return system.looping; }
                set { system.SetLoop(value); }
            }
        }

        // One emission cycle and the life of its last particles, in seconds.
        const float Duration = 1f;
        /// <summary>
        /// Both are fixed here, while Unity takes them from the main module's duration and start
        /// lifetime.
        /// </summary>
        const float Lifetime = 1f;

        bool on;
        bool looping = true;
        bool playing;
        float startedAt;
        float stoppedAt = float.NegativeInfinity;

        public MainModule main
        {
            get { return new MainModule { system = this }; }
        }

        float EmitEnd
        {
            get { return !playing ? stoppedAt : looping ? float.PositiveInfinity : startedAt + Duration; }
        }

        void SetLoop(bool value)
        {
            if (looping && !value && playing)
            {
                startedAt += Mathf.FloorToInt((Time.time - startedAt) / Duration) * Duration;
            }
            looping = value;
        }

        public void Play()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                if (!p.playing || Time.time >= p.EmitEnd)
                {
                    p.playing = true;
                    p.startedAt = Time.time;
                }
            }
        }

        public void Stop()
        {
            foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>())
            {
                if (p.playing)
                {
                    p.stoppedAt = Mathf.Min(Time.time, p.EmitEnd);
                    p.playing = false;
                }
            }
        }

        public bool IsAlive(bool withChildren)
        {
            foreach (ParticleSystem p in withChildren ? GetComponentsInChildren<ParticleSystem>() : new[] { this })
            {
                // Alive is judged by time alone here, up to Lifetime after emission ends, while
                // Unity checks for living particles.
                if (Time.time < p.EmitEnd + Lifetime)
                {
                    return true;
                }
            }
            return false;
        }

        // A system plays when its object comes on (play on awake) and is cleared when it goes off.
        internal override void Refresh()
        {
            bool fresh = !awoken;
            base.Refresh();
            bool now = !destroyed && gameObject.activeInHierarchy;
            if (now != on || fresh && now)
            {
                on = now;
                playing = now;
                startedAt = Time.time;
                stoppedAt = float.NegativeInfinity;
            }
        }
    }
}
