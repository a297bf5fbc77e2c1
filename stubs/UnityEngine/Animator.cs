// Stands in for Unity's Animator (parameters, and the animation-event calls that a scene registers) and AnimationCurve.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorUpdateMode
    {
        UnscaledTime = 2
    }

    public class Animator : Behaviour
    {
        class Clip
        {
            public string Name;
            public object Value;
            public float Length;
            public Action Call;
            public float Left = -1f;
        }

        public AnimatorUpdateMode updateMode;

        Dictionary<string, object> parameters = new Dictionary<string, object>();
        List<Clip> clips = new List<Clip>();

        // Not Unity API: when the parameter is set to a new value equal to value (null: any value;
        // SetTrigger sets true), call is made after length seconds of the animator's time.
        public void OnParameter(string name, object value, float length, Action call)
        {
            clips.Add(new Clip { Name = name, Value = value, Length = length, Call = call });
        }

        public void SetBool(string name, bool value) { Set(name, value, false); }
        public void SetInteger(string name, int value) { Set(name, value, false); }
        public void SetFloat(string name, float value) { Set(name, value, false); }
        public void SetTrigger(string name) { Set(name, true, true); }

        public float GetFloat(string name)
        {
            object v;
            return parameters.TryGetValue(name, out v) ? (float)v : 0f;
        }

        // The scenes register no calls against states, so playing one starts nothing to wait for.
        public void Play(string stateName)
        {
        }

        // Like Unity, an animator whose object is off takes no parameters; unset ones are 0 or false.
        void Set(string name, object value, bool trigger)
        {
            object old;
            if (!gameObject.activeInHierarchy)
            {
                return;
            }
            parameters.TryGetValue(name, out old);
            parameters[name] = value;
            if (!trigger && Same(old ?? 0, value))
            {
                return;
            }
            foreach (Clip c in clips)
            {
                if (c.Name == name)
                {
                    c.Left = c.Value == null || Same(c.Value, value) ? c.Length : -1f;
                }
            }
        }

        static bool Same(object a, object b)
        {
            return Convert.ToDouble(a) == Convert.ToDouble(b);
        }

        void Update()
        {
            float dt = updateMode == AnimatorUpdateMode.UnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
            foreach (Clip c in clips.ToArray())
            {
                if (c.Left >= 0f)
                {
                    c.Left -= dt;
                    if (c.Left < 0f)
                    {
                        c.Call();
                    }
                }
            }
        }

        // Like Unity, an animator whose object is switched off starts again from its defaults.
        void OnDisable()
        {
            if (!gameObject.activeInHierarchy)
            {
                parameters.Clear();
                foreach (Clip c in clips)
                {
                    c.Left = -1f;
                }
            }
        }
    }

    public struct Keyframe
    {
        public float time, value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    // Straight lines between the keys; before the first and after the last the end values hold.
    public class AnimationCurve
    {
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

        public float Evaluate(float time)
        {
            if (keys == null || keys.Length == 0)
            {
                return 0f;
            }
            for (int i = 0; i < keys.Length; i++)
            {
                if (time <= keys[i].time)
                {
                    if (i == 0)
                    {
                        return keys[0].value;
                    }
                    Keyframe a = keys[i - 1], b = keys[i];
                    return a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            }
            return keys[keys.Length - 1].value;
        }
    }
}
