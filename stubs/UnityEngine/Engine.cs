// Stand-in for Unity's player loop: MonoBehaviour messages, coroutines, Time and Input, and the
// driver (Engine) that the example calls to load a scene, run frames and unload everything.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static List<MonoBehaviour> pending = new List<MonoBehaviour>();
        internal static int building;
        static float fixedClock;

        public static bool IsLoading { get; private set; }

        /// <summary>Exceptions thrown by the game's messages and coroutines, logged as Unity logs them.</summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        public static void BeginLoad()
        {
            IsLoading = true;
        }

        /// <summary>Ends the load: the deferred Awake and OnEnable calls run in creation order.</summary>
        public static void EndLoad()
        {
            IsLoading = false;
            var list = pending.ToArray();
            pending.Clear();
            foreach (var mb in list)
                if (!mb.destroyed && !mb.awoken && mb.gameObject.activeInHierarchy)
                    Wake(mb);
        }

        public static void Frame(float deltaTime = 1f / 60f)
        {
            Time.atEndOfFrame = false;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            fixedClock += deltaTime;
            // FixedUpdate runs before the Start pass, so a new behaviour can get FixedUpdate
            // before Start, which Unity never does; a long deltaTime also runs every fixed step it
            // covers, with no cap like Unity's Time.maximumDeltaTime.
            while (fixedClock >= Time.fixedDeltaTime - 1e-6f)
            {
                fixedClock -= Time.fixedDeltaTime;
                Each(mb => mb.Send("FixedUpdate"));
            }
            Each(mb =>
            {
                if (mb.started)
                    return;
                mb.started = true;
                mb.Send("Start");
            });
            Each(mb => mb.Send("Update"));
            Each(mb => mb.StepCoroutines(false));
            DG.Tweening.DOTween.Step(deltaTime);
            Time.atEndOfFrame = true;
            Each(mb => mb.StepCoroutines(true));
            Input.EndFrame();
        }

        /// <summary>Runs the given seconds of frames at 60 a second.</summary>
        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds * 60f); i < n; i++)
                Frame();
        }

        /// <summary>Destroys every object and forgets the resources, tweens, input and time.</summary>
        public static void UnloadAll()
        {
            // Objects are only marked destroyed: no OnDisable or OnDestroy reaches them, unlike a
            // Unity scene unload.
            foreach (var go in objects.ToArray())
                MarkDestroyed(go);
            behaviours.Clear();
            pending.Clear();
            Errors.Clear();
            Resources.table.Clear();
            DG.Tweening.DOTween.KillAll();
            Input.Clear();
            Time.time = 0;
            Time.frameCount = 0;
            fixedClock = 0;
            Application.isQuitRequested = false;
        }

        static void Each(Action<MonoBehaviour> call)
        {
            foreach (var mb in behaviours.ToArray())
                if (mb.IsLive)
                    call(mb);
            behaviours.RemoveAll(mb => mb.destroyed);
        }

        internal static void Register(GameObject root)
        {
            var list = new List<GameObject>();
            Walk(root, list);
            objects.AddRange(list);
            foreach (var go in list)
                foreach (var c in go.components.ToArray())
                    if (c is MonoBehaviour mb)
                        Added(mb);
        }

        static void Walk(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.children)
                Walk(child.gameObject, list);
        }

        internal static void Added(MonoBehaviour mb)
        {
            behaviours.Add(mb);
            if (IsLoading)
                pending.Add(mb);
            else if (mb.gameObject.activeInHierarchy)
                Wake(mb);
        }

        static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            mb.Send("Awake");
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy)
                mb.Send("OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (go.destroyed)
                return;
            foreach (var c in go.components.ToArray())
            {
                var mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed)
                    continue;
                if (active && !mb.awoken && !IsLoading)
                    Wake(mb);
                else if (active && mb.awoken && mb.enabled)
                    mb.Send("OnEnable");
                else if (!active)
                {
                    if (mb.awoken && mb.enabled)
                        mb.Send("OnDisable");
                    mb.StopAllCoroutines();
                }
            }
            foreach (var child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    ActiveChanged(child.gameObject, active);
        }

        internal static void DestroyObject(GameObject go)
        {
            if (go.activeInHierarchy)
                ActiveChanged(go, false);
            if (go.transform.parent != null)
                go.transform.parent.children.Remove(go.transform);
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (var c in go.components)
                c.destroyed = true;
            foreach (var child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }

        /// <summary>Takes a prefab's hierarchy out of the scene: it keeps its state but gets no messages.</summary>
        internal static void MakePrefab(GameObject go)
        {
            go.isPrefab = true;
            objects.Remove(go);
            foreach (var c in go.components)
                if (c is MonoBehaviour mb)
                {
                    behaviours.Remove(mb);
                    pending.Remove(mb);
                }
            foreach (var child in go.transform.children)
                MakePrefab(child.gameObject);
        }

        internal static void Log(Exception e)
        {
            if (e is TargetInvocationException && e.InnerException != null)
                e = e.InnerException;
            Errors.Add(e);
            Debug.LogError(e.ToString());
        }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        [NonSerialized]
        internal bool awoken, started;
        [NonSerialized]
        List<Coroutine> routines = new List<Coroutine>();

        internal bool IsLive
        {
            get { return !destroyed && awoken && enabled && gameObject.activeInHierarchy; }
        }

        /// <summary>Calls the message declared nearest to the object's own class, private ones too.</summary>
        internal void Send(string message)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out var method))
            {
                for (var t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[key] = method;
            }
            if (method == null)
                return;
            try
            {
                method.Invoke(this, null);
            }
            catch (Exception e)
            {
                Engine.Log(e);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // The routine runs at once even when the object is inactive; Unity does not start a
            // coroutine on an inactive object and logs an error.
            var c = new Coroutine(routine);
            routines.Add(c);
            Step(c);
            return c;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
                routines.Remove(routine);
        }

        public void StopAllCoroutines()
        {
            routines.Clear();
        }

        internal void StepCoroutines(bool endOfFrame)
        {
            foreach (var c in routines.ToArray())
                if (routines.Contains(c) && IsLive && c.IsReady(endOfFrame))
                    Step(c);
        }

        void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Engine.Log(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(c);
                return;
            }
            c.Yielded();
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator routine;
        object wait;
        int frame;
        bool atEnd;
        float resumeAt;

        internal Coroutine(IEnumerator routine)
        {
            this.routine = routine;
        }

        internal void Yielded()
        {
            wait = routine.Current;
            frame = Time.frameCount;
            atEnd = Time.atEndOfFrame;
            if (wait is WaitForSeconds w)
                resumeAt = Time.time + w.seconds;
        }

        internal bool IsReady(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame)
                return endOfFrame && !(atEnd && frame == Time.frameCount);
            if (endOfFrame || frame == Time.frameCount)
                return false;
            if (wait is WaitForSeconds)
                return Time.time >= resumeAt - 1e-5f;
            if (wait is WWW www)
                www.Wait();
            // A yielded Coroutine or IEnumerator resumes the next frame here, while Unity waits
            // for it to finish.
            return true;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public static class Time
    {
        /// <summary>Set while the frame's WaitForEndOfFrame coroutines run.</summary>
        internal static bool atEndOfFrame;
        public static float deltaTime { get; internal set; } = 1f / 60f;
        public static float fixedDeltaTime { get; set; } = 0.02f;
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode
    {
        None,
        Escape = 27
    }

    public struct Touch
    {
        /// <summary>
        /// Only a position; Unity's Touch also carries fingerId, phase, deltaPosition and more.
        /// </summary>
        public Vector2 position;
    }

    /// <summary>Holds the touches and released keys that the example sets for the frame.</summary>
    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> keysUp = new HashSet<KeyCode>();

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return keysUp.Contains(key);
        }

        /// <summary>Puts one finger at the screen point (a new touch, or the held one moved).</summary>
        public static void SetTouch(Vector2 position)
        {
            touchList.Clear();
            touchList.Add(new Touch { position = position });
        }

        /// <summary>Lifts every finger.</summary>
        public static void ClearTouches()
        {
            touchList.Clear();
        }

        /// <summary>A key released in the coming frame.</summary>
        public static void ReleaseKey(KeyCode key)
        {
            keysUp.Add(key);
        }

        internal static void EndFrame()
        {
            keysUp.Clear();
        }

        internal static void Clear()
        {
            touchList.Clear();
            keysUp.Clear();
        }
    }
}
