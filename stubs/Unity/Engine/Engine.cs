// Stand-in for the engine's player loop: the host loads a scene with Reset and runs frames with
// Step. Unity's messages are found by name, private ones included.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static class Engine
    {
        internal class Invoked
        {
            public MonoBehaviour owner;
            public string method;
            public float time;
            public float repeat;
        }

        internal static List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invoked> invokes = new List<Invoked>();

        // An empty scene at time zero, as when the engine loads a scene.
        public static void Reset()
        {
            GameObject.scene.Clear();
            pendingStart.Clear();
            coroutines.Clear();
            invokes.Clear();
            Time.frameCount = 0;
            Input.touches = new Touch[0];
            Input.location = new LocationService();
            Physics.tappedObject = null;
            EventSystem.current = new EventSystem();
            Application.quitRequested = false;
        }

        // One frame: the clock moves on, pending Starts, Updates, then due coroutines and invokes.
        public static void Step()
        {
            Time.frameCount++;

            while (pendingStart.Count > 0)
            {
                MonoBehaviour behaviour = pendingStart[0];
                pendingStart.RemoveAt(0);

                // Unity runs Start only once the behaviour is enabled and its object active; here
                // a pending Start runs on the next frame regardless.
                if (!behaviour.destroyed)
                {
                    SendMessage(behaviour, "Start");
                }
            }

            foreach (GameObject gameObject in GameObject.scene.ToArray())
            {
                foreach (Component component in gameObject.components.ToArray())
                {
                    if (component is MonoBehaviour behaviour && behaviour.enabled && !behaviour.destroyed && gameObject.activeInHierarchy && !pendingStart.Contains(behaviour))
                    {
                        SendMessage(behaviour, "Update");
                    }
                }
            }

            RunCoroutines();

            foreach (Invoked invoked in invokes.ToArray())
            {
                if (invokes.Contains(invoked) && Time.time >= invoked.time - 0.0001f && !invoked.owner.destroyed)
                {
                    invoked.time += invoked.repeat;
                    SendMessage(invoked.owner, invoked.method);
                }
            }

            invokes.RemoveAll(i => i.owner.destroyed);
        }

        internal static void SendMessage(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = null;

            for (Type type = behaviour.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
            }

            if (method != null)
            {
                object result = Run(() => method.Invoke(behaviour, null));

                if (result is IEnumerator routine)
                {
                    StartCoroutine(behaviour, routine);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        // Runs a coroutine to its next yield; a finished request or coroutine does not hold it.
        private static void Advance(Coroutine coroutine)
        {
            while (true)
            {
                if (!(bool)Run(() => coroutine.routine.MoveNext()))
                {
                    coroutine.done = true;
                    return;
                }

                object wait = coroutine.routine.Current;

                if (!(wait is WWW) && !(wait is Coroutine inner && inner.done))
                {
                    coroutine.wait = wait;
                    coroutine.frame = Time.frameCount;
                    coroutine.until = wait is WaitForSeconds seconds ? Time.time + seconds.seconds : 0f;
                    return;
                }
            }
        }

        private static void RunCoroutines()
        {
            bool progressed = true;

            while (progressed)
            {
                progressed = false;
                // Unity stops an object's coroutines when the object is deactivated; here only
                // finished ones and those of destroyed owners are dropped.
                coroutines.RemoveAll(c => c.done || c.owner.destroyed);

                foreach (Coroutine coroutine in coroutines.ToArray())
                {
                    bool ready = coroutine.wait is Coroutine inner ? inner.done
                        : Time.frameCount > coroutine.frame && Time.time >= coroutine.until - 0.0001f;

                    if (ready && !coroutine.done && !coroutine.owner.destroyed)
                    {
                        Advance(coroutine);
                        progressed = true;
                    }
                }
            }
        }

        // Like the engine, a script's exception is reported and the frame goes on.
        private static object Run(Func<object> call)
        {
            try
            {
                return call();
            }
            catch (Exception e)
            {
                Console.Error.WriteLine((e.InnerException ?? e).ToString());
                return false;
            }
        }
    }
}
