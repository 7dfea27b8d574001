/*
 * On a physics collision, nudges the struck body 0.3 units up, damages its Health if it has one,
 * and destroys this shot's parent object.
 */
using Assets.Scripts.Attributes;
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class EnemyShotCollisionHandler : MonoBehaviour
	{
		public float damage = 1;

		private void OnCollisionEnter2D(Collision2D collision)
		{
			// Unity still sends collision messages to a disabled behaviour, so this check is what
			// switches the handler off.
			if(!enabled)
				return;

			var rigidbody2D = collision.gameObject.GetComponentInParent<Rigidbody2D>();
			if(rigidbody2D != null) {
				rigidbody2D.MovePosition(collision.transform.position + new Vector3(0, 0.3f, 0));
			}

			var health = collision.gameObject.GetComponentInParent<Health>();
            if (health != null)
                health.Damage(damage);

            // The shot's root is this object's parent, so destroying the parent removes the whole
            // shot.
            Destroy(transform.parent.gameObject);
        }
	}
}
