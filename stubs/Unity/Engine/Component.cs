// Stand-in for Unity's Component, Behaviour and MonoBehaviour.
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }

        internal override void DestroyNow()
        {
            gameObject.components.Remove(this);

            if (this is MonoBehaviour behaviour)
            {
                if (behaviour.enabled)
                {
                    Engine.SendMessage(behaviour, "OnDisable");
                }

                Engine.SendMessage(behaviour, "OnDestroy");
            }

            base.DestroyNow();
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                // Unity sends OnEnable and OnDisable only while the object is active in the
                // hierarchy; here they are sent whatever its activation.
                if (value != isEnabled)
                {
                    isEnabled = value;

                    if (this is MonoBehaviour behaviour)
                    {
                        Engine.SendMessage(behaviour, value ? "OnEnable" : "OnDisable");
                    }
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Unity refuses to start a coroutine on an inactive object; here it starts anyway.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Engine.StartCoroutine(this, routine);
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invoked { owner = this, method = methodName, time = Time.time + time, repeat = repeatRate });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int frame;
        internal float until;
    }

    public sealed class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public static class Time
    {
        // Each frame the host runs moves the clock on by this fixed step.
        public static float deltaTime { get { return 0.1f; } }
        public static int frameCount { get; internal set; }
        public static float time { get { return frameCount * deltaTime; } }
    }
}
