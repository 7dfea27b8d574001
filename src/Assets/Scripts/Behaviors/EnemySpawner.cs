/*
 * Spawns three kinds of objects at random x positions along startY. Asteroids come from one
 * coroutine every asteroidSpawnTime, and the first enemy type comes from another every
 * enemySpawnTime. The second enemy type spawns from Update at an interval that shrinks as
 * GameState's score rises. One random value per asteroid sets its size, speed and health together.
 * Its heading spread widens with score.
 */
using System.Collections;
using Assets.Scripts.Attributes;
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class EnemySpawner : MonoBehaviour
	{
		public float asteroidSlowestSpeed = 15;
		public float asteroidFastestSpeed = 35;
		public Rigidbody2D asteroid;
		public float asteroidSpawnTime = 1;

		public float asteroidMinimumSize = 1;
		public float asteroidMaximumSize = 3;

		public float asteroidMinimumHealth = 10;
		public float asteroidMaximumHealth = 20;

        public Rigidbody2D enemy;
		public float enemySpawnTime = 2;

        public Rigidbody2D enemy2;
        public float enemy2SlowestSpawnRate = 2f;
        public float enemy2FastestSpawnRate = 0.3f;
        public int maximumScore = 10;
        private float enemy2SpawnTime;

		public float minimumX = -33.75f;
		public float maximumX = 45.75f;
		public float startY = 40;

		private IEnumerator SpawnAsteroid()
		{
			while(true)
			{
				yield return new WaitForSeconds(asteroidSpawnTime);

				// Coroutines keep running when the component is disabled, so this loop pauses
				// spawning each frame until it is enabled again.
				while(!enabled)
					yield return 0;

				// Picks an x uniformly in [minimumX, maximumX] and places the object at z = -1.
				var position = new Vector3(minimumX + Random.value * (maximumX - minimumX), startY, -1);
				var asteroidRigidbody2D = (Rigidbody2D)Instantiate(asteroid, position, Quaternion.identity);
				var asteroidTransform = asteroidRigidbody2D.GetComponent<Transform>();

				// The same variation sets size, speed and health, so larger asteroids are slower
				// and tougher.
				var variation = Random.value;

				var size = asteroidMinimumSize + variation * (asteroidMaximumSize - asteroidMinimumSize);
				asteroidTransform.localScale = new Vector3(size, size, 1);

                // At score 0 the lower heading bound is 3π/2 (straight down), and at score 250 it
                // is 5π/4. From score 437.5 upward it is clamped at π + π/16.
                float intensityHeadingMin = (float)((3.0f * System.Math.PI / 2.0f) - (System.Math.PI / 2.0f) * (GameState.score / 500.0f));
                if(intensityHeadingMin < ((float)System.Math.PI + (float)System.Math.PI / 16.0f))
                    intensityHeadingMin = (float)System.Math.PI + (float)System.Math.PI / 16.0f;
                // Asteroids on the left half get no leftward headings, so they move only down or
                // down-right.
                if(position.x < 0)
                    intensityHeadingMin = (float)((3.0f * System.Math.PI) / 2.0f);

                float intensityHeadingMax = (float)((3.0f * System.Math.PI / 2.0f) + (System.Math.PI / 2.0f) * (GameState.score / 500.0f));
                if(intensityHeadingMax > ((float)(2.0 * System.Math.PI) - (float)(System.Math.PI / 16.0f)))
                    intensityHeadingMax = (float)((2.0f * System.Math.PI) - (float)(System.Math.PI / 16.0f));
                // Likewise, asteroids on the right half move only down or down-left, so asteroids
                // never drift toward the nearer side edge.
                if(position.x > 0)
                    intensityHeadingMax = (float)((3.0f * System.Math.PI) / 2.0f);

				// Speed runs opposite to size: variation 0 gives the fastest speed, 35, and
				// variation 1 the slowest, 15.
				var speed = asteroidSlowestSpeed + (1 - variation) * (asteroidFastestSpeed - asteroidSlowestSpeed);
				var heading = intensityHeadingMin + Random.value * (intensityHeadingMax - intensityHeadingMin);
				var velocity = new Vector2(Mathf.Cos(heading), Mathf.Sin(heading)) * speed;
				// Applied as a single impulse, so the resulting speed also depends on the
				// asteroid's mass.
				asteroidRigidbody2D.AddForce(velocity, ForceMode2D.Impulse);

				var asteroidHealth = asteroidRigidbody2D.GetComponent<Health>();
				// For example, variation 0.5 gives 15 health. It is written before the asteroid's
				// Health.Start runs, so Start picks it up as the starting value.
				var health = asteroidMinimumHealth + variation * (asteroidMaximumHealth - asteroidMinimumHealth);
				asteroidHealth.maxHealth = health;
				asteroidHealth.initialHealth = health;
			}
		}

		private IEnumerator SpawnEnemy()
		{
			while(true)
			{
				yield return new WaitForSeconds(enemySpawnTime);

				while(!enabled)
					yield return 0;

				var position = new Vector3(minimumX + Random.value * (maximumX - minimumX), startY, -1);
				Instantiate(enemy, position, Quaternion.identity);
			}
		}

		// Use this for initialization
		private void Start()
		{
			StartCoroutine(SpawnEnemy());
			StartCoroutine(SpawnAsteroid());
		}

		private void Update() {
            // The timer is reset to zero on each spawn, so time past the interval is dropped
            // rather than carried over.
            this.enemy2SpawnTime += Time.deltaTime;

            // With maximumScore 10 and score 5 the fraction is 0.5, and the interval is Lerp(0.3,
            // 2, 0.5) = 1.15 seconds. At score 10 or above it is 0.3 seconds.
            float scoreLeftFraction = 1 - ((float)GameState.score / this.maximumScore);
            if(scoreLeftFraction > 1f)
                scoreLeftFraction = 1f;
            else if(scoreLeftFraction < 0f)
                scoreLeftFraction = 0f;

            float spawnInterval = Mathf.Lerp(this.enemy2FastestSpawnRate, this.enemy2SlowestSpawnRate, scoreLeftFraction);

            if (this.enemy2SpawnTime >= spawnInterval) {
                this.enemy2SpawnTime = 0;
                var position = new Vector3(minimumX + Random.value * (maximumX - minimumX), startY, -1);
                Instantiate(enemy2, position, Quaternion.identity);
            }
		}
	}
}
