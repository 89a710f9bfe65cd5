// Stand-in for the game engine's built-in components (UnityEngine, 4.x era), written from what the scripts
// call. Nothing is drawn and no sound is made: they hold the state the scripts set and read.
using System;
using System.Linq;

namespace UnityEngine {
    /// <summary>
    /// Scripts set and read the fields of these components, and the ray and screen math lets
    /// touches and the camera work, but nothing here draws anything or plays any sound, unlike
    /// Unity.
    /// </summary>
    public class Texture : Object {
        public Texture(string name) { this.name = name; }
    }

    public class Material : Object {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material(string name, Color color) { this.name = name; this.color = color; }
    }

    public class Renderer : Component {
        public bool enabled = true;
        public Material material;
        internal override Component CopyTo(GameObject owner) {
            var copy = (Renderer)base.CopyTo(owner);
            if (material != null) copy.material = new Material(material.name, material.color) { mainTexture = material.mainTexture };
            return copy;
        }
    }

    public class TextMesh : Component {
        public string text = string.Empty;
    }

    public class AudioClip : Object {
        public float length { get; }
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    /// <summary>Plays nothing; it knows what it plays and until when.</summary>
    public class AudioSource : Behaviour {
        public float volume = 1;
        public AudioClip clip;
        public bool loop;
        internal double playedAt = double.NegativeInfinity;
        public bool isPlaying => clip != null && (loop ? playedAt > double.NegativeInfinity : Time.time < playedAt + clip.length);
        public void Play() => playedAt = Time.time;
    }

    public class Rigidbody : Component {
        public Vector3 velocity;
    }

    public class ConstantForce : Behaviour {
        public Vector3 force;
    }

    public class Collider : Component {
        public bool enabled = true;
    }

    public class BoxCollider : Collider {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        /// <summary>Distance along the ray to the box, or -1; the box is tested in its own space.</summary>
        internal float Intersect(Ray ray, out Vector3 normal) {
            normal = Vector3.zero;
            Vector3 o = transform.InverseTransformPoint(ray.origin) - center;
            Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - transform.InverseTransformPoint(ray.origin);
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++) {
                float half = size[i] / 2;
                if (Math.Abs(d[i]) < 1e-9f) {
                    if (o[i] < -half || o[i] > half) return -1;
                    continue;
                }
                float t1 = (-half - o[i]) / d[i], t2 = (half - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > near) { near = t1; axis = i; }
                far = Math.Min(far, t2);
                if (near > far || far < 0) return -1;
            }
            if (near < 0) return -1;
            Vector3 local = Vector3.zero;
            local[axis] = d[axis] > 0 ? -1 : 1;
            Vector3 s = transform.lossyScale;
            normal = (transform.rotation * new Vector3(local.x / s.x, local.y / s.y, local.z / s.z)).normalized;
            return near;
        }
    }

    public static class Physics {
        /// <summary>Against the enabled box colliders of the scene, nearest first.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit, float distance) {
            hit = new RaycastHit();
            float best = distance;
            bool found = false;
            // Only box colliders are tested, while Unity's Physics.Raycast also hits sphere,
            // capsule and mesh colliders.
            foreach (var box in EngineLoop.Live.SelectMany(g => g.components.OfType<BoxCollider>()).ToList()) {
                if (!box.enabled) continue;
                float t = box.Intersect(ray, out Vector3 normal);
                if (t < 0 || t > best) continue;
                best = t;
                found = true;
                hit = new RaycastHit { point = ray.origin + ray.direction * t, normal = normal, collider = box };
            }
            return found;
        }
    }

    public class Camera : Behaviour {
        public float fieldOfView = 60;
        public static Camera main => GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>();

        float HalfHeight => (float)Math.Tan(fieldOfView * Math.PI / 360);
        float Aspect => Screen.width / (float)Screen.height;

        /// <summary>From the camera's position, through a point in pixels from the bottom left.</summary>
        public Ray ScreenPointToRay(Vector3 p) {
            var local = new Vector3((2 * p.x / Screen.width - 1) * HalfHeight * Aspect, (2 * p.y / Screen.height - 1) * HalfHeight, 1);
            return new Ray(transform.position, transform.rotation * local);
        }

        /// <summary>Pixels from the bottom left, and the depth in front of the camera in z.</summary>
        public Vector3 WorldToScreenPoint(Vector3 w) {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (w - transform.position);
            // A point behind the camera gives x and y of -1 here, while Unity still projects it,
            // with mirrored coordinates and a negative z.
            if (local.z <= 0) return new Vector3(-1, -1, local.z);
            return new Vector3((local.x / local.z / (HalfHeight * Aspect) + 1) / 2 * Screen.width,
                (local.y / local.z / HalfHeight + 1) / 2 * Screen.height, local.z);
        }
    }
}
