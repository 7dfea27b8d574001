/*
 * Tracks hit points that start at initialHealth and, on each Damage call, reports the hit and
 * then, once health reaches about zero, reports depletion through the parent event manager.
 */
using UnityEngine;
using Assets.Scripts.Behaviors;
using Assets.Scripts.Events;

namespace Assets.Scripts.Attributes {
	[RequireComponent(typeof(GameObjectEventManager))]
	public class Health : MonoBehaviour {
		public float maxHealth = 10;
		public float initialHealth = 10;
		float currentHealth;
		GameObjectEventManager gameObjectEventManager;

		public float CurrentHealth { 
			get { return currentHealth; }
		}

		public void Damage(float damage) {
			currentHealth -= damage;
			gameObjectEventManager.OnDamaged(new DamageArgs(damage));
			
			// Zero or negative health counts as depleted, and depletion is raised again on every
			// later hit, not only the first.
			if(currentHealth <= Mathf.Epsilon)
				gameObjectEventManager.OnHealthDepleted();
		}

		// Use this for initialization
		void Start () {
			currentHealth = initialHealth;
			gameObjectEventManager = GetComponentInParent<GameObjectEventManager>();
		}
	}
}
