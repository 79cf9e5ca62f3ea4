// Stand-in for the Unity engine: objects, components and their life cycle, with only the members
// that the game's scripts call. It runs scripts; it renders nothing and simulates no physics.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private string objectName;
        internal bool destroyed;

        public virtual string name { get => objectName; set => objectName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b) =>
            a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b);

        public static bool operator !=(Object a, Object b) => !(a == b);

        internal Object Clone() => (Object)MemberwiseClone();

        /// <summary>
        /// Destroys at once and only GameObjects: a component passed here fails the cast, whereas
        /// Unity removes just that component and waits until the end of the frame.
        /// </summary>
        public static void Destroy(Object obj) => ((GameObject)obj).Kill();

        public static void DontDestroyOnLoad(Object target) =>
            ((target as Component)?.gameObject ?? (GameObject)target).kept = true;

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).Where(type.IsInstanceOfType).ToArray();

        // References inside the copy point at the copies.
        public static T Instantiate<T>(T original) where T : Object
        {
            var copies = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            // Only a GameObject can be copied here, while Unity also takes a component and returns
            // the copy's matching component; the copy keeps the original's name, where Unity
            // appends (Clone).
            GameObject copy = ((GameObject)(Object)original).Copy(copies);
            foreach (Component component in copies.Values.OfType<Component>())
                for (Type type = component.GetType(); type != typeof(Object); type = type.BaseType)
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.GetValue(component) is Object value && copies.TryGetValue(value, out Object replacement))
                            field.SetValue(component, replacement);
            copy.transform.parentTransform = null;
            if (copy.activeInHierarchy) copy.Activate(true);
            return (T)(Object)copy;
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool kept;

        public Transform transform { get; private set; }
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => !destroyed && activeSelf && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "New Game Object", params Type[] components)
        {
            this.name = name;
            Engine.objects.Add(this);
            transform = (Transform)AddComponent(components.FirstOrDefault(typeof(Transform).IsAssignableFrom) ?? typeof(Transform));
            foreach (Type type in components.Where(t => !typeof(Transform).IsAssignableFrom(t)))
                AddComponent(type);
        }

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.gameObject = this;
            components.Add(component);
            if (component is MonoBehaviour behaviour && activeInHierarchy) behaviour.Activate();
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.children.Where(c => c.gameObject.activeSelf).SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            if (destroyed || activeSelf == value) return;
            bool was = activeInHierarchy;
            activeSelf = value;
            if (was != activeInHierarchy) Activate(value);
        }

        internal void Activate(bool on)
        {
            foreach (MonoBehaviour behaviour in components.OfType<MonoBehaviour>().ToList())
                if (on) behaviour.Activate();
                else if (behaviour.enabled) behaviour.Call("OnDisable");
            foreach (Transform child in transform.children.ToList())
                if (child.gameObject.activeSelf) child.gameObject.Activate(on);
        }

        /// <summary>
        /// Calls neither OnDisable nor OnDestroy, both of which Unity calls on the scripts of an
        /// active object it destroys.
        /// </summary>
        internal void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToList()) child.gameObject.Kill();
            transform.parent = null;
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            Engine.objects.Remove(this);
        }

        internal GameObject Copy(Dictionary<Object, Object> copies)
        {
            var copy = (GameObject)Clone();
            copies[this] = copy;
            Engine.objects.Add(copy);
            copy.components = components.Select(c =>
            {
                var component = (Component)c.Clone();
                if (component is MonoBehaviour behaviour) behaviour.awoken = behaviour.started = false;
                return (Component)(copies[c] = component);
            }).ToList();
            copy.transform = (Transform)copies[transform];
            copy.transform.children = transform.children.Select(c => c.gameObject.Copy(copies).transform).ToList();
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;

        public bool isActiveAndEnabled => enabled && !destroyed && gameObject.activeInHierarchy;
    }

    // The scripts' Awake, OnEnable, OnDisable, Start, FixedUpdate and Update are found by reflection.
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        internal void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (isActiveAndEnabled) Call("OnEnable");
        }

        internal object Call(string method)
        {
            for (Type type = GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo info = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                if (info != null) return info.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            return null;
        }

        // Runs to the first yield now, then a step a frame while the object is active.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var coroutine = new Coroutine { owner = this };
            coroutine.stack.Push(routine);
            if (coroutine.Step()) Engine.coroutines.Add(coroutine);
            return coroutine;
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();

        // False once ended; a yielded IEnumerator runs nested.
        internal bool Step()
        {
            while (stack.Count > 0 && owner.gameObject.activeInHierarchy)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) stack.Pop();
                else if (top.Current is IEnumerator nested) stack.Push(nested);
                else return true;
            }
            return false;
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set
            {
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
            }
        }

        /// <summary>
        /// Sums local positions up the chain of parents, leaving out the parents' rotation and
        /// scale that Unity applies.
        /// </summary>
        public Vector3 position
        {
            get => (parent is null ? Vector3.zero : parent.position) + localPosition;
            set => localPosition = value - (parent is null ? Vector3.zero : parent.position);
        }

        public IEnumerator GetEnumerator() => children.GetEnumerator();
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
    }
}
