/*
 * Handles trigger contacts on the player. An enemy shot spawns its hit effect. An enemy or enemy
 * shot shakes the camera, damages the shields by the ShieldDamager amount found on it, and
 * destroys the toucher's parent object.
 */
using Assets.Scripts.Attributes;
using UnityEngine;

namespace Assets.Scripts.Behaviors {
	public class PlayerCollisionHandler : MonoBehaviour
	{
		public Shake camera;

		private Player player;

		private void OnTriggerEnter2D(Collider2D other)
		{
			if(!enabled)
				return;

			if(other.gameObject.CompareTag("Enemy Shot")) {
				var shot = other.gameObject.GetComponentInParent<Shot>();
				// The hit effect comes from the Shot component on the shot or one of its parents.
				Instantiate(shot.hitEffect, transform.position, Quaternion.identity);
			}

			if(other.gameObject.CompareTag("Enemy") || other.gameObject.CompareTag("Enemy Shot")) {
				// Sets the shake strength and damping for this hit on the Shake component.
				camera.magnitude = 2;
				camera.damping = 5;
				var shieldDamager = other.gameObject.GetComponentInParent<ShieldDamager>();
				player.DamageShields(shieldDamager.damage);
				// Destroys the parent, not the collider's own object, so the whole enemy or shot
				// is removed.
				Destroy(other.transform.parent.gameObject);
			}
		}

		// Use this for initialization
		private void Start()
		{
			player = GetComponentInParent<Player>();
		}
	}
}
