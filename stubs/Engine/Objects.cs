// Stand-in for the game engine's object model (UnityEngine, 4.x era): objects, components and transforms,
// written from what the scripts call. EngineLoop runs them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Object {
        string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>An object that is null or destroyed tests false.</summary>
        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && !this;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
            var source = original as GameObject ?? ((Component)original).gameObject;
            var copy = EngineLoop.Clone(source, null);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            EngineLoop.AwakeTree(copy);
            return original is Component c ? copy.GetComponent(c.GetType()) : copy;
        }
        /// <summary>Removes the object after the frame.</summary>
        public static void Destroy(Object o) { if (o) EngineLoop.destroyQueue.Add(o); }
        public static void DestroyImmediate(Object o) => EngineLoop.DestroyNow(o);
        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).keptOnLoad = true;
    }

    public sealed class GameObject : Object {
        public string tag = "Untagged";
        internal readonly List<Component> components = new List<Component>();
        internal bool keptOnLoad, isPrefab;
        public Transform transform { get; }

        public GameObject(string name) {
            this.name = name;
            transform = AddComponent<Transform>();
            EngineLoop.objects.Add(this);
        }

        /// <summary>
        /// This stub only attaches the new component, while Unity runs its Awake and OnEnable
        /// within AddComponent.
        /// </summary>
        public T AddComponent<T>() where T : Component, new() {
            var c = new T { gameObject = this };
            components.Add(c);
            return c;
        }
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c));
        public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
        public AudioSource audio => GetComponent<AudioSource>();

        /// <summary>
        /// This stub compares the whole name only, while Unity also takes a path with slashes and
        /// returns only active objects.
        /// </summary>
        public static GameObject Find(string name) => EngineLoop.Live.FirstOrDefault(g => g.name == name);
        /// <summary>
        /// A tag that is not defined gives the first match or null in this stub, unlike Unity,
        /// which throws a UnityException.
        /// </summary>
        public static GameObject FindWithTag(string tag) => EngineLoop.Live.FirstOrDefault(g => g.tag == tag);
    }

    public class Component : Object {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag => gameObject.tag;
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();
        public Renderer renderer => GetComponent<Renderer>();
        public AudioSource audio => GetComponent<AudioSource>();
        public Camera camera => GetComponent<Camera>();
        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public Collider collider => GetComponent<Collider>();
        public NetworkView networkView => GetComponent<NetworkView>();
        internal virtual Component CopyTo(GameObject owner) {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            return copy;
        }
    }

    public class Behaviour : Component {
        /// <summary>
        /// Setting enabled here only changes the field, while Unity calls OnEnable or OnDisable
        /// when the value changes.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour {
        internal bool started;
        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);
        public Coroutine StartCoroutine_Auto(IEnumerator routine) => StartCoroutine(routine);
        internal override Component CopyTo(GameObject owner) {
            var copy = (MonoBehaviour)base.CopyTo(owner);
            copy.started = false;
            return copy;
        }
    }

    /// <summary>
    /// Position, rotation and scale relative to the parent. Euler angles are kept as set and read back
    /// in [0, 360); a child's world position follows its parent.
    /// </summary>
    public class Transform : Component {
        Vector3 localPos, localEuler, scale = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localEulerAngles { get => localEuler; set => localEuler = Mathf.WrapAngles(value); }
        public Vector3 localScale { get => scale; set => scale = value; }
        Quaternion localRotation => Quaternion.Euler(localEuler);
        internal Vector3 lossyScale => parentTransform ? Vector3.Scale(parentTransform.lossyScale, scale) : scale;
        bool ParentsUnrotated => !parentTransform || (parentTransform.rotation.IsIdentity);

        public Quaternion rotation {
            get => parentTransform ? parentTransform.rotation * localRotation : localRotation;
            set => localEuler = (parentTransform ? Quaternion.Inverse(parentTransform.rotation) * value : value).eulerAngles;
        }
        public Vector3 eulerAngles {
            get => ParentsUnrotated ? localEuler : rotation.eulerAngles;
            set { if (ParentsUnrotated) localEuler = Mathf.WrapAngles(value); else rotation = Quaternion.Euler(value); }
        }
        public Vector3 position {
            get => parentTransform ? parentTransform.TransformPoint(localPos) : localPos;
            set => localPos = parentTransform ? parentTransform.InverseTransformPoint(value) : value;
        }
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);
        internal Vector3 InverseTransformPoint(Vector3 p) {
            Vector3 local = Quaternion.Inverse(rotation) * (p - position), s = lossyScale;
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        /// <summary>Setting the parent keeps the world position and rotation.</summary>
        public Transform parent {
            get => parentTransform;
            set {
                Vector3 worldPos = position, worldEuler = eulerAngles;
                Quaternion worldRot = rotation;
                Attach(value);
                position = worldPos;
                if (ParentsUnrotated) localEuler = worldEuler; else rotation = worldRot;
            }
        }
        internal void Attach(Transform newParent) {
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
        }
        /// <summary>
        /// This stub looks only at direct children by whole name, while Unity's Transform.Find also
        /// follows a path split by slashes.
        /// </summary>
        public Transform Find(string childName) => children.FirstOrDefault(c => c && c.name == childName);

        public void LookAt(Vector3 target) {
            Vector3 d = target - position;
            if (d.magnitude < 1e-6f) return;
            d = d.normalized;
            eulerAngles = new Vector3(-(float)Math.Asin(d.y) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
        }

        internal override Component CopyTo(GameObject owner) {
            var t = owner.transform;
            t.localPos = localPos; t.localEuler = localEuler; t.scale = scale;
            return t;
        }
    }

    public class Coroutine {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal double resumeAt;
        internal int lastFrame;
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
}
