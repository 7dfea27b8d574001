// Stands in for the Unity engine: camera, sprite renderer, animator, audio and the UI text.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
    public class Camera : Behaviour {
        public float orthographicSize = 5;
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main {
            get { return Engine.All<Camera>().FirstOrDefault(camera => camera.gameObject.CompareTag("MainCamera")); }
        }

        public float pixelWidth {
            get { return Engine.screenWidth * rect.width; }
        }

        public float pixelHeight {
            get { return Engine.screenHeight * rect.height; }
        }

        public float aspect {
            get { return pixelWidth / pixelHeight; }
        }

        // For an orthographic camera: z is the distance from the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position) {
            var origin = transform.position;
            var x = (position.x - rect.x * Engine.screenWidth) / pixelWidth - 0.5f;
            var y = (position.y - rect.y * Engine.screenHeight) / pixelHeight - 0.5f;
            return new Vector3(origin.x + x * 2 * orthographicSize * aspect, origin.y + y * 2 * orthographicSize, origin.z + position.z);
        }
    }

    public class SpriteRenderer : Component {
        // The size of the sprite, in world units at scale 1.
        public Vector2 size = new Vector2(1, 1);

        public Bounds bounds {
            get { return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale)); }
        }
    }

    public struct AnimatorStateInfo {
    }

    public abstract class StateMachineBehaviour : Object {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        }
    }

    public class Animator : Behaviour {
        // The length of the clip, and the behaviours of the state that follows it.
        public float clipLength;
        public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        float played;
        bool entered;

        public void SetFloat(string name, float value) {
            floats[name] = value;
        }

        public float GetFloat(string name) {
            return floats.TryGetValue(name, out var value) ? value : 0;
        }

        void Update() {
            played += Time.deltaTime;
            if (entered || played < clipLength) {
                return;
            }
            entered = true;
            foreach (var behaviour in behaviours) {
                behaviour.OnStateEnter(this, new AnimatorStateInfo(), 0);
            }
        }
    }

    public class AudioClip : Object {
    }

    public class AudioSource : Behaviour {
        // No audio device here: it plays nothing.
        public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
        }
    }
}

namespace UnityEngine.UI {
    public class Text : Behaviour {
        public string text;
    }
}
