/*
 * Reacts to an asteroid's damage and depletion events. Each hit may drop a point pickup pushed
 * downward and, a frame later, shrinks the asteroid in proportion to its remaining health.
 * Depletion destroys it. Start records the spawn scale and subscribes to the sibling event
 * manager, and Resize relies on that scale and on the sibling Health component.
 */
using System;
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class Asteroid : MonoBehaviour
	{
		public float minimumSize = 0.43f;
		public int points = 1;
		public Rigidbody2D pointPickup;
		public float pointPickupSpeed = 10f;
        public float changeToDropPoints = 100f;

        private GameObjectEventManager gameObjectEventManager;
		private Health health;
		private Vector2 initialScale;

		private void Damaged(object sender, DamageArgs e)
		{
			StartCoroutine(Resize());

            // changeToDropPoints is a percentage: 100 gives 1.0, and since Random.value never
            // exceeds 1, every hit drops a pickup.
            float chanceToDrop = this.changeToDropPoints / 100;
            if (UnityEngine.Random.value <= chanceToDrop)
            {
                Rigidbody2D newPointPickup = (Rigidbody2D)Instantiate(this.pointPickup, this.transform.position, Quaternion.identity);
                // A heading of 3π/2 gives the direction (0, -1), so the pickup is pushed straight
                // down.
                float heading = (float)Math.PI*3.0f/2.0f;
                Vector2 force = new Vector2(Mathf.Cos(heading), Mathf.Sin(heading)) * this.pointPickupSpeed;
                newPointPickup.AddForce(force, ForceMode2D.Impulse);
            }
		}

		private void HealthDepleted(object sender, EventArgs e)
		{
			Destroy(gameObject);
		}

		private IEnumerator Resize()
		{
			yield return null;

			// For example, with minimumSize 0.43 at half health the factor is 0.43 + 0.5 * 0.57 =
			// 0.715 of the spawn scale, and at zero health it is 0.43.
			transform.localScale = initialScale * (minimumSize + (health.CurrentHealth / health.maxHealth) * (1 - minimumSize));
		}

		// Use this for initialization
		private void Start()
		{
			// This runs after the spawner has set the random size, so that size is the base for
			// later shrinking.
			initialScale = transform.localScale;
            this.gameObjectEventManager = GetComponent<GameObjectEventManager>();
            this.gameObjectEventManager.Damaged += new EventHandler<DamageArgs>(this.Damaged);
            this.gameObjectEventManager.HealthDepleted += new EventHandler(this.HealthDepleted);
            this.health = GetComponent<Health>();
		}
	}
}
