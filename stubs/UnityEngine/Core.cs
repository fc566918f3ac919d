// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform, RectTransform, inspector attributes). The engine is not rebuilt: this holds only the
// members that the game's scripts and the player call, with the lifetime rules that they rely on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspectorAttribute : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public Type type; public RequireComponent(Type type) { this.type = type; } }

    public class Object
    {
        public string name;
        [NonSerialized] internal bool destroyed;

        static bool Dead(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : !Dead(b) && ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>
        /// A component given here is left in place and keeps running in this stub, because only a
        /// GameObject is torn down when its time comes. Unity removes the component and sends it
        /// OnDestroy.
        /// </summary>
        public static void Destroy(Object obj, float t = 0) { if (!Dead(obj)) Engine.ScheduleDestroy(obj, t); }
        /// <summary>
        /// A component given here is ignored in this stub. Unity applies DontDestroyOnLoad to the
        /// component's GameObject.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject go) go.dontDestroy = true;
        }
        public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, position, rotation);
        public static T[] FindObjectsOfType<T>() where T : Object =>
            Engine.AllObjects().SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool dontDestroy, isAsset;
        internal bool activeSelfValue = true;
        public string tag = "Untagged";
        public Transform transform { get; internal set; }

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.gameObject = this;
            this.components.Add(transform);
            Engine.roots.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => activeSelfValue && !destroyed &&
            (transform.parent == null ? !isAsset : transform.parent.gameObject.activeInHierarchy);

        /// <summary>
        /// Neither this nor setting a script's enabled sends OnEnable or OnDisable in this stub.
        /// Unity sends them whenever a script becomes active and enabled or stops being so.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeSelfValue == value) return;
            bool was = activeInHierarchy;
            activeSelfValue = value;
            if (!Engine.loading) Engine.Log("SetActive " + name + " " + (value ? "true" : "false"));
            if (!was && activeInHierarchy) Engine.AwakeTree(this);
            if (was && !activeInHierarchy)
                foreach (var mb in GetComponentsInChildren<MonoBehaviour>(true)) mb.StopAllCoroutines();
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.type) == null) AddComponent(r.type);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Engine.loading) Engine.Awake(c);
            return c;
        }

        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Engine.Walk(this, g => list.AddRange(g.components.OfType<T>()), includeInactive);
            return list.ToArray();
        }

        public void SendMessage(string methodName, object value = null)
        {
            if (!Broadcast(methodName, value)) Engine.Log("SendMessage " + methodName + " has no receiver on " + name);
        }

        // Calls the method on every script of the object that has it; tells whether one had it.
        internal bool Broadcast(string methodName, object value = null)
        {
            bool found = false;
            foreach (var mb in components.OfType<MonoBehaviour>().ToArray())
                found |= Engine.Call(mb, methodName, value);
            return found;
        }

        /// <summary>
        /// Compares the whole name only, so a name holding '/' matches only an object literally
        /// named so. Unity's GameObject.Find reads '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Engine.AllObjects().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.AllObjects().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] public GameObject gameObject;
        [NonSerialized] internal bool awoken;
        public Transform transform => gameObject.transform;
        public new string name => gameObject.name;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
        public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal object waitFor;
        internal double resumeAt;
        internal bool done;
        internal int lastFrame;
    }

    public class YieldInstruction { }
    public class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
    public class WaitForFixedUpdate : YieldInstruction { }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);
        [NonSerialized] internal bool started;
        [NonSerialized] internal List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Engine.Log("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { routine = routine, owner = this };
            coroutines.Add(co);
            Engine.Resume(co);
            return co;
        }
        public void StopCoroutine(Coroutine co) { if (co != null) { co.done = true; coroutines.Remove(co); } }
        public void StopAllCoroutines() { foreach (var c in coroutines) c.done = true; coroutines.Clear(); }

        public void Invoke(string methodName, float time) => Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Time.timeAsDouble + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Invocation { target = this, method = methodName, at = Time.timeAsDouble + time, repeat = repeatRate });
        public void CancelInvoke() => Engine.invokes.RemoveAll(i => i.target == this);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentValue;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentValue; set => SetParent(value); }
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Looks only at direct children by exact name. Unity's Transform.Find also takes a
        /// '/'-separated path down through grandchildren.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.gameObject.name == name);

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.TransformPoint(localPosition);
            set => localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles => localRotation.eulerAngles;
        public Vector3 lossyScale => parentValue == null ? localScale : Vector3.Scale(parentValue.lossyScale, localScale);

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var s = lossyScale;
            var v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x == 0 ? 0 : v.x / s.x, s.y == 0 ? 0 : v.y / s.y, s.z == 0 ? 0 : v.z / s.z);
        }

        public void SetParent(Transform p, bool worldPositionStays = true)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            if (parentValue != null) parentValue.children.Remove(this); else Engine.roots.Remove(gameObject);
            parentValue = p;
            if (p != null) p.children.Add(this); else Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                rotation = rot;
                position = pos;
                var ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? 0 : scale.x / ps.x, ps.y == 0 ? 0 : scale.y / ps.y, ps.z == 0 ? 0 : scale.z / ps.z);
            }
        }

        public void Translate(float x, float y, float z) => position += rotation * new Vector3(x, y, z);
        public void Rotate(float x, float y, float z) => localRotation = localRotation * Quaternion.Euler(x, y, z);
        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        /// <summary>
        /// Equals localPosition's x and y in this stub. In Unity, anchoredPosition is measured from
        /// the anchors' reference point, so it matches localPosition only when the anchors sit at
        /// the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get => localPosition; set => localPosition = new Vector3(value.x, value.y, localPosition.z); }

        // The screen rectangle, for the pointer raycast (pivot at the centre).
        internal Rect ScreenRect()
        {
            var s = lossyScale;
            float w = Math.Abs(sizeDelta.x * s.x), h = Math.Abs(sizeDelta.y * s.y);
            return new Rect(position.x - w / 2, position.y - h / 2, w, h);
        }
    }
}
