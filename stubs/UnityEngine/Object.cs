// Stand-in for the Unity engine: one scene of GameObjects and their components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public string name { get; set; }

        /// <summary>
        /// Unity defers destruction to the end of the frame, but here the object, its children and
        /// its components are removed at once, and OnDestroy runs inside this call.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj != null) obj.Remove();
        }

        // No scene is ever loaded here, so there is nothing to keep an object across.
        public static void DontDestroyOnLoad(Object target) { }

        public static Object FindObjectOfType(Type type)
        {
            return GameObject.sceneComponents.FirstOrDefault(type.IsInstanceOfType);
        }

        internal virtual void Remove()
        {
            destroyed = true;
        }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) => ReferenceEquals(Live(a), Live(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        private static Object Live(Object obj) => obj is null || obj.destroyed ? null : obj;
    }

    public class GameObject : Object
    {
        // The live GameObjects, oldest first.
        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal static IEnumerable<Component> sceneComponents => scene.SelectMany(g => g.components);

        public string tag = "Untagged";
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            scene.Add(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>
        /// Unity runs Awake on a new behaviour at once, but this stub only attaches it, so a script
        /// first hears from the engine at Start in the next Frame.
        /// </summary>
        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => scene.Find(g => g.name == name);

        public static GameObject FindWithTag(string tag) => scene.Find(g => g.tag == tag);

        internal override void Remove()
        {
            foreach (var child in transform.Cast<Transform>().ToList()) child.gameObject.Remove();
            foreach (var component in components.ToList()) component.Remove();
            scene.Remove(this);
            base.Remove();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal override void Remove()
        {
            gameObject.components.Remove(this);
            base.Remove();
        }
    }

    // No rotation, and a parent's scale does not reach its children.
    public class Transform : Component, IEnumerable
    {
        internal Transform parent;

        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        /// <summary>
        /// Unity makes a re-parented child its last sibling, but here children enumerate in the
        /// order their GameObjects were created.
        /// </summary>
        public void SetParent(Transform parent)
        {
            var world = position;
            this.parent = parent;
            position = world;
        }

        // The children, as Unity's foreach over a Transform gives them.
        public IEnumerator GetEnumerator() => GameObject.scene.Select(g => g.transform).Where(t => t.parent == this).GetEnumerator();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        internal override void Remove()
        {
            Engine.Send(this, "OnDestroy");
            base.Remove();
        }
    }
}
