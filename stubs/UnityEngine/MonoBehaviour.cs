// Stand-in for Unity's MonoBehaviour (UnityEngine is not available here): the script base with its lifecycle
// flags, coroutines and Invokes, run by EngineHost's frame loop; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken;
        internal bool _started;
        internal bool _onEnabled;
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();
        internal readonly List<Invocation> _invokes = new List<Invocation>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return StartCoroutine(routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = EngineHost.FindMethod(GetType(), methodName, value);
            if (m == null) throw new MissingMethodException(GetType().Name, methodName);
            object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
            return StartCoroutine((IEnumerator)m.Invoke(this, args), methodName);
        }

        private Coroutine StartCoroutine(IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (_gameObject == null || !_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(this, routine, methodName);
            _coroutines.Add(c);
            EngineHost.AddCoroutine(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c._methodName == methodName) c.Stop();
            }
        }

        public void StopCoroutine(Coroutine routine)
        {
            routine?.Stop();
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in _coroutines.ToArray())
            {
                if (c.Runs(routine)) c.Stop();
            }
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine c in _coroutines.ToArray()) c.Stop();
        }

        public void Invoke(string methodName, float time)
        {
            _invokes.Add(new Invocation(methodName, Time.time + time, -1f));
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            // A repeat rate of zero or less is accepted here, and a negative one runs only once,
            // unlike Unity, which throws.
            _invokes.Add(new Invocation(methodName, Time.time + time, repeatRate));
        }

        public void CancelInvoke()
        {
            _invokes.Clear();
        }

        public void CancelInvoke(string methodName)
        {
            _invokes.RemoveAll(i => i.method == methodName);
        }

        public bool IsInvoking()
        {
            return _invokes.Count > 0;
        }

        public bool IsInvoking(string methodName)
        {
            return _invokes.Exists(i => i.method == methodName);
        }

        // Runs the Invokes that are due; called once a frame by EngineHost.
        internal void RunInvokes()
        {
            foreach (Invocation inv in _invokes.ToArray())
            {
                if (Time.time < inv.due || !_invokes.Contains(inv)) continue;
                if (inv.repeat >= 0f) inv.due += Mathf.Max(inv.repeat, 0.0001f);
                else _invokes.Remove(inv);
                EngineHost.Send(this, inv.method, null, true);
                if (!isActiveAndEnabled && inv.repeat < 0f) return;
            }
        }

        internal void StopRunning()
        {
            StopAllCoroutines();
            _invokes.Clear();
        }
    }

    internal sealed class Invocation
    {
        public readonly string method;
        public float due;
        public readonly float repeat;

        public Invocation(string method, float due, float repeat)
        {
            this.method = method;
            this.due = due;
            this.repeat = repeat;
        }
    }
}
