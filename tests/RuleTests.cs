/*
 * Checks the conditions around firing, gun timing and spawning on the GameScene setup, setting
 * readiness, temperature and spawner timers directly and counting shots and clones after fixed
 * numbers of 0.02 s frames.
 */
using System.Linq;
using Assets.Scripts.Behaviors;
using UnityEngine;
using Xunit;

namespace Tests {
    // The rules and branches that the gameplay rests on.
    public class RuleTests : GameScene {
        [Fact]
        public void ShipFiresOnlyWhenAllGunsAreReadyAndNotTooHot() {
            Input.buttons.Add("Fire1");
            // One gun not ready is enough to stop the whole volley.
            Find<Weapon>("Starboard Gun3").readyToFire = false;
            Engine.Frame();
            Assert.Empty(Engine.All<PlayerShotCollisionHandler>());
            Find<Weapon>("Starboard Gun3").readyToFire = true;
            // At 80 the guns are too hot to fire; one frame later the temperature is 79.6, a
            // cooling of 0.4 per frame, 20 a second.
            player.temperature = 80;
            Engine.Frame();
            Assert.Empty(Engine.All<PlayerShotCollisionHandler>());
            Assert.Equal(79.6, player.temperature, 3);
            Input.buttons.Clear();
            // 250 frames would cool 100 degrees, more than the 79.6 left, so the temperature is
            // expected to stop at 0.
            Engine.Run(5);
            Assert.Equal(0, player.temperature);
        }

        [Fact]
        public void GunWaitsFireDelayBetweenShotsAndBurstDelayAfterABurst() {
            var gun = Find<Weapon>("Port Gun");
            gun.burstDelay = 0.5f;
            for (var shot = 1; shot <= gun.burstSize; shot++) {
                gun.Fire();
                // The second Fire in the same frame must add no shot, so the count grows by one
                // each round.
                gun.Fire();
                Assert.Equal(shot, Engine.All<PlayerShotCollisionHandler>().Count);
                // Just short of fireDelay the gun is still not ready; one frame more makes it
                // ready, except after the burst's last shot, when it waits on burstDelay.
                Engine.Run(gun.fireDelay - Engine.step);
                Assert.False(gun.readyToFire);
                Engine.Frame();
                Assert.Equal(shot < gun.burstSize, gun.readyToFire);
            }
            Engine.Run(0.4f);
            Assert.True(gun.readyToFire);
        }

        [Fact]
        public void AsteroidHeadingsWidenWithTheScoreTowardTheMiddle() {
            // At score 250, an asteroid every 0.1 s over 50 frames; each must head toward x 0 or
            // straight down, and some must drift faster than 1 each way.
            GameState.score = 250;
            spawner.enemySpawnTime = 100;
            spawner.asteroidSpawnTime = 0.1f;
            spawner.enabled = true;
            Engine.Run(1);
            var asteroids = Engine.All<Asteroid>().Select(asteroid => asteroid.GetComponent<Rigidbody2D>()).ToList();
            Assert.All(asteroids, asteroid => Assert.True(asteroid.velocity.x * asteroid.transform.position.x <= 0));
            Assert.Contains(asteroids, asteroid => asteroid.velocity.x > 1);
            Assert.Contains(asteroids, asteroid => asteroid.velocity.x < -1);
        }

        [Fact]
        public void Enemy2ComesFasterAsTheScoreRises() {
            spawner.asteroidSpawnTime = 100;
            spawner.enemySpawnTime = 100;
            // Both spawn timers are pushed to 100 s, so only Enemy2 clones appear: three seconds
            // at score 0 give one, three more at maximumScore bring the total to 10-12.
            spawner.enemy2.GetComponent<Enemy>().timeTillFiring = 100;
            spawner.enabled = true;
            Engine.Run(3);
            Assert.Equal(1, Count("Enemy2(Clone)"));
            GameState.score = spawner.maximumScore;
            Engine.Run(3);
            Assert.InRange(Count("Enemy2(Clone)"), 10, 12);
        }
    }
}
