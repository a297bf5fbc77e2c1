// Stands in for Unity's player loop: frames, fixed steps, messages by name, destroying, scene reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class EngineLoop
    {
        const float Frame = 1f / 60f;
        static readonly Dictionary<(Type, string, int), MethodInfo> Methods = new Dictionary<(Type, string, int), MethodInfo>();
        static readonly List<(Object obj, float time)> Doomed = new List<(Object, float)>();
        static float _fixedTime;

        public static bool QuitRequested { get; internal set; }

        public static void Step()
        {
            SceneManager.LoadPending();
            // Each step advances time by exactly 1/60 s, whatever real time passed, while Unity's
            // frame time follows the real clock.
            Time.Advance(Frame);
            Input.BeginFrame();
            StartNew();
            _fixedTime += Time.deltaTime;
            while (_fixedTime >= Time.fixedDeltaTime - 1e-5f)
            {
                _fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                SendAll("FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            StartNew();
            SendAll("Update");
            Coroutine.RunAll(false);
            Invoker.RunAll();
            SendAll("LateUpdate");
            // End-of-frame coroutines resume right after LateUpdate with nothing rendered in
            // between, whereas Unity resumes them after the frame is rendered.
            Coroutine.RunAll(true);
            DestroyDue();
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Frame); i < n && !QuitRequested; i++)
            {
                Step();
            }
        }

        public static void Reset()
        {
            // As the player quitting: every object is destroyed (OnDisable, OnDestroy) and the prefs saved.
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null).ToList())
            {
                DestroyNow(go);
            }
            GameObject.All.Clear();
            PlayerPrefs.Save();
            Doomed.Clear();
            Coroutine.All.Clear();
            Invoker.All.Clear();
            _fixedTime = 0f;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            SceneManager.Reset();
            PlayerPrefs.Reset();
            Resources.Reset();
        }

        static List<Behaviour> LiveBehaviours()
        {
            List<Behaviour> list = new List<Behaviour>();
            foreach (GameObject go in GameObject.All.ToArray())
            {
                foreach (Component c in go.components)
                {
                    if (c is Behaviour b && b.live)
                    {
                        list.Add(b);
                    }
                }
            }
            return list;
        }

        static void StartNew()
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.live && !b.started)
                {
                    b.started = true;
                    if (Send(b, "Start") is IEnumerator routine && b is MonoBehaviour mb)
                    {
                        mb.StartCoroutine(routine);
                    }
                }
            }
        }

        static void SendAll(string message)
        {
            foreach (Behaviour b in LiveBehaviours())
            {
                if (b.live && b.started)
                {
                    Send(b, message);
                }
            }
        }

        // Calls a message such as "Update" on a component by name, as Unity does (private ones too).
        // An exception thrown inside is printed with its stack and the frame goes on.
        public static object Send(Component target, string message, params object[] args)
        {
            MethodInfo method = Find(target.GetType(), message, args.Length);
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static MethodInfo Find(Type type, string message, int argCount)
        {
            lock (Methods)
            {
                if (!Methods.TryGetValue((type, message, argCount), out MethodInfo found))
                {
                    for (Type t = type; t != null && found == null; t = t.BaseType)
                    {
                        found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                            .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= argCount);
                    }
                    Methods[(type, message, argCount)] = found;
                }
                return found;
            }
        }

        internal static void Destroy(Object obj, float delay)
        {
            if (obj != null)
            {
                Doomed.Add((obj, Time.time + delay));
            }
        }

        static void DestroyDue()
        {
            foreach (var d in Doomed.ToList())
            {
                if (d.time <= Time.time)
                {
                    Doomed.Remove(d);
                    DestroyNow(d.obj);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is GameObject go)
            {
                Tear(go);
                go.transform.Detach();
            }
            else if (obj is Component c && !(c is Transform))
            {
                Remove(c);
                c.gameObject.components.Remove(c);
            }
            else
            {
                // A Transform is only flagged destroyed and stays on its object, whereas Unity
                // refuses to destroy a Transform and logs an error.
                obj.destroyed = true;
            }
        }

        static void Tear(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                Tear(child.gameObject);
            }
            foreach (Component c in go.components.ToArray())
            {
                Remove(c);
            }
            go.destroyed = true;
            GameObject.All.Remove(go);
        }

        static void Remove(Component c)
        {
            if (c is Behaviour b && b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (c.awoken)
            {
                Send(c, "OnDestroy");
            }
            if (c is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
                mb.CancelInvoke();
            }
            c.destroyed = true;
        }
    }
}
