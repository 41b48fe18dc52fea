// Stand-in for the Unity engine: the player loop (messages, invokes, coroutines, destroy) of one running scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static bool loaded;

        class Invocation
        {
            public MonoBehaviour target;
            public string methodName;
            public float time;
            public float repeatRate;
        }

        // Quits the running scene (every object is destroyed) and starts an empty one at time zero.
        public static void Reset()
        {
            objects.ForEach(MarkDestroyed);
            objects.Clear();
            invokes.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            loaded = false;
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            AudioListener.volume = 1f;
        }

        public static IEnumerable<GameObject> RootObjects
        {
            get { return objects.Where(o => o.transform.parent is null).ToList(); }
        }

        internal static void Register(GameObject gameObject)
        {
            objects.Add(gameObject);
        }

        internal static IEnumerable<T> FindAll<T>()
        {
            return objects.SelectMany(o => o.components).OfType<T>().ToList();
        }

        // Runs one frame of deltaTime seconds: the scene's Awake on the first frame, then Start, Update, invokes, coroutines and destroys.
        public static void Step(float deltaTime)
        {
            if (!loaded)
            {
                loaded = true;
                foreach (GameObject gameObject in objects.ToList())
                {
                    AwakeTree(gameObject);
                }
            }
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;

            // Only Awake, Start, Update, invoked methods and OnApplicationFocus are ever sent;
            // Unity's FixedUpdate, LateUpdate, OnEnable, OnDisable and OnDestroy never arrive.
            foreach (MonoBehaviour behaviour in FindAll<MonoBehaviour>())
            {
                if (!behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    SendMessage(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in FindAll<MonoBehaviour>())
            {
                if (behaviour.started && !behaviour.destroyed && behaviour.isActiveAndEnabled)
                {
                    SendMessage(behaviour, "Update");
                }
            }
            foreach (Invocation invocation in invokes.ToList())
            {
                if (invocation.time <= Time.time && invokes.Contains(invocation))
                {
                    if (invocation.repeatRate >= 0f)
                    {
                        invocation.time += Mathf.Max(invocation.repeatRate, 0.0001f);
                    }
                    else
                    {
                        invokes.Remove(invocation);
                    }
                    SendMessage(invocation.target, invocation.methodName);
                }
            }
            foreach (Coroutine coroutine in coroutines.ToList())
            {
                if (coroutine.waitingFor is AsyncOperation operation)
                {
                    // Blocks the whole frame until the request ends, whereas Unity keeps running
                    // frames and resumes the coroutine once the operation is done.
                    operation.task.Wait();
                }
                if (Ready(coroutine))
                {
                    Advance(coroutine);
                }
            }
            coroutines.RemoveAll(c => c.done);
            foreach (Object obj in destroyQueue.ToList())
            {
                DestroyNow(obj);
            }
            destroyQueue.Clear();
            invokes.RemoveAll(i => i.target.destroyed);
            // Coroutines stop here only when their owner is destroyed, whereas Unity also stops
            // them when the owner's game object is deactivated.
            coroutines.RemoveAll(c => c.owner.destroyed);
        }

        // Sends OnApplicationFocus to every active behaviour, as when the player's window gains or loses focus.
        public static void Focus(bool hasFocus)
        {
            foreach (MonoBehaviour behaviour in FindAll<MonoBehaviour>())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    SendMessage(behaviour, "OnApplicationFocus", hasFocus);
                }
            }
        }

        internal static void AwakeTree(GameObject gameObject)
        {
            if (!loaded || !gameObject.activeInHierarchy || gameObject.destroyed)
            {
                return;
            }
            foreach (MonoBehaviour behaviour in gameObject.components.OfType<MonoBehaviour>().ToList())
            {
                if (!behaviour.awoken)
                {
                    behaviour.awoken = true;
                    SendMessage(behaviour, "Awake");
                }
            }
            foreach (Transform child in gameObject.transform)
            {
                AwakeTree(child.gameObject);
            }
        }

        static void SendMessage(MonoBehaviour target, string methodName, params object[] args)
        {
            if (target.destroyed)
            {
                return;
            }
            if (!messages.TryGetValue((target.GetType(), methodName), out MethodInfo method))
            {
                for (Type type = target.GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = type.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, args.Select(a => a.GetType()).ToArray(), null);
                }
                messages[(target.GetType(), methodName)] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        internal static void AddInvoke(MonoBehaviour target, string methodName, float time, float repeatRate)
        {
            invokes.Add(new Invocation { target = target, methodName = methodName, time = Time.time + time, repeatRate = repeatRate });
        }

        internal static void CancelInvoke(MonoBehaviour target, string methodName)
        {
            invokes.RemoveAll(i => ReferenceEquals(i.target, target) && i.methodName == methodName);
        }

        /// <summary>
        /// The coroutine starts even when the owner's object is inactive, which Unity refuses with
        /// an error.
        /// </summary>
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { owner = owner };
            coroutine.routines.Push(routine);
            Advance(coroutine);
            if (!coroutine.done)
            {
                coroutines.Add(coroutine);
            }
            return coroutine;
        }

        static bool Ready(Coroutine coroutine)
        {
            switch (coroutine.waitingFor)
            {
                case AsyncOperation operation:
                    return operation.isDone;
                case Coroutine nested:
                    return nested.done;
                case WaitForSeconds _:
                    return Time.time >= coroutine.resumeTime;
                default:
                    return Time.frameCount >= coroutine.resumeFrame;
            }
        }

        // Runs the coroutine to its next yield: a nested enumerator runs in place until it ends.
        static void Advance(Coroutine coroutine)
        {
            while (coroutine.routines.Count > 0)
            {
                if (coroutine.owner.destroyed)
                {
                    coroutine.done = true;
                    return;
                }
                IEnumerator top = coroutine.routines.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogError(e);
                    coroutine.done = true;
                    return;
                }
                if (!moved)
                {
                    coroutine.routines.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    coroutine.routines.Push(nested);
                    continue;
                }
                coroutine.waitingFor = top.Current;
                coroutine.resumeFrame = Time.frameCount + 1;
                if (top.Current is WaitForSeconds wait)
                {
                    coroutine.resumeTime = Time.time + wait.seconds;
                }
                return;
            }
            coroutine.done = true;
        }

        internal static void ScheduleDestroy(Object obj)
        {
            destroyQueue.Add(obj);
        }

        static void DestroyNow(Object obj)
        {
            // Removes any component, Transform included, whereas Unity refuses to destroy a
            // Transform.
            if (obj is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            GameObject gameObject = (GameObject)obj;
            foreach (Transform child in gameObject.transform)
            {
                DestroyNow(child.gameObject);
            }
            MarkDestroyed(gameObject);
            gameObject.transform.SetParent(null, false);
            objects.Remove(gameObject);
        }

        static void MarkDestroyed(GameObject gameObject)
        {
            gameObject.destroyed = true;
            gameObject.components.ForEach(c => c.destroyed = true);
        }
    }
}
