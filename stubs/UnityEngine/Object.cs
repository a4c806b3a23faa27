// Stand-in for the game engine's scene objects: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static bool operator ==(Object a, Object b) => ReferenceEquals(Alive(a), Alive(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        static Object Alive(Object o) => o is null || o.destroyed ? null : o;
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        public static void Destroy(Object o) => Engine.Doomed.Add(o);
        public static void DontDestroyOnLoad(Object o) => Owner(o).kept = true;
        static GameObject Owner(Object o) => o as GameObject ?? ((Component)o).gameObject;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            bool building = Engine.Building;
            Engine.Building = true;
            GameObject copy = Copy(Owner(original), null, map);
            Engine.Building = building;
            foreach (var pair in map)
            {
                if (pair.Key is Transform || pair.Key is GameObject) continue;
                if (pair.Key is Behaviour on) ((Behaviour)pair.Value).on = on.on;
                foreach (Type type in Engine.Own(pair.Key.GetType()))
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        // Every instance field is copied, private ones included, whereas Unity
                        // copies only serialized fields; references into the copied tree go to the
                        // clones.
                        object value = field.GetValue(pair.Key);
                        field.SetValue(pair.Value, value is Object o && map.TryGetValue(o, out Object inside) ? inside : value);
                    }
            }
            copy.name += "(Clone)";
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            Engine.Activate(copy);
            return map[original];
        }

        static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name) { tag = source.tag, self = source.self };
            go.transform.parent = parent;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.rotation = source.transform.rotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components.Where(c => !(c is Transform)))
                map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (Transform child in source.transform) Copy(child.gameObject, go.transform, map);
            return go;
        }
    }

    public class GameObject : Object
    {
        internal bool self = true, kept;
        internal List<Component> components = new List<Component>();
        public Transform transform;
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = Attach(new Transform());
            Engine.Objects.Add(this);
        }

        public bool activeSelf => self;
        public bool activeInHierarchy => self && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            self = value;
            if (!was && activeInHierarchy) Engine.Activate(this);
            if (was && !activeInHierarchy) Engine.Deactivate(this);
        }

        internal T Attach<T>(T c) where T : Component
        {
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour mb) Engine.Wake(mb);
            return c;
        }

        public T AddComponent<T>() where T : Component, new() => Attach(new T());
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>() where T : class
        {
            // Inactive children are searched too; Unity skips them unless asked to include them.
            T found = GetComponent<T>();
            foreach (Transform child in transform) found = found ?? child.gameObject.GetComponentInChildren<T>();
            return found;
        }

        public bool CompareTag(string other) => tag == other;
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public bool CompareTag(string other) => gameObject.CompareTag(other);
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                on = value;
                if (this is MonoBehaviour mb)
                {
                    if (value) Engine.Wake(mb);
                    else Engine.Sleep(mb);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, live, started;
        /// <summary>
        /// Starts even on an inactive object and returns nothing, whereas Unity refuses an inactive
        /// object and returns a Coroutine.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public static void print(object message) => Console.WriteLine(message);
    }

    public class Transform : Component, IEnumerable
    {
        Transform up;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Only the parent's position is added; the parent's rotation and scale are ignored,
            // and rotation is kept per transform, unlike Unity's hierarchy.
            get => up is null ? localPosition : up.position + localPosition;
            set => localPosition = up is null ? value : value - up.position;
        }

        public Transform parent
        {
            get => up;
            set
            {
                Vector3 world = position;
                up?.children.Remove(this);
                up = value;
                up?.children.Add(this);
                position = world;
            }
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
        public Transform FindChild(string child) => children.FirstOrDefault(c => c.name == child);
        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
