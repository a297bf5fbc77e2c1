// Stands in for UnityEngine.Behaviour and MonoBehaviour: enabling, coroutines and Invoke timers.
using System.Collections;

namespace UnityEngine
{
    public class Behaviour : Component
    {
        bool _enabled = true;
        internal bool live;
        internal bool started;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                Refresh();
            }
        }

        internal void SetEnabledQuietly(bool value)
        {
            _enabled = value;
        }

        /// <summary>
        /// Internal here, while Unity's is public; it reads the cached live flag.
        /// </summary>
        internal bool isActiveAndEnabled
        {
            get { return live; }
        }

        internal override void Refresh()
        {
            base.Refresh();
            bool now = awoken && !destroyed && _enabled && gameObject.activeInHierarchy;
            if (now != live)
            {
                live = now;
                EngineLoop.Send(this, now ? "OnEnable" : "OnDisable");
            }
            if (!gameObject.activeInHierarchy && this is MonoBehaviour mb)
            {
                mb.StopAllCoroutines();
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            Coroutine.Stop(this, c => c.Runs(routine));
        }

        public void StopCoroutine(Coroutine routine)
        {
            Coroutine.Stop(this, c => c == routine);
        }

        // Only coroutines started by method name stop this way; the game starts none so.
        public void StopCoroutine(string methodName)
        {
        }

        public void StopAllCoroutines()
        {
            Coroutine.Stop(this, c => true);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Invoker.Add(this, methodName, time, repeatRate);
        }

        public void CancelInvoke()
        {
            Invoker.Cancel(this, null);
        }

        public bool IsInvoking()
        {
            return Invoker.Any(this, null);
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
