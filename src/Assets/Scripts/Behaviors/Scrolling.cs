/*
 * Scrolls a chain of background sprites downward and recycles each one that leaves view. The
 * background with no nextBackground leads, moving at a speed that grows with GameState.score, and
 * each other one sits one sprite height above its nextBackground. A leader that drops out of view
 * moves to the top of the chain.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviors {
    public class Scrolling : MonoBehaviour {

        public Camera mainCamera;
        public Scrolling previousBackground;
        public Scrolling nextBackground;
        public float baseSpeed = 10.0f;

        private float speed;
        private SpriteRenderer spriteRenderer;

        void FixedUpdate() {
            if (nextBackground == null) {
                // Example: baseSpeed 10, scoreFactor 0.1 and score 50 give 15 units per second.
                speed = baseSpeed + GameState.scoreFactor * GameState.score;

                Vector3 newPosition = transform.position;

                newPosition.y += -speed * Time.deltaTime;

                // Reached when the sprite's top edge is at or below -orthographicSize.
                if (newPosition.y + spriteRenderer.bounds.size.y / 2 <= -mainCamera.orthographicSize) {
                    if (previousBackground != null) {
                        Scrolling temp = previousBackground;

                        while (temp.previousBackground != null) {
                            temp = temp.previousBackground;
                        }

                        temp.previousBackground = this;
                        transform.position = temp.transform.position + new Vector3(0.0f, spriteRenderer.bounds.size.y, 0.0f);
                        // Clearing this link makes the old previousBackground the new leader.
                        previousBackground.nextBackground = null;
                        previousBackground = null;
                        nextBackground = temp;
                    } else {
                        // No moving backgrounds.
                    }
                } else {
                    transform.position = newPosition;
                }
            } else {
                transform.position = nextBackground.transform.position + new Vector3(0.0f, spriteRenderer.bounds.size.y, 0.0f);
            }
        }

        void Start() {
            spriteRenderer = GetComponent<SpriteRenderer>();
        }
    }
}
