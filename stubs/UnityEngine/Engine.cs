// Stand-in of the Unity engine for this build (not Unity): the player loop that the host drives.
// Frame order: Start of new behaviours, FixedUpdate, trigger contacts, WaitForFixedUpdate, Update,
// coroutines, invokes, LateUpdate, WaitForEndOfFrame, pending destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<Transform> sRoots = new List<Transform>();
        private static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
        private static readonly List<MonoBehaviour> sToStart = new List<MonoBehaviour>();
        private static readonly List<Collider> sColliders = new List<Collider>();
        private static readonly List<KeyValuePair<Object, float>> sToDestroy = new List<KeyValuePair<Object, float>>();
        private static readonly HashSet<(Collider, Collider)> sContacts = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<string, Action> sScenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();
        private static readonly Queue<Action> sMessages = new Queue<Action>();
        private static string sPendingScene;
        private static AsyncOperation sPendingOp;
        private static AsyncOperation sLoadedOp;

        /// <summary>Seconds of game time per frame.</summary>
        public static float FixedStep = 0.02f;
        public static bool QuitRequested { get; internal set; }

        public static void RegisterScene(string sceneName, Action build) { sScenes[sceneName] = build; }

        /// <summary>Builds a scene at once (the first scene, as the player opens it).</summary>
        public static void LoadScene(string sceneName) { sScenes[sceneName](); }

        /// <summary>A template object outside the scene: it gets no messages until instantiated.</summary>
        public static GameObject CreatePrefab(string prefabName)
        {
            GameObject go = new GameObject(prefabName);
            go.mPrefab = true;
            return go;
        }

        /// <summary>Every object of the scene in hierarchy order (active ones only unless asked).</summary>
        public static IEnumerable<GameObject> SceneObjects(bool includeInactive)
        {
            foreach (Transform root in sRoots.ToArray())
            {
                if (root.gameObject.mPrefab) continue;
                foreach (Transform t in root.gameObject.GetComponentsInChildren<Transform>(includeInactive))
                    yield return t.gameObject;
            }
        }

        /// <summary>A pointer click, delivered as Unity's event system does: to the first object up the
        /// hierarchy that has a click handler.</summary>
        public static bool Click(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                EventSystems.IPointerClickHandler[] handlers = t.gameObject.GetComponents<EventSystems.IPointerClickHandler>();
                if (handlers.Length == 0) continue;
                EventSystems.PointerEventData data = new EventSystems.PointerEventData(null) { pointerPress = t.gameObject };
                foreach (EventSystems.IPointerClickHandler h in handlers)
                    if (!(h is Behaviour b) || b.isActiveAndEnabled) h.OnPointerClick(data);
                return true;
            }
            return false;
        }

        /// <summary>Runs frames for that much game time.</summary>
        public static void Run(float seconds)
        {
            int frames = (int)Math.Round(seconds / FixedStep);
            for (int i = 0; i < frames && !QuitRequested; i++) Step();
        }

        public static void Step()
        {
            Time.Advance(FixedStep);
            while (sMessages.Count > 0) sMessages.Dequeue()();

            foreach (MonoBehaviour b in sToStart.ToArray())
            {
                if (b.mDestroyed || !b.mAwoken || !b.isActiveAndEnabled) continue;
                sToStart.Remove(b);
                b.mStarted = true;
                object ret = Call(b, "Start");
                if (ret is IEnumerator e) StartRoutine(b, e, "Start");
            }
            if (sLoadedOp != null)
            {
                sLoadedOp.isDone = true;
                sLoadedOp = null;
            }

            // FixedUpdate runs exactly once per frame here, because the fixed step and the frame
            // time are both FixedStep, whereas Unity can run it zero or several times in one
            // frame.
            Broadcast("FixedUpdate");
            Triggers();
            Resume(w => w is WaitForFixedUpdate);
            Broadcast("Update");
            Resume(w => !(w is WaitForFixedUpdate) && !(w is WaitForEndOfFrame));
            RunInvokes();
            Broadcast("LateUpdate");
            Resume(w => w is WaitForEndOfFrame);
            Input.EndFrame();
            EndFrame();
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            QuitRequested = true;
        }

        // ---- messages from outside the main thread (the phone SDK's answers) ----

        public static void Post(Action action) { lock (sMessages) sMessages.Enqueue(action); }

        /// <summary>As the Android player's UnitySendMessage: a method by name on the object of that name, next frame.</summary>
        public static void SendMessage(string objectName, string methodName, string message)
        {
            Post(() =>
            {
                GameObject go = GameObject.Find(objectName);
                if (go != null) go.SendMessage(methodName, message);
            });
        }

        // ---- registry ----

        internal static void Register(Component c)
        {
            if (c is Collider col) sColliders.Add(col);
            if (c is MonoBehaviour b)
            {
                sBehaviours.Add(b);
                if (b.gameObject.InScene && b.gameObject.activeInHierarchy) Awake(b);
            }
        }

        private static void Awake(MonoBehaviour b)
        {
            if (b.mAwoken) return;
            b.mAwoken = true;
            // Only Awake is called here, whereas Unity calls OnEnable right after Awake; nothing
            // in this loop ever calls OnEnable or OnDisable.
            Call(b, "Awake");
            sToStart.Add(b);
        }

        internal static void WakeHierarchy(GameObject go)
        {
            if (!go.InScene) return;
            foreach (MonoBehaviour b in go.GetComponentsInChildren<MonoBehaviour>())
                Awake(b);
        }

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            if (sMethods.TryGetValue((type, methodName), out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .FirstOrDefault(x => x.Name == methodName);
            sMethods[(type, methodName)] = m;
            return m;
        }

        private static object Call(MonoBehaviour b, string methodName, object arg = null)
        {
            MethodInfo m = FindMethod(b.GetType(), methodName);
            if (m == null) return null;
            try
            {
                return m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.ToString());
                return null;
            }
        }

        private static void Broadcast(string methodName)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
                if (!b.mDestroyed && b.mStarted && Has(b, methodName) && b.isActiveAndEnabled)
                    Call(b, methodName);
        }

        private static readonly Dictionary<Type, HashSet<string>> sMessageNames = new Dictionary<Type, HashSet<string>>();

        private static bool Has(MonoBehaviour b, string methodName)
        {
            if (!sMessageNames.TryGetValue(b.GetType(), out HashSet<string> names))
            {
                names = new HashSet<string>();
                foreach (string n in new[] { "FixedUpdate", "Update", "LateUpdate", "OnApplicationQuit" })
                    if (FindMethod(b.GetType(), n) != null) names.Add(n);
                sMessageNames[b.GetType()] = names;
            }
            return names.Contains(methodName);
        }

        // ---- coroutines and invokes ----

        internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine, string routineName)
        {
            Coroutine co = new Coroutine { mOwner = owner, mRoutine = routine, mName = routineName };
            owner.mCoroutines.Add(co);
            Advance(co);
            return co;
        }

        /// <summary>Runs the routine to its next yield and records what it waits for.</summary>
        private static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.mRoutine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
                more = false;
            }
            if (!more || co.mDone)
            {
                co.mDone = true;
                co.mOwner.mCoroutines.Remove(co);
                return;
            }
            object w = co.mRoutine.Current;
            co.mAfterFrame = Time.frameCount;
            if (w is WaitForSeconds s) co.mUntil = Time.time + s.mSeconds;
            if (w is IEnumerator nested && !(w is CustomYieldInstruction)) w = StartRoutine(co.mOwner, nested, null);
            co.mWait = w;
        }

        private static bool Ready(Coroutine co)
        {
            switch (co.mWait)
            {
                case WaitForSeconds _: return Time.time >= co.mUntil - 1e-4f;
                case Coroutine other: return other.mDone;
                case AsyncOperation op: return op.isDone;
                case CustomYieldInstruction custom: return !custom.keepWaiting;
                case WaitForEndOfFrame _: return true;
                case WaitForFixedUpdate _: return true;
                default: return Time.frameCount > co.mAfterFrame;
            }
        }

        private static void Resume(Func<object, bool> kind)
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mCoroutines.Count == 0) continue;
                foreach (Coroutine co in b.mCoroutines.ToArray())
                {
                    if (co.mDone || b.mDestroyed || !b.gameObject.activeInHierarchy)
                    {
                        co.mDone = true;
                        b.mCoroutines.Remove(co);
                        continue;
                    }
                    if (kind(co.mWait) && Ready(co)) Advance(co);
                }
            }
        }

        private static void RunInvokes()
        {
            foreach (MonoBehaviour b in sBehaviours.ToArray())
            {
                if (b.mInvokes.Count == 0 || b.mDestroyed || !b.isActiveAndEnabled) continue;
                foreach (MonoBehaviour.InvokeEntry inv in b.mInvokes.ToArray())
                {
                    if (Time.time + 1e-4f < inv.next) continue;
                    if (inv.rate < 0) b.mInvokes.Remove(inv);
                    else inv.next = Math.Max(inv.next + inv.rate, Time.time);
                    Call(b, inv.method);
                }
            }
        }

        // ---- trigger contacts between box colliders, one side with a Rigidbody ----

        private static void Triggers()
        {
            sColliders.RemoveAll(c => c.mDestroyed);
            List<Collider> live = sColliders.Where(c => c.enabled && c.gameObject.InScene && c.gameObject.activeInHierarchy).ToList();
            List<Collider> moving = live.Where(c => c.attachedRigidbody != null).ToList();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            // Each collider is tested only by its axis-aligned bounds box, so shapes overlap
            // whenever their boxes do, unlike Unity's tests against the real collider shapes.
            Bounds[] bounds = live.Select(c => c.bounds).ToArray();
            Dictionary<Collider, int> index = new Dictionary<Collider, int>();
            for (int i = 0; i < live.Count; i++) index[live[i]] = i;
            foreach (Collider a in moving)
            {
                Bounds ba = bounds[index[a]];
                for (int i = 0; i < live.Count; i++)
                {
                    Collider b = live[i];
                    if (b == a || b.attachedRigidbody == a.attachedRigidbody) continue;
                    if (b.attachedRigidbody != null && index[b] < index[a]) continue;
                    if (ba.Intersects(bounds[i])) now.Add((a, b));
                }
            }
            foreach ((Collider a, Collider b) in now)
            {
                if (sContacts.Contains((a, b)) || sContacts.Contains((b, a))) continue;
                // Only OnTriggerEnter is sent, and isTrigger is never checked, whereas Unity needs
                // a trigger collider on one side and also sends OnTriggerStay and OnTriggerExit.
                SendTrigger(a, b);
                SendTrigger(b, a);
            }
            sContacts.Clear();
            sContacts.UnionWith(now);
        }

        private static void SendTrigger(Collider self, Collider other)
        {
            if (!self || !other) return;
            // Only behaviours on the collider's own object get the message, whereas Unity also
            // sends it to the object that holds the attached Rigidbody.
            foreach (MonoBehaviour b in self.gameObject.GetComponents<MonoBehaviour>())
                if (b.isActiveAndEnabled && b.mAwoken) Call(b, "OnTriggerEnter", other);
        }

        // ---- destroy and scene loading ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            sToDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
        }

        internal static void LoadSceneAsync(string sceneName, AsyncOperation op)
        {
            sPendingScene = sceneName;
            sPendingOp = op;
        }

        private static void EndFrame()
        {
            foreach (KeyValuePair<Object, float> pair in sToDestroy.ToArray())
            {
                if (pair.Value > Time.time + 1e-4f) continue;
                sToDestroy.Remove(pair);
                DestroyNow(pair.Key);
            }
            if (sPendingScene != null)
            {
                string sceneName = sPendingScene;
                sPendingScene = null;
                foreach (Transform root in sRoots.ToArray())
                    if (!root.gameObject.mKeepOnLoad && !root.gameObject.mPrefab) DestroyNow(root.gameObject);
                sScenes[sceneName]();
                sLoadedOp = sPendingOp;
            }
        }

        private static void DestroyNow(Object obj)
        {
            // Destroyed behaviours get no OnDisable or OnDestroy call here, unlike in Unity.
            if (obj.mDestroyed) return;
            if (obj is Component c && !(c is Transform))
            {
                c.mDestroyed = true;
                c.gameObject.mComponents.Remove(c);
                if (c is MonoBehaviour mb) sBehaviours.Remove(mb);
                return;
            }
            GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
            foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
            Transform parent = go.transform.parent;
            if (parent != null) parent.mChildren.Remove(go.transform);
            else sRoots.Remove(go.transform);
            foreach (Component comp in go.mComponents)
            {
                comp.mDestroyed = true;
                if (comp is MonoBehaviour mb) sBehaviours.Remove(mb);
            }
            go.mDestroyed = true;
        }
    }
}
