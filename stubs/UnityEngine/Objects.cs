// Stand-in for Unity: objects, components and transforms as the scripts use them; no editor, no scene files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
    public class Object {
        /// <summary>
        /// On a component this is its own value, null unless set, whereas Unity returns the
        /// GameObject's name.
        /// </summary>
        public string name { get; set; }

        public static implicit operator bool(Object o) => o is not null;

        /// <summary>Clones the GameObject of the original with its components at a position;
        /// references inside the object point to the clone's own parts.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            // The copy keeps the original's name and gets no Awake at once; Unity adds "(Clone)"
            // to the name and calls Awake during Instantiate.
            GameObject copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            copy.SetActive(source.activeSelf);
            copy.transform.localScale = source.transform.localScale;
            copy.transform.position = position;
            // Child objects are not copied, unlike Unity, which clones the whole hierarchy.
            for (int i = 1; i < source.components.Count; i++) {
                // Every field is copied shallowly, so lists and arrays are shared with the
                // original.
                Component c = (Component)source.components[i].MemberwiseClone();
                c.gameObject = copy;
                copy.components.Add(c);
            }
            foreach (Component c in copy.components) {
                for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType) {
                    foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
                        object value = f.GetValue(c);
                        if (value == (object)source) f.SetValue(c, copy);
                        else if (value is Component part && part.gameObject == source) f.SetValue(c, copy.components[source.components.IndexOf(part)]);
                    }
                }
            }
            return original is GameObject ? (T)(Object)copy : (T)(Object)copy.components[source.components.IndexOf((Component)(Object)original)];
        }
    }

    public class GameObject : Object {
        internal readonly List<Component> components = new List<Component>();
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public T AddComponent<T>() where T : Component, new() {
            T component = new T { gameObject = this };
            components.Add(component);
            return component;
        }

        public T GetComponent<T>() where T : class {
            foreach (Component c in components) if (c is T found) return found;
            return null;
        }

        public void SetActive(bool value) => activeSelf = value;

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.Find(o => o.activeSelf && o.tag == tag);

        public static GameObject Find(string name) => Engine.objects.Find(o => o.activeSelf && o.name == name);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopAllCoroutines(this);
    }

    /// <summary>Position follows the parent, so a child such as a groundCheck moves with its body.</summary>
    public class Transform : Component {
        /// <summary>
        /// Assigning the parent keeps localPosition, so the world position jumps, whereas Unity
        /// keeps the world position.
        /// </summary>
        public Transform parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        private Vector3 _angles;

        public Vector3 position {
            // The parent's rotation and scale are ignored, unlike Unity.
            get => parent == null ? localPosition : parent.position + localPosition;
            set => localPosition = parent == null ? value : value - parent.position;
        }

        public Vector3 eulerAngles {
            get => _angles;
            set => _angles = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z));
        }

        public Vector3 localEulerAngles { get => eulerAngles; set => eulerAngles = value; }

        public void Rotate(float x, float y, float z) => eulerAngles = _angles + new Vector3(x, y, z);

        /// <summary>Moves along the local axes, turned by the rotation around z.</summary>
        public void Translate(Vector3 translation) {
            float r = _angles.z * Mathf.Deg2Rad;
            position += new Vector3(translation.x * Mathf.Cos(r) - translation.y * Mathf.Sin(r),
                translation.x * Mathf.Sin(r) + translation.y * Mathf.Cos(r), translation.z);
        }

        private static float Wrap(float angle) => (angle % 360 + 360) % 360;
    }

    public class WaitForSeconds {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class Header : Attribute { public Header(string header) { } }
}
