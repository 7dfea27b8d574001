/*
 * Drives an enemy ship that steers straight down at up to maxSpeed while its gun turns toward the
 * player and, after timeTillFiring seconds, fires whenever ready. Start subscribes to the event
 * manager. Each hit adds to a hit counter in GameState shared by all enemies, and every
 * hitsPerPoint hits drops a downward-pushed point pickup. Depletion spawns an explosion and
 * destroys the ship. FixedUpdate computes a truncated seek force, applies it freely below top
 * speed, and above top speed raises drag and applies it only when it slows the ship.
 */
using UnityEngine;
using System.Collections;
using Assets.Scripts.Attributes;
using Assets.Scripts.Behaviors;
using Assets.Scripts.Events;
using System;

namespace Assets.Scripts.Behaviors {
	public class Enemy : MonoBehaviour {
		public float minimumSize = 0.43f;
		public float maxSpeed = 50;
		public float maxSteeringForce = 50;
		public Transform explosion;
		public float timeTillFiring = 5f;
		public Rigidbody2D pointPickup;
		public float pointPickupSpeed = 10;

        bool firing;
        GameObjectEventManager gameObjectEventManager;
		Weapon gun;
		Transform player;
        Rigidbody2D rigidbody2D;

        void Damaged(object sender, DamageArgs e) {
            // The counter is static, so hits on different enemies add up toward the same pickup
            // drop.
            GameState.shotsHit++;
            if(GameState.shotsHit >= GameState.hitsPerPoint) {
                GameState.shotsHit = 0;
                Rigidbody2D newPointPickup = (Rigidbody2D)Instantiate(pointPickup, transform.position, Quaternion.identity);
                // A heading of 3π/2 points along (0, -1), so the pickup is pushed straight down.
                float heading = (float)Math.PI*3.0f/2.0f;
                Vector2 force = new Vector2(Mathf.Cos(heading), Mathf.Sin(heading)) * this.pointPickupSpeed;
                newPointPickup.AddForce(force, ForceMode2D.Impulse);
            }
        }

        void HealthDepleted(object sender, EventArgs e) {
			Instantiate(explosion, transform.position, Quaternion.identity);
			Destroy(gameObject);
        }

		Vector2 CalculateSeekSteeringForce(Vector3 target) {
			Vector2 desiredVelocity = (target - transform.position).normalized * maxSpeed;
			// Steering is the difference between the wanted velocity and the current one, so it
			// falls to zero once the ship moves at maxSpeed toward the target.
			Vector2 steeringForce = desiredVelocity - rigidbody2D.velocity;

			return TruncateSteeringForce(steeringForce);
		}

		void EnableDamping() {
			rigidbody2D.drag = 10;
		}

		void DisableDamping() {
			rigidbody2D.drag = 0;
		}

		bool ExceededMaximumSpeed() {
			return rigidbody2D.velocity.magnitude >= maxSpeed;
		}

		bool IsSlowingForce(Vector2 force) {
			// Predicts the velocity change one step of this force would cause (force / mass *
			// deltaTime) and reports whether the resulting speed is lower than now.
			Vector2 deltaVelocity = Time.deltaTime * force / rigidbody2D.mass;

			if((rigidbody2D.velocity + deltaVelocity).magnitude < rigidbody2D.velocity.magnitude)
				return true;

			return false;
		}

		// Use this for initialization
		void Start () {
            gameObjectEventManager = GetComponent<GameObjectEventManager>();
            gameObjectEventManager.Damaged += Damaged;
            gameObjectEventManager.HealthDepleted += HealthDepleted;
            
			rigidbody2D = GetComponent<Rigidbody2D>();
			gun = transform.FindChild("Gun").GetComponent<Weapon>();
			// Requires an object named "Player" in the scene when the enemy starts.
			player = GameObject.Find("Player").transform;

            StartCoroutine(StartFiring());
		}

		IEnumerator StartFiring() {
			// Holding fire for timeTillFiring seconds gives the player time before a new enemy
			// shoots.
			yield return new WaitForSeconds(timeTillFiring);
			firing = true;
		}

		void FixedUpdate () {
			// The target stays at the ship's own x and y = -100, so the seek force points straight
			// down.
			Vector3 target = new Vector3(transform.position.x, -100);
			Vector2 steeringForce = CalculateSeekSteeringForce(target);

			// Above maxSpeed, drag is set to 10 and only forces that reduce speed are applied, so
			// the ship cannot be pushed faster.
			if(ExceededMaximumSpeed()) {
				EnableDamping();

				if(IsSlowingForce(steeringForce))
					rigidbody2D.AddForce(steeringForce, ForceMode2D.Impulse);
			} else {
				DisableDamping();
				rigidbody2D.AddForce(steeringForce, ForceMode2D.Impulse);
			}
		}

		Vector2 TruncateSteeringForce(Vector2 steering) {
			if(steering.magnitude > maxSteeringForce) {
				// For example, with maxSteeringForce 50 a force of (60, 80), magnitude 100,
				// becomes (30, 40).
				steering = steering.normalized * maxSteeringForce;
			}
			return steering;
		}

		void Update () {
			var directionTowardsPlayer = (Vector2)(player.position - transform.position).normalized;
			// Atan2 gives the angle to the player in radians, which is turned into a rotation
			// about Z so the gun faces the player.
			gun.transform.localRotation = Quaternion.AngleAxis(Mathf.Atan2(directionTowardsPlayer.y, directionTowardsPlayer.x) * Mathf.Rad2Deg, Vector3.forward );

			if(firing && gun.readyToFire) {
				gun.Fire();
			}          
		}
	}
}
