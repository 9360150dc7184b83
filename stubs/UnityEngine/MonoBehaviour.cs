// Stand-in for the Unity engine (UnityEngine): MonoBehaviour, invokes, coroutines and attributes; written for this project.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal MethodInfo[] hooks;

        internal MethodInfo HookMethod(int kind) => (hooks ??= Engine.Hooks(GetType()))[kind];

        internal override void Hook(int kind)
        {
            var m = HookMethod(kind);
            if (m != null) Engine.Call(this, m, null);
        }

        public static void print(object message) => Engine.Log(message == null ? "Null" : message.ToString());

        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.AddInvoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Engine.CancelInvokes(this, null);
        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCo(this, routine, null);
        /// <summary>
        /// Only the name form exists here; Unity also has an overload that passes one argument to
        /// the named coroutine.
        /// </summary>
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Engine.Method(GetType(), methodName, 0);
            if (m != null) return Engine.StartCo(this, (IEnumerator)m.Invoke(this, null), methodName);
            Engine.Log("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, methodName);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mb;
        internal IEnumerator it;
        internal string name;
        internal bool done, fixedWait;
        internal int frame;
        internal double until;
        internal object wait;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public sealed class HideInInspector : Attribute { }

    public sealed class SerializeField : Attribute { }
}
