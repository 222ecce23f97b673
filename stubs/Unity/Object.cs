// Stand-in for the Unity engine (a host these machines lack): Object, Component, Behaviour, MonoBehaviour, GameObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        string mName = "";
        internal bool destroyed;
        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => mName;
        internal virtual void SetName(string v) => mName = v;

        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        internal Object Copy() => (Object)MemberwiseClone();

        public static Object Instantiate(Object original) => Cloner.Clone(original, null);
        public static Object Instantiate(Object original, Transform parent) => Cloner.Clone(original, parent);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null);
        /// <summary>Takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj) => Engine.QueueDestroy(obj);

        // Unity's "fake null": a destroyed object equals null.
        public static implicit operator bool(Object exists) => Alive(exists);
        public static bool operator ==(Object x, Object y) => x is null ? !Alive(y) : y is null ? !Alive(x) : ReferenceEquals(x, y);
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is null ? !Alive(this) : ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => Alive(this) ? $"{name} ({GetType().FullName})" : "null";
    }

    public class Component : Object
    {
        internal GameObject go;
        public Transform transform => go?.transform;
        public GameObject gameObject => go;
        internal override string GetName() => go?.name;
        internal override void SetName(string v) => go.name = v;
        public T GetComponent<T>() => go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T GetComponentInParent<T>()
        {
            for (var t = go.transform; t is not null; t = t.parentT)
                if (t.go.ActiveChain && t.go.GetComponent<T>() is T c) return c;
            return default;
        }
    }

    public class Behaviour : Component
    {
        bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour b && b.awoken && go.activeInHierarchy) Engine.Send(b, value ? "OnEnable" : "OnDisable");
            }
        }
        /// <summary>Enabled and on an object active in the scene (a Graphic is visible, a Button reacts).</summary>
        public bool isActiveAndEnabled => mEnabled && Alive(go) && go.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, null);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.InvokeRepeating(this, methodName, time, repeatRate);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> comps = new();
        internal bool selfActive = true, asset;

        public GameObject(string name) : this(name, false, false) { }
        /// <summary>asset: a prefab template (or a clone being built): not in the scene, no messages.</summary>
        internal GameObject(string name, bool rect, bool asset)
        {
            this.name = name;
            this.asset = asset;
            comps.Add(rect ? new RectTransform { go = this } : new Transform { go = this });
            if (!asset) Engine.objects.Add(this);
        }

        public Transform transform => (Transform)comps[0];
        public GameObject gameObject => this;
        public bool activeSelf => selfActive;
        public bool activeInHierarchy => !asset && !destroyed && ActiveChain;
        /// <summary>Active along the parent chain (ignores the asset flag).</summary>
        internal bool ActiveChain => selfActive && (transform.parentT is null || transform.parentT.go.ActiveChain);

        public void SetActive(bool value)
        {
            if (selfActive == value) return;
            bool was = activeInHierarchy;
            selfActive = value;
            Engine.ActiveChanged(this, was);
        }

        internal Component Comp(Type t) => comps.FirstOrDefault(t.IsInstanceOfType);
        public Component GetComponent(Type t) => Comp(t);
        public T GetComponent<T>() { foreach (var c in comps) if (c is T t) return t; return default; }
        public T GetComponentInChildren<T>(bool includeInactive = false) => InChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => InChildren<T>().ToArray();
        // Self first, then depth-first in sibling order, skipping inactive objects unless asked for them.
        internal IEnumerable<T> InChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !ActiveChain) yield break;
            var stack = new Stack<GameObject>();
            stack.Push(this);
            while (stack.Count > 0)
            {
                var g = stack.Pop();
                foreach (var c in g.comps.ToArray()) if (c is T t) yield return t;
                var kids = g.transform.kids;
                for (int i = kids.Count - 1; i >= 0; i--) if (includeInactive || kids[i].go.selfActive) stack.Push(kids[i].go);
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type t)
        {
            if (t == typeof(RectTransform)) return transform as RectTransform ?? ReplaceTransform();
            if (t == typeof(Transform)) return transform;
            foreach (RequireComponent rc in t.GetCustomAttributes(typeof(RequireComponent), true))
                if (Comp(rc.type) is null) AddComponent(rc.type);
            if (t.IsDefined(typeof(DisallowMultipleComponent), true) && Comp(t) is not null)
            {
                Debug.LogError($"Can't add component '{t.Name}' to {name}: it already has one");
                return null;
            }
            var c = (Component)Activator.CreateInstance(t, true);
            c.go = this;
            comps.Add(c);
            if (c is MonoBehaviour b && activeInHierarchy) Engine.Wake(b);
            return c;
        }

        // AddComponent<RectTransform>() replaces the plain Transform, keeping parent, children and sibling place.
        RectTransform ReplaceTransform()
        {
            var old = transform;
            var r = new RectTransform { go = this, parentT = old.parentT, lrot = old.lrot, lscale = old.lscale };
            r.kids.AddRange(old.kids);
            foreach (var k in r.kids) k.parentT = r;
            if (old.parentT is not null) old.parentT.kids[old.parentT.kids.IndexOf(old)] = r;
            comps[0] = r;
            old.destroyed = true;
            return r;
        }

        /// <summary>Global search by name among active objects.</summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        /// <summary>
        /// This gives a bare object named after the enum member with only a Transform; Unity's
        /// CreatePrimitive also adds a mesh filter, a mesh renderer and a collider for the shape.
        /// </summary>
        public static GameObject CreatePrimitive(PrimitiveType type) => new GameObject(type.ToString());
    }

    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type type;
        public RequireComponent(Type requiredComponent) { type = requiredComponent; }
    }
    /// <summary>AddComponent of a second component of this type (or a subtype) fails and returns null.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class DisallowMultipleComponent : Attribute { }
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }
    /// <summary>A non-public field that Instantiate copies.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }
}
