// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// MonoBehaviour, Transform): a plain hierarchy that runs the game's scripts outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideAndDontSave = 61 }

    public class Object
    {
        static int sNextId = 1;
        readonly int mId = sNextId++;
        internal bool mDestroyed;
        public string name { get; set; } = "";
        public HideFlags hideFlags { get; set; }

        public int GetInstanceID() => mId;
        public override string ToString() => name;

        public static bool operator ==(Object a, Object b)
        {
            bool an = a is null || a.mDestroyed, bn = b is null || b.mDestroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o != null;
        public override bool Equals(object o) => o is Object u ? this == u : (o == null && this == null);
        public override int GetHashCode() => mId;

        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent);
        /// <summary>
        /// worldPositionStays is ignored here, so this behaves like the two-argument overload. In
        /// Unity, false keeps the original's local pose under the new parent.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent);
        /// <summary>
        /// In this overload and the next, the rotation argument is ignored and only the copy's
        /// position is set, whereas Unity also applies the given rotation.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = (T)Engine.Clone(original, null);
            Engine.TransformOf(copy).position = position;
            return copy;
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Engine.Clone(original, parent);
            Engine.TransformOf(copy).position = position;
            return copy;
        }
        public static Object Instantiate(Object original) => Engine.Clone(original, null);
        public static void Destroy(Object o) => Engine.Destroy(o, 0f);
        public static void Destroy(Object o, float t) => Engine.Destroy(o, t);
        /// <summary>
        /// Takes the same route as Destroy(o) here, whereas Unity destroys the object at once
        /// rather than at the end of the frame.
        /// </summary>
        public static void DestroyImmediate(Object o) => Engine.Destroy(o, 0f);
        public static void DontDestroyOnLoad(Object o) => Engine.DontDestroyOnLoad(o);
        public static Object FindObjectOfType(Type t) => Engine.FindObjectsOfType(t).FirstOrDefault();
        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object[] FindObjectsOfType(Type t) => Engine.FindObjectsOfType(t).ToArray();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        internal bool mDontDestroy;
        public Transform transform { get; private set; }
        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public GameObject gameObject => this;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false) { }
        internal GameObject(string name, bool rect)
        {
            this.name = name;
            transform = rect ? new RectTransform() : new Transform();
            transform.Attach(this);
            mComponents.Add(transform);
            Engine.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (Type t in components) AddComponent(t);
        }

        public bool activeSelf => mActiveSelf;
        public bool activeInHierarchy => mActiveSelf && !mDestroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (mActiveSelf == value) return;
            bool was = activeInHierarchy;
            mActiveSelf = value;
            if (was != activeInHierarchy) Engine.ActiveChanged(this, !was);
        }
        public bool CompareTag(string t) => tag == t;

        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform) && !(transform is RectTransform))
            {
                // As in Unity, a RectTransform takes the place of the plain Transform, keeping its
                // local pose, its place among its siblings and its children.
                Transform old = transform, parent = old.parent;
                int sibling = old.GetSiblingIndex();
                transform = new RectTransform { localPosition = old.localPosition, localRotation = old.localRotation, localScale = old.localScale };
                transform.Attach(this);
                mComponents[mComponents.IndexOf(old)] = transform;
                old.SetParent(null, false);
                transform.SetParent(parent, false);
                transform.SetSiblingIndex(sibling);
                foreach (Transform child in old.children.ToList()) child.SetParent(transform, false);
                return transform;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            c.Attach(this);
            mComponents.Add(c);
            Engine.ComponentAdded(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type t) => mComponents.FirstOrDefault(c => !c.mDestroyed && t.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => mComponents.Where(c => !c.mDestroyed && c is T).Cast<T>().ToArray();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }
        static void Collect<T>(GameObject go, bool inactive, List<T> list)
        {
            if (!inactive && !go.activeInHierarchy) return;
            list.AddRange(go.GetComponents<T>());
            foreach (Transform c in go.transform.children.ToArray()) Collect(c.gameObject, inactive, list);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
        public void SendMessage(string method, object value = null) => Engine.SendMessage(this, method, value);

        public static GameObject Find(string path) => Engine.Find(path);
        /// <summary>
        /// A tag that is not defined just matches nothing here and gives null, unlike Unity, which
        /// throws a UnityException.
        /// </summary>
        public static GameObject FindWithTag(string t) => Engine.Objects.FirstOrDefault(g => g.tag == t && g.activeInHierarchy);
        public static GameObject FindGameObjectWithTag(string t) => FindWithTag(t);
        /// <summary>
        /// A tag that is not defined gives an empty array here, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string t) => Engine.Objects.Where(g => g.tag == t && g.activeInHierarchy).ToArray();
    }

    public class Component : Object
    {
        GameObject mGameObject;
        internal void Attach(GameObject go) { mGameObject = go; name = go.name; }
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.transform;
        public string tag { get => mGameObject.tag; set => mGameObject.tag = value; }
        public bool CompareTag(string t) => mGameObject.tag == t;
        public Component GetComponent(Type t) => mGameObject.GetComponent(t);
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T[] GetComponents<T>() => mGameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => mGameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => mGameObject.GetComponentInParent<T>();
        public void SendMessage(string method, object value = null) => mGameObject.SendMessage(method, value);
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set { if (mEnabled != value) { mEnabled = value; Engine.EnabledChanged(this); } }
        }
        public bool isActiveAndEnabled => mEnabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public Coroutine StartCoroutine(string method) => StartCoroutine((IEnumerator)Engine.Call(this, method, null));
        public void StopCoroutine(Coroutine c) => Engine.StopCoroutine(c);
        public void StopCoroutine(IEnumerator e) => Engine.StopCoroutine(e);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
        public void Invoke(string method, float time) => Engine.Invoke(this, method, time, -1f);
        public void InvokeRepeating(string method, float time, float rate) => Engine.Invoke(this, method, time, rate);
        public void CancelInvoke() => Engine.CancelInvoke(this, null);
        public void CancelInvoke(string method) => Engine.CancelInvoke(this, method);
        public bool IsInvoking(string method) => Engine.IsInvoking(this, method);
        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        Transform mParent;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 mLocalPosition;
        Quaternion mLocalRotation = Quaternion.identity;
        Vector3 mLocalScale = Vector3.one;
        public Vector3 localPosition { get => mLocalPosition; set { mLocalPosition = value; hasChanged = true; } }
        public Quaternion localRotation { get => mLocalRotation; set { mLocalRotation = value; hasChanged = true; } }
        public Vector3 localScale { get => mLocalScale; set { mLocalScale = value; hasChanged = true; } }
        /// <summary>Set whenever this transform's local position, rotation or scale is set; cleared only by the scripts.</summary>
        public bool hasChanged { get; set; } = true;

        public Transform parent { get => mParent; set => SetParent(value, true); }
        public Transform root => mParent == null ? this : mParent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
        /// <summary>
        /// An object with no parent reports 0 here, whereas Unity returns its index among the
        /// scene's root objects.
        /// </summary>
        public int GetSiblingIndex() => mParent == null ? 0 : mParent.children.IndexOf(this);
        /// <summary>
        /// With no parent this does nothing, whereas Unity reorders the object among the scene's
        /// root objects.
        /// </summary>
        public void SetSiblingIndex(int i) { if (mParent == null) return; mParent.children.Remove(this); mParent.children.Insert(Math.Min(i, mParent.children.Count), this); }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 world = position;
            mParent?.children.Remove(this);
            mParent = p;
            p?.children.Add(this);
            if (p != null && Engine.Assets.Contains(p.root.gameObject))
                foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true)) Engine.Objects.Remove(t.gameObject);
            // Only the world position is restored, whereas Unity's worldPositionStays also keeps
            // the world rotation and scale.
            if (worldPositionStays) position = world;
        }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null) return null;
            }
            return t;
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.mParent) if (t == p) return true; return false; }

        public Vector3 lossyScale => mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale);
        public Quaternion rotation
        {
            get => mParent == null ? localRotation : mParent.rotation * localRotation;
            set => localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value;
        }
        public Vector3 position
        {
            get => mParent == null ? localPosition : mParent.TransformPoint(localPosition);
            set => localPosition = mParent == null ? value : mParent.InverseTransformPoint(value);
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, d = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : d.x / s.x, s.y == 0 ? 0 : d.y / s.y, s.z == 0 ? 0 : d.z / s.z);
        }
        public void Translate(Vector3 d) => Translate(d, Space.Self);
        public void Translate(Vector3 d, Space space) => position += space == Space.World ? d : rotation * d;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
        /// <summary>
        /// The body is empty, so the transform is left unchanged, whereas Unity turns it so that
        /// forward points at the target.
        /// </summary>
        public void LookAt(Vector3 p) { }
    }

    public enum Space { World, Self }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }
        public Vector3 anchoredPosition3D { get => localPosition; set => localPosition = value; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        /// <summary>
        /// anchorMin and anchorMax default to zero here, whereas a new RectTransform in Unity is
        /// anchored at (0.5, 0.5).
        /// </summary>
        public Vector2 anchorMin { get; set; }
        public Vector2 anchorMax { get; set; }
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
        /// <summary>
        /// Built from sizeDelta and pivot alone. Unity also adds the span between anchorMin and
        /// anchorMax across the parent's rect, so the two agree only when the anchors coincide.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }
}
