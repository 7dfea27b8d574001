/*
 * Controls the player ship. FixedUpdate steers it toward the mouse with an arrival force that
 * slows near the cursor and feeds its heading to the animator. Update cools the guns, recharges
 * the shields, and fires all six port and starboard guns together while the fire button is held.
 * Firing adds heat that grows with the current temperature and is refused if it would reach 100.
 * Shield damage from collision handlers plays a sound and loads the game-over scene once shields
 * fall below zero. Both meters are shown by scaling UI bars vertically.
 */
using Assets.Scripts.Attributes;
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.Behaviors {
	public class Player : MonoBehaviour
	{
		public float maxSpeed = 50;
		public float maxSteeringForce = 50;
		public float slowingRadius = 1;

		/// <summary>
		/// Heat on a 0 to 100 scale, where 0 is fully cooled. Pickups also lower it.
		/// </summary>
		public float temperature;
		/// <summary>
		/// Shield strength on a 0 to 100 scale, capped at 100 by RechargeShields.
		/// </summary>
		public float shields = 100;
		public float cooldownRate = 20;
		public RectTransform temperatureBar;
		public RectTransform shieldBar;
		public float maximumNormalGunHeatFactor = 2;
		public float normalGunHeat = 5;
		public float turretHeat = 20;
		public float maximumTurretHeatFactor = 2;
		public float shieldRechargeRate = 20;
		public AudioClip playerDamaged;

		Animator animator;
		Weapon turret;
		private Transform targetedEnemy;
		private float turretAngle;
		private Weapon portGun;
		private Weapon portGun2;
		private Weapon portGun3;
		Rigidbody2D rigidbody2D;

		private Weapon starboardGun;
		private Weapon starboardGun2;
		private Weapon starboardGun3;

		Vector2 CalculateArrivalSteeringForce(Vector3 target, float slowingRadius) {
			var desiredVelocity = (Vector2)(target - transform.position);
			
			if(desiredVelocity.magnitude < slowingRadius)
				desiredVelocity = desiredVelocity.normalized * maxSpeed * (desiredVelocity.magnitude / slowingRadius);
			else 
				desiredVelocity = desiredVelocity.normalized * maxSpeed;

			// The result is the correction from the current velocity to the wanted one, limited by
			// TruncateSteeringForce.
			var steeringForce = desiredVelocity - rigidbody2D.velocity;

			return TruncateSteeringForce(steeringForce);
		}

		Vector2 CalculateSeekSteeringForce(Vector3 target) {
			Vector2 desiredVelocity = (target - transform.position).normalized * maxSpeed;
			Vector2 steeringForce = desiredVelocity - rigidbody2D.velocity;

			return TruncateSteeringForce(steeringForce);
		}

		void Cooldown() {
			// Cools at cooldownRate per second, never below zero.
			temperature -= cooldownRate * Time.deltaTime;
			if(temperature < 0)
				temperature = 0;

			UpdateTemperatureBar();
		}

		public void DamageShields(float damage) {
			AudioSource.PlayClipAtPoint(playerDamaged, transform.position);
			shields -= damage;
			// Only a drop below zero ends the game: landing exactly on zero clamps nothing and
			// loads nothing.
			if(shields < 0) {
				shields = 0;
				Application.LoadLevel("GameOver");
			}

			UpdateShieldBar();
		}

		void DisableDamping() {
			rigidbody2D.drag = 0;
		}

		void EnableDamping() {
			rigidbody2D.drag = 10;
		}

		bool ExceededMaximumSpeed() {
			return rigidbody2D.velocity.magnitude >= maxSpeed;
		}

		void FixedUpdate () {
			// Converts the mouse's screen position to world space. Only its x and y matter to the
			// later distance check.
			var target = Camera.main.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, Camera.main.transform.position.z));
			var steeringForce = CalculateArrivalSteeringForce(target, slowingRadius);

			// Above maxSpeed, drag is set to 10 and only forces that reduce speed are applied.
			if(ExceededMaximumSpeed()) {
				EnableDamping();

				if(IsSlowingForce(steeringForce))
					rigidbody2D.AddForce(steeringForce, ForceMode2D.Impulse);
			} else {
				DisableDamping();
				rigidbody2D.AddForce(steeringForce, ForceMode2D.Impulse);
			}
			
			var distance = ((Vector2)transform.position - (Vector2)target);
			
			// Within 1 unit of the cursor, the animator gets a zero heading, presumably the
			// resting pose; farther out it gets the direction of motion.
			if(distance.magnitude > 1) {
				var heading = rigidbody2D.velocity.normalized;
				
				animator.SetFloat("Heading X", heading.x);
				animator.SetFloat("Heading Y", heading.y);
			} else {
				animator.SetFloat("Heading X", 0);
				animator.SetFloat("Heading Y", 0);
			}
       }
       
		private Transform GetClosestEnemy(GameObject[] enemies)
		{
			Transform bestTarget = null;
			var closestDistance = Mathf.Infinity;
			Vector3 position = transform.position;
			foreach(GameObject potentialTarget in enemies)
			{
				Vector3 directionToTarget = potentialTarget.transform.position - position;
				// Compares squared distances, which order targets the same as real distances. An
				// empty array returns null.
				var dSqrToTarget = directionToTarget.sqrMagnitude;
				if(dSqrToTarget < closestDistance)
				{
					closestDistance = dSqrToTarget;
					bestTarget = potentialTarget.transform;
				}
			}

			return bestTarget;
		}

		bool IsSlowingForce(Vector2 force) {
			// Predicts the velocity change one step of this force would cause (force / mass *
			// deltaTime) and reports whether speed would drop.
			Vector2 deltaVelocity = Time.deltaTime * force / rigidbody2D.mass;

			if((rigidbody2D.velocity + deltaVelocity).magnitude < rigidbody2D.velocity.magnitude)
				return true;

			return false;
		}

		void RechargeShields() {
			// Recharges at shieldRechargeRate per second, capped at 100.
			shields += shieldRechargeRate * Time.deltaTime;

			if(shields > 100)
				shields = 100;

			UpdateShieldBar();
		}

		// Use this for initialization
		private void Start()
		{
			portGun = transform.FindChild("Port Gun").GetComponent<Weapon>();
			portGun2 = transform.FindChild("Port Gun2").GetComponent<Weapon>();
			portGun3 = transform.FindChild("Port Gun3").GetComponent<Weapon>();
			starboardGun = transform.FindChild("Starboard Gun").GetComponent<Weapon>();
			starboardGun2 = transform.FindChild("Starboard Gun2").GetComponent<Weapon>();
			starboardGun3 = transform.FindChild("Starboard Gun3").GetComponent<Weapon>();
			turret = transform.FindChild("Turret").GetComponent<Weapon>();
			turretAngle = turret.transform.eulerAngles.z;
			animator = GetComponent<Animator>();
			// Hides the system cursor, since the mouse position is the ship's steering target.
			Cursor.visible = false;
			rigidbody2D = GetComponent<Rigidbody2D>();
			UpdateTemperatureBar();
		}

		Vector2 TruncateSteeringForce(Vector2 steering) {
			if(steering.magnitude > maxSteeringForce) {
				steering = steering.normalized * maxSteeringForce;
			}
			return steering;
		}

		// Update is called once per frame
		private void Update()
		{
			Cooldown();
			RechargeShields();

			// Fires only when all six guns are ready, so they always shoot as one volley.
			if(Input.GetButton("Fire1") && portGun.readyToFire && portGun2.readyToFire && portGun3.readyToFire && starboardGun.readyToFire && starboardGun2.readyToFire && starboardGun3.readyToFire) {				
				var percentageHeatOfGun = temperature / 100f;
				// The heat per volley grows with temperature: with the defaults it is 10 at 0, 20
				// at 50, and 30 at 100.
				var gunHeatToAdd = 2 * (normalGunHeat + maximumNormalGunHeatFactor * normalGunHeat * percentageHeatOfGun);
				// A volley that would take heat to 100 or more is skipped entirely. For example,
				// at 85 the cost is 27, and 85 is not below 73, so nothing fires.
				if(temperature < (100f - gunHeatToAdd)) {
					temperature += gunHeatToAdd;
					
					UpdateTemperatureBar();
					portGun.Fire();
					portGun2.Fire();
					portGun3.Fire();
					starboardGun.Fire();
					starboardGun2.Fire();
					starboardGun3.Fire();
				}
			}
		}

		public void UpdateShieldBar() {
			// Scales the bar's height to the shield fraction: 50 shields gives half height.
			shieldBar.localScale = new Vector3(1, shields / 100f);
		}
		
		public void UpdateTemperatureBar()
		{
			// The bar shows the remaining heat capacity, so it shrinks as temperature rises.
			temperatureBar.localScale = new Vector3(1, 1 - (temperature / 100));
		}
	}
}
