using UnityEngine;

namespace Assets.Scripts.Behaviors {
	public class ReduceSizeOfObject : MonoBehaviour {
		
		public float myScale = 0.5f;

		void Start () {
			// Replaces any scale set in the editor, uniformly on all three axes, once at start.
			transform.localScale = new Vector3(myScale, myScale, myScale);
		}
		
		// Update is called once per frame
		void Update () {

		}
	}
}
