// Stand-in for the Unity engine: objects, game objects, components, behaviours and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }

        /// <summary>Clones a prefab or scene object, its components' serialized fields and its children.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            // A null original throws NullReferenceException here, where Unity throws
            // ArgumentException. An original that is neither a GameObject nor a Component, such as
            // a ScriptableObject, fails the cast here, while Unity clones it.
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            // The clone keeps the source's name, unlike Unity, which appends "(Clone)".
            var clone = source.Clone(null);
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Place(clone);
            if (original is GameObject)
                return (T)(object)clone;
            return (T)(object)clone.components[source.components.IndexOf((Component)(object)original)];
        }

        /// <summary>Removes the game object at the end of the frame, or t seconds of game time later.</summary>
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy((GameObject)obj, t);

        public static T FindObjectOfType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
        public static T FindFirstObjectByType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
        public static T FindAnyObjectByType<T>() where T : Object => Engine.Live<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene;
        internal bool destroyed;
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool scene)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            inScene = scene;
            if (scene)
                Engine.objects.Add(this);
        }

        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeSelf { get; private set; } = true;

        public bool activeInHierarchy =>
            activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            var was = activeInHierarchy;
            activeSelf = value;
            if (inScene && !destroyed && was != activeInHierarchy)
                Engine.Activate(this, value);
        }

        public bool CompareTag(string otherTag) => tag == otherTag;

        /// <summary>Adds a component; on an active scene object its Awake and OnEnable run at once.</summary>
        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            components.Add(component);
            if (inScene && activeInHierarchy && component is MonoBehaviour behaviour)
                Engine.Wake(behaviour);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        /// <summary>
        /// The name is matched whole, unlike Unity, which reads a name containing '/' as a path
        /// through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(o => o.tag == tag && o.activeInHierarchy);

        internal GameObject Clone(Transform parent)
        {
            var clone = new GameObject(name, false) { tag = tag, layer = layer, activeSelf = activeSelf };
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            foreach (var component in components.Skip(1))
            {
                // Fields are copied by reference, and public [NonSerialized] fields are copied
                // too. Unity's Instantiate skips those fields, gives the clone its own serialized
                // arrays and lists, and points references to objects inside the cloned hierarchy
                // at their clones.
                var copy = (Component)Activator.CreateInstance(component.GetType());
                copy.gameObject = clone;
                // As a prefab keeps them: public and [SerializeField] fields, and the enabled flag.
                for (var type = component.GetType(); type != typeof(Component); type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public |
                                                         BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsPublic || field.IsDefined(typeof(SerializeField)))
                            field.SetValue(copy, field.GetValue(component));
                if (copy is Behaviour behaviour)
                    behaviour.enabled = ((Behaviour)component).enabled;
                clone.components.Add(copy);
            }

            foreach (Transform child in transform)
                child.gameObject.Clone(clone.transform);
            return clone;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;

        public override string name
        {
            get => gameObject.name;
            set => gameObject.name = value;
        }

        public bool CompareTag(string otherTag) => gameObject.CompareTag(otherTag);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        private bool _enabled = true;

        /// <summary>Turning a script on or off on an active object runs its OnEnable or OnDisable.</summary>
        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour behaviour && gameObject.inScene && gameObject.activeInHierarchy &&
                    behaviour.awoken)
                    Engine.Send(behaviour, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        /// <summary>Runs the routine up to its first yield now, and on from there in later frames.</summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);

        public Coroutine StartCoroutine(string methodName) =>
            Engine.StartCoroutine(this, (IEnumerator)Engine.Call(this, methodName), methodName);

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in Engine.coroutines.Where(c => c.owner == this && c.name == methodName))
                coroutine.done = true;
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Engine.invokes.Add(new Engine.Repeat
                { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
    }

    public class ScriptableObject : Object
    {
        /// <summary>
        /// Unlike Unity, this stub runs neither Awake nor OnEnable on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public enum Space
    {
        World,
        Self
    }

    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        private readonly List<Transform> _children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => _parent;
            set => SetParent(value, true);
        }

        public Vector3 lossyScale => _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);

        public Vector3 position
        {
            get => _parent == null
                ? localPosition
                : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition);
            set => localPosition = _parent == null
                ? value
                : Vector3.Scale(Quaternion.Inverse(_parent.rotation) * (value - _parent.position),
                    Inverse(_parent.lossyScale));
        }

        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 eulerAngles
        {
            get => rotation.eulerAngles;
            set => rotation = Quaternion.Euler(value);
        }

        public Vector3 localEulerAngles => localRotation.eulerAngles;

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            var worldPosition = position;
            var worldRotation = rotation;
            var worldScale = lossyScale;
            _parent?._children.Remove(this);
            _parent = newParent;
            newParent?._children.Add(this);
            if (!worldPositionStays)
                return;
            position = worldPosition;
            rotation = worldRotation;
            localScale = newParent == null ? worldScale : Vector3.Scale(worldScale, Inverse(newParent.lossyScale));
        }

        /// <summary>Moves along the object's own axes (Space.Self) or the world's.</summary>
        public void Translate(Vector3 translation, Space relativeTo = Space.Self) =>
            position += relativeTo == Space.Self ? rotation * translation : translation;

        public IEnumerator GetEnumerator() => _children.ToArray().GetEnumerator();

        private static Vector3 Inverse(Vector3 s) =>
            new Vector3(s.x == 0 ? 0 : 1 / s.x, s.y == 0 ? 0 : 1 / s.y, s.z == 0 ? 0 : 1 / s.z);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header)
        {
        }
    }

    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max)
        {
        }
    }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName { get; set; }
    }

    public class ExecuteInEditMode : Attribute
    {
    }

    public class RequireComponent : Attribute
    {
        /// <summary>
        /// The type is discarded, so AddComponent never adds the required component as Unity does.
        /// </summary>
        public RequireComponent(Type requiredComponent)
        {
        }
    }
}
