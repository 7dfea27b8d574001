// Stands in for the Unity engine: 2D bodies that move with linear drag and no gravity,
// box colliders that overlap, and the trigger and collision messages.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public enum ForceMode2D {
        Force,
        Impulse
    }

    public class Rigidbody2D : Component {
        public Vector2 velocity;
        public float drag;
        public float mass = 1;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force) {
            velocity += mode == ForceMode2D.Impulse ? force / mass : force * (Time.deltaTime / mass);
        }

        /// <summary>
        /// Moves the transform at once in this stub, whereas Unity moves the body during the next
        /// physics update.
        /// </summary>
        public void MovePosition(Vector2 position) {
            transform.position = new Vector3(position.x, position.y, transform.position.z);
        }

        /// <summary>
        /// Applies no gravity here, unlike Unity, where gravityScale defaults to one.
        /// </summary>
        internal void Step() {
            velocity *= 1 / (1 + Time.deltaTime * drag);
            transform.position += (Vector3)(velocity * Time.deltaTime);
        }
    }

    public class Collider2D : Behaviour {
        public bool isTrigger;

        internal virtual Vector2 extent {
            get { return Vector2.zero; }
        }

        /// <summary>
        /// Tests axis-aligned boxes centred on each transform, so rotation is ignored, unlike
        /// Unity, whose box colliders turn with their transform.
        /// </summary>
        internal bool Overlaps(Collider2D other) {
            Vector2 a = transform.position, b = other.transform.position;
            Vector3 sizeA = Vector3.Scale(extent, transform.lossyScale), sizeB = Vector3.Scale(other.extent, other.transform.lossyScale);
            return Math.Abs(a.x - b.x) * 2 < Math.Abs(sizeA.x) + Math.Abs(sizeB.x)
                && Math.Abs(a.y - b.y) * 2 < Math.Abs(sizeA.y) + Math.Abs(sizeB.y);
        }
    }

    public class BoxCollider2D : Collider2D {
        public Vector2 size = new Vector2(1, 1);

        internal override Vector2 extent {
            get { return size; }
        }
    }

    public class Collision2D {
        public readonly GameObject gameObject;

        internal Collision2D(Collider2D other) {
            gameObject = other.gameObject;
        }

        public Transform transform {
            get { return gameObject.transform; }
        }
    }

    public static class Physics2D {
        static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
        static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        // Keeps two layers apart, as the layer matrix of a Unity project does.
        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true) {
            var pair = Layers(layer1, layer2);
            if (ignore) {
                ignored.Add(pair);
            } else {
                ignored.Remove(pair);
            }
        }

        static (int, int) Layers(int layer1, int layer2) {
            return (Math.Min(layer1, layer2), Math.Max(layer1, layer2));
        }

        internal static void Reset() {
            ignored.Clear();
            contacts.Clear();
        }

        // Moves the bodies, then sends Enter and Exit for each pair of enabled colliders that starts
        // or stops overlapping, one of them with a body on itself or a parent.
        internal static void Step() {
            foreach (var body in Engine.All<Rigidbody2D>()) {
                body.Step();
            }
            var colliders = Engine.All<Collider2D>().Where(collider => collider.enabled).ToList();
            var bodies = colliders.Select(collider => collider.GetComponentInParent<Rigidbody2D>()).ToList();
            var overlapping = new HashSet<(Collider2D, Collider2D)>();
            for (var i = 0; i < colliders.Count; i++) {
                for (var j = i + 1; j < colliders.Count; j++) {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (bodies[i] == bodies[j] || ignored.Contains(Layers(a.gameObject.layer, b.gameObject.layer)) || !a.Overlaps(b)) {
                        continue;
                    }
                    overlapping.Add((a, b));
                    if (!contacts.Contains((a, b))) {
                        Touch(a, b, "Enter");
                    }
                }
            }
            var enabled = colliders.ToHashSet();
            foreach (var (a, b) in contacts.Where(pair => !overlapping.Contains(pair)).ToList()) {
                if (enabled.Contains(a) && enabled.Contains(b)) {
                    Touch(a, b, "Exit");
                }
            }
            contacts = overlapping;
        }

        static void Touch(Collider2D a, Collider2D b, string phase) {
            if (a.gameObject.destroyed || b.gameObject.destroyed) {
                return;
            }
            if (a.isTrigger || b.isTrigger) {
                Engine.Send(a.gameObject, "OnTrigger" + phase + "2D", b);
                Engine.Send(b.gameObject, "OnTrigger" + phase + "2D", a);
            } else if (phase == "Enter") {
                Engine.Send(a.gameObject, "OnCollisionEnter2D", new Collision2D(b));
                Engine.Send(b.gameObject, "OnCollisionEnter2D", new Collision2D(a));
            }
        }
    }
}
