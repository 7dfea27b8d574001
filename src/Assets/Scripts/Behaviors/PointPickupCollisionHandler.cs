/*
 * When a point pickup is touched, it adds points to the score, plays a sound, lowers the player's
 * heat by bonusEnergy, and destroys the pickup's parent. Start finds the player and the delay
 * settings. Unless activeDelay is negative, it switches the collider off and the DelayedStart
 * coroutine turns it back on after the delay, so a fresh pickup cannot be collected the moment it
 * spawns.
 */
using Assets.Scripts.Behaviors;
using UnityEngine;
using System.Collections;

namespace Assets.Scripts.Behaviors {
	public class PointPickupCollisionHandler : MonoBehaviour
	{
		public AudioClip pickupSound;
		public int points = 1;
        public float bonusEnergy = 20;

        private PointPickupAttributes attributes;
        private Player player;
        private BoxCollider2D boxCollider2D;

        private IEnumerator DelayedStart()
        {
            // Waits for the pickup's activeDelay before the collider can register contacts.
            yield return new WaitForSeconds(this.attributes.activeDelay);

            this.boxCollider2D.enabled = true;
        }

		private void OnTriggerEnter2D(Collider2D otherCollider2D)
		{
			if(!enabled)
				return;

            GameState.AddPoints(points);
			
			AudioSource.PlayClipAtPoint(pickupSound, transform.position);

            // Reduces the player's temperature by the bonus, clamped at zero, then redraws the
            // bar.
            player.temperature -= bonusEnergy;
            if(player.temperature < 0)
                player.temperature = 0;
            player.UpdateTemperatureBar();

            Destroy(transform.parent.gameObject);
		}

        // Use this for initialization
        void Start()
        {
            // Requires an object named "Player" in the scene when the pickup starts.
            player = GameObject.Find("Player").GetComponent<Player>();
            attributes = GetComponentInParent<PointPickupAttributes>();

            // A delay of zero or more disables the collider at first. A negative delay leaves the
            // collider as it was and starts no coroutine.
            if(this.attributes.activeDelay > -Mathf.Epsilon) {
                // The coroutine runs only until its wait, so boxCollider2D is assigned below
                // before the coroutine resumes and uses it.
                StartCoroutine(DelayedStart());
                this.boxCollider2D = GetComponent<BoxCollider2D>();
                this.boxCollider2D.enabled = false;
            }

        }
    }
}
