// Stand-in of the Unity engine for this build (not Unity): Object, GameObject, Component, Transform.
// Only the members the game's scripts and the host call; written from those callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string mName = "";
        internal bool mDestroyed;

        public virtual string name { get { return mName; } set { mName = value; } }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.mDestroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.mDestroyed;
            bool bNull = ReferenceEquals(b, null) || b.mDestroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Gives only the name, whereas Unity's Object.ToString adds the type in parentheses after
        /// it.
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone.Make(original, null, null);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone.Make(original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone.Make(original, position, rotation);
        }

        public static void Destroy(Object obj, float t = 0.0f)
        {
            if (obj) Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of any object it is given, while Unity applies DontDestroyOnLoad only
            // to root objects and their components and warns for others.
            if (go != null) go.transform.root.gameObject.mKeepOnLoad = true;
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mKeepOnLoad;
        internal bool mPrefab;
        private Transform mTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            mTransform = new Transform();
            mTransform.Attach(this);
            mComponents.Add(mTransform);
            Engine.sRoots.Add(mTransform);
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.parent)
                    if (!t.gameObject.mActiveSelf) return false;
                return !mDestroyed;
            }
        }

        /// <summary>True while the object belongs to the running scene (not a prefab template).</summary>
        internal bool InScene { get { return !mTransform.root.gameObject.mPrefab && !mDestroyed; } }

        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            mActiveSelf = value;
            if (value) Engine.WakeHierarchy(this);
        }

        public bool CompareTag(string t) { return tag == t; }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
                if (type.IsInstanceOfType(c) && !c.mDestroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in mComponents)
                if (c is T t && !c.mDestroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>This object and its descendants in hierarchy order; inactive ones only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            if (includeInactive || activeInHierarchy) Collect(mTransform, includeInactive, list);
            return list.ToArray();
        }

        private static void Collect<T>(Transform t, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !t.gameObject.mActiveSelf) return;
            foreach (Component c in t.gameObject.mComponents)
                if (c is T x && !c.mDestroyed) list.Add(x);
            foreach (Transform child in t.mChildren.ToArray())
                Collect(child, includeInactive, list);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.Attach(this);
            mComponents.Add(c);
            Engine.Register(c);
            return c;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            foreach (Component c in mComponents.ToArray())
            {
                MethodInfo m = Engine.FindMethod(c.GetType(), methodName);
                if (m == null) continue;
                // The options argument is ignored: with RequireReceiver and no matching method
                // Unity logs an error, while this stub goes on silently.
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new object[] { value });
            }
        }

        /// <summary>"/A/B" from the scene's roots, "A/B" or "B" anywhere; active objects only.</summary>
        public static GameObject Find(string name)
        {
            bool absolute = name.StartsWith("/");
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Engine.SceneObjects(false))
            {
                if (go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool match = true;
                for (int i = parts.Length - 2; i >= 0 && match; i--)
                {
                    t = t.parent;
                    match = t != null && t.name == parts[i];
                }
                if (match && (!absolute || t.parent == null)) return go;
            }
            return null;
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects(false))
                if (go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        private GameObject mGameObject;

        internal void Attach(GameObject go) { mGameObject = go; }

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        public bool CompareTag(string t) { return mGameObject.tag == t; }
        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type type) { return mGameObject.GetComponent(type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value = null) { mGameObject.SendMessage(methodName, value); }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition = Vector3.zero;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        /// <summary>World position: the parent's world position plus the local one (no parent scale or rotation).</summary>
        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + localPosition; }
            set { localPosition = mParent == null ? value : value - mParent.position; }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>Assigning keeps the world position, as in Unity.</summary>
        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 world = position;
            Quaternion worldRot = rotation;
            if (mParent != null) mParent.mChildren.Remove(this);
            else Engine.sRoots.Remove(this);
            mParent = p;
            if (p != null) p.mChildren.Add(this);
            else Engine.sRoots.Add(this);
            if (worldPositionStays)
            {
                position = world;
                rotation = worldRot;
            }
            if (gameObject.activeInHierarchy) Engine.WakeHierarchy(gameObject);
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.mParent != null) t = t.mParent;
                return t;
            }
        }

        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.mChildren.Find(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public void Translate(Vector3 v) { position += v; }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 dir = worldPosition - position;
            if (dir.sqrMagnitude > 0) rotation = Quaternion.LookRotation(dir);
        }

        public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }
    }

    /// <summary>Copies an object with its children and its components' fields (references inside the copy are remapped).</summary>
    internal static class Clone
    {
        public static Object Make(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(src, null, map);
            copy.name = src.name + "(Clone)";
            if (position.HasValue) copy.transform.position = position.Value;
            if (rotation.HasValue) copy.transform.rotation = rotation.Value;
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component && !(pair.Key is Transform)) CopyFields(pair.Key, pair.Value, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Value is Component c && !(c is Transform)) Engine.Register(c);
            return original is GameObject ? copy : map[original];
        }

        private static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name);
            go.tag = src.tag;
            go.layer = src.layer;
            go.mActiveSelf = src.mActiveSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localRotation = src.transform.localRotation;
            go.transform.localScale = src.transform.localScale;
            foreach (Component c in src.mComponents)
            {
                if (c is Transform || c.mDestroyed) continue;
                Component nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.Attach(go);
                go.mComponents.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in src.transform.mChildren)
                CopyTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            // Copies every instance field declared below Component, Behaviour and MonoBehaviour,
            // private and non-serialized ones included, while Unity's Instantiate copies only
            // serialized fields.
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out Object n) ? n : o;
            // Only generic lists get a new list; arrays and other class instances are returned as
            // they are, so the copy shares them with the original, whereas Unity copies serialized
            // arrays and serializable classes.
            if (value is IList list && value.GetType().IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list) copy.Add(Remap(item, map));
                return copy;
            }
            return value;
        }
    }
}
