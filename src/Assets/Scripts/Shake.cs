using UnityEngine;

namespace Assets.Scripts {
    public class Shake : MonoBehaviour {

        // Position the object returns to once the shake has ended
        Vector3 startPosition;

        // Magnitude of the shake
        public float magnitude = 5.0f;

        // How long the object should shake for.
        public float damping = 1.0f;

        // Use this for initialization
        void Start() {
            // Store the starting position of the object
            startPosition = transform.position;
        }

        // Update is called once per frame
        void Update() {
            if (magnitude > 0) {
                magnitude -= damping * Time.deltaTime;

                if (magnitude < 0) {
                    magnitude = 0;

                    transform.position = startPosition;
                } else {
                    Vector3 shake = magnitude * Random.insideUnitCircle;

                    // Set the new position
                    transform.position = startPosition + shake;
                }
            }
        }
    }
}
