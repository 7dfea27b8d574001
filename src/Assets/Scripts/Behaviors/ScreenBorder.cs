using UnityEngine;

namespace Assets.Scripts.Behaviors {
    public class ScreenBorder : MonoBehaviour {

        public Vector2 direction = Vector2.zero;

        void OnTriggerExit2D(Collider2D otherCollider2D) {
            // Filter out non-enabled targets.
            if (!enabled) {
                return;
            }

            // Filter out targets without a RigidBody 2D.
            Rigidbody2D targetRigidbody2D = otherCollider2D.GetComponentInParent<Rigidbody2D>();

            if (targetRigidbody2D == null) {
                return;
            }

            // Compare velocity with pre-defined direction.
            if (Vector2.Dot(targetRigidbody2D.velocity, direction) > -Mathf.Epsilon) {
                // Destroy the target.
                Destroy(targetRigidbody2D.gameObject);
            }
        }
    }
}
