/*
 * Destroys the Animator's game object when the animator enters any state this behaviour is
 * attached to.
 */
using UnityEngine;

namespace Assets.Animations.AnimationControllers.Scripts {
	public class Destroy : StateMachineBehaviour {
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { 
			Object.Destroy(animator.gameObject);
		}
	}
}
