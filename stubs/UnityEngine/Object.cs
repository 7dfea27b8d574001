// Stands in for the Unity engine: objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
    /// <summary>
    /// There is no == overload: an object marked destroyed still compares unequal to null, whereas
    /// Unity reports a destroyed object as equal to null.
    /// </summary>
    public class Object {
        public string name;

        internal Object Copy() {
            return (Object)MemberwiseClone();
        }

        internal GameObject Owner() {
            return this as GameObject ?? ((Component)this).gameObject;
        }

        // Clones the whole GameObject of original, children and components, into the scene;
        // references inside the clone point at the clone's own parts.
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var map = new Dictionary<Object, Object>();
            var root = original.Owner().Clone(map, null);
            foreach (var component in map.Values.OfType<Component>()) {
                for (var type = component.GetType(); type != null; type = type.BaseType) {
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        if (field.GetValue(component) is Object value && map.TryGetValue(value, out var counterpart)) {
                            field.SetValue(component, counterpart);
                        }
                    }
                }
            }
            root.name += "(Clone)";
            root.transform.position = position;
            root.transform.localRotation = rotation;
            return map[original];
        }

        // Takes the GameObject and its children out of the scene at the end of the frame.
        public static void Destroy(Object obj) {
            // Only a GameObject is handled; a component passed here stays in place, whereas
            // Unity's Destroy removes just that component.
            var gameObject = obj as GameObject;
            if (gameObject != null) {
                foreach (var part in gameObject.Tree()) {
                    part.destroyed = true;
                }
            }
        }

        public static void DontDestroyOnLoad(Object target) {
            // The cast means a component passed here throws, whereas Unity accepts a component and
            // keeps its GameObject.
            foreach (var part in ((GameObject)target).Tree()) {
                part.kept = true;
            }
        }
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        public int layer;
        internal readonly List<Component> components = new List<Component>();
        internal bool destroyed;
        internal bool kept;

        public GameObject(string name, params Type[] components) {
            this.name = name;
            AddComponent(typeof(Transform));
            foreach (var type in components) {
                AddComponent(type);
            }
            Engine.scene.Add(this);
        }

        public Transform transform {
            get { return (Transform)components[0]; }
        }

        // Adds first what [RequireComponent] names; a Transform type takes the place of the Transform.
        public Component AddComponent(Type type) {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true)) {
                if (!components.Any(required.type.IsInstanceOfType)) {
                    AddComponent(required.type);
                }
            }
            var component = (Component)Activator.CreateInstance(type);
            component.owner = this;
            if (component is Transform && components.Count > 0) {
                components[0] = component;
            } else {
                components.Add(component);
            }
            return component;
        }

        public T AddComponent<T>() where T : Component {
            return (T)AddComponent(typeof(T));
        }

        public T GetComponent<T>() {
            return components.OfType<T>().FirstOrDefault();
        }

        public T GetComponentInParent<T>() {
            for (var part = transform; part != null; part = part.parent) {
                var component = part.gameObject.GetComponent<T>();
                if (component != null) {
                    return component;
                }
            }
            return default(T);
        }

        public bool CompareTag(string tag) {
            return this.tag == tag;
        }

        public static GameObject Find(string name) {
            return Engine.scene.FirstOrDefault(gameObject => gameObject.name == name);
        }

        internal IEnumerable<GameObject> Tree() {
            return new[] { this }.Concat(transform.children.SelectMany(child => child.gameObject.Tree()));
        }

        internal GameObject Clone(Dictionary<Object, Object> map, Transform parent) {
            var clone = new GameObject(name) { tag = tag, layer = layer };
            clone.transform.parent = parent;
            clone.transform.localPosition = transform.localPosition;
            clone.transform.localRotation = transform.localRotation;
            clone.transform.localScale = transform.localScale;
            map[this] = clone;
            map[transform] = clone.transform;
            foreach (var component in components.Skip(1)) {
                // MemberwiseClone shares list and dictionary fields between copy and original,
                // whereas Unity's Instantiate gives the clone its own serialized lists.
                var copy = (Component)component.Copy();
                clone.components.Add(copy);
                map[component] = copy;
            }
            foreach (var child in transform.children) {
                child.gameObject.Clone(map, clone.transform);
            }
            return clone;
        }
    }

    public class Component : Object {
        internal GameObject owner;

        public GameObject gameObject {
            get { return owner; }
        }

        public Transform transform {
            get { return owner.transform; }
        }

        public T GetComponent<T>() {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>() {
            return owner.GetComponentInParent<T>();
        }
    }

    public class Transform : Component {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = new Vector3(1, 1, 1);
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;

        // Setting the parent keeps the world position, as in Unity.
        public Transform parent {
            get { return parentTransform; }
            set {
                var keep = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = keep;
            }
        }

        // A child moves with its parent.
        public Vector3 position {
            // The parent's rotation and scale are ignored here, while Unity rotates and scales the
            // local offset.
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation {
            get { return parent == null ? localRotation : parent.rotation * localRotation; }
        }

        public Vector3 eulerAngles {
            get { return rotation.eulerAngles; }
        }

        public Vector3 lossyScale {
            get { return parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale); }
        }

        public Transform FindChild(string name) {
            return children.FirstOrDefault(child => child.gameObject.name == name);
        }
    }

    public class RectTransform : Transform {
    }

    public class Behaviour : Component {
        public bool enabled = true;
        internal bool started;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) {
            Engine.Resume(this, routine);
        }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute {
        public readonly Type type;

        public RequireComponent(Type type) {
            this.type = type;
        }
    }

    public sealed class WaitForSeconds {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }
}
