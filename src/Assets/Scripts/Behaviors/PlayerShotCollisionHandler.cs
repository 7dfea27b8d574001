/*
 * On a trigger contact, nudges the struck body 0.1 units up and damages its Health if it has one.
 * It then spawns a hit effect and a dust particle at the shot, and destroys the shot's parent
 * object.
 */
using Assets.Scripts.Attributes;
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class PlayerShotCollisionHandler : MonoBehaviour
	{
		public float damage = 1;
		public Transform hitEffect;
		public Rigidbody2D dust;

		private void OnTriggerEnter2D(Collider2D other)
		{
			if(!enabled)
				return;

			var rigidbody2D = other.gameObject.GetComponentInParent<Rigidbody2D>();
			if(rigidbody2D != null)
				rigidbody2D.MovePosition(other.transform.position + new Vector3(0, 0.1f, 0));

			var health = other.gameObject.GetComponentInParent<Health>();
			// Colliders without a Health component in their parents, such as pickups, take no
			// damage but still stop the shot.
			if(health != null)
				health.Damage(damage);

            Instantiate(hitEffect, transform.position, Quaternion.identity);

            Rigidbody2D dustInstantiation = (Rigidbody2D)Instantiate(dust, transform.position, Quaternion.identity);

            // Pushes the dust backward at a tenth of the shot's velocity, so it trails behind the
            // impact.
            dustInstantiation.AddForce(-0.1f * GetComponentInParent<Rigidbody2D>().velocity, ForceMode2D.Impulse);

            // The shot's root is its parent, so this removes the whole projectile.
            Destroy(transform.parent.gameObject);
		}
	}
}
