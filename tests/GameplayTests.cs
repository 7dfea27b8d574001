/*
 * Exercises the game through the stub engine: each test inherits GameScene's loaded "Game" level
 * with the spawner off, changes input or fields, spawns prefabs, steps with Engine.Frame or
 * Engine.Run, and asserts on positions, health, clone counts and UI text. Engine.step is 0.02 s,
 * so Run(seconds) steps seconds / 0.02 frames, and the expected distances are per-second speeds
 * times that time. Destroy and LoadLevel take effect only at the end of a frame, which is why many
 * checks follow a Frame call. The tests share the engine's static state, so they run one at a
 * time.
 */
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Attributes;
using Assets.Scripts.Behaviors;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests {
    // One test for each thing the game does.
    public class GameplayTests : GameScene {
        [Fact]
        public void ShipFollowsTheMouse() {
            var animator = player.GetComponent<Animator>();
            // Pixel (600, 300) is right of the screen centre at 400 and above the starting mouse
            // height of 100, so after one frame both heading floats are expected to be positive.
            Input.mousePosition = new Vector3(600, 300, 0);
            Engine.Frame();
            Assert.True(animator.GetFloat("Heading X") > 0 && animator.GetFloat("Heading Y") > 0);
            // Two seconds is 100 frames; by then the assertions expect the ship to have settled at
            // world (26, 0) with its heading X back to 0.
            Engine.Run(2);
            Assert.Equal(26, player.transform.position.x, 1);
            Assert.Equal(0, player.transform.position.y, 1);
            Assert.Equal(0, animator.GetFloat("Heading X"));
        }

        [Fact]
        public void ShipHoldingFire1FiresItsSixGunsAndHeatsThem() {
            // Fire1 held for a single frame is expected to fire all six guns at once, raise the
            // temperature by 10 and leave the temperature bar at 0.9 of its height.
            Input.buttons.Add("Fire1");
            Engine.Frame();
            Assert.Equal(6, Engine.All<PlayerShotCollisionHandler>().Count);
            Assert.Equal(10, player.temperature, 3);
            Assert.Equal(0.9, player.temperatureBar.localScale.y, 3);
        }

        [Fact]
        public void GunPushesItsProjectileAtItsAngleWithAMuzzleFlash() {
            // One gun fired directly rather than through Fire1; its shot is expected to move at
            // speed 80 along 96 degrees, and its flash to be turned 90 degrees less, at 6.
            Find<Weapon>("Port Gun3").Fire();
            var shot = Engine.All<PlayerShotCollisionHandler>().Single().GetComponentInParent<Rigidbody2D>();
            Assert.Equal(80 * Mathf.Cos(96 * Mathf.Deg2Rad), shot.velocity.x, 3);
            Assert.Equal(80 * Mathf.Sin(96 * Mathf.Deg2Rad), shot.velocity.y, 3);
            Assert.Equal(96, shot.transform.eulerAngles.z, 2);
            Assert.Equal(6, GameObject.Find("Muzzle Flash(Clone)").transform.eulerAngles.z, 2);
        }

        [Fact]
        public void PlayerShotNudgesAndDamagesWhatItHitsAndIsDestroyed() {
            var asteroid = Spawn(spawner.asteroid, 6, 10);
            float damage = 0;
            // The Damaged event reports the amount, captured here to check that the shot deals 1.
            asteroid.GetComponent<GameObjectEventManager>().Damaged += (sender, e) => damage = e.Damage;
            // The shot starts 5 units below and rises at 50 units a second; Run(0.1f) is 5 frames,
            // 5 units of travel, enough to reach the asteroid at y 10, which is expected to be
            // pushed up 0.1 and lose 1 of its 10 health.
            Spawn(Find<Weapon>("Port Gun").projectile, 6, 5).velocity = new Vector2(0, 50);
            Engine.Run(0.1f);
            Assert.Equal(1, damage);
            Assert.Equal(9, asteroid.GetComponent<Health>().CurrentHealth);
            Assert.Equal(10.1, asteroid.transform.position.y, 3);
            Assert.Empty(Engine.All<PlayerShotCollisionHandler>());
            Assert.Equal(1, Count("Hit Effect(Clone)"));
            Assert.Equal(-5, Find<Rigidbody2D>("Dust(Clone)").velocity.y, 3);
        }

        [Fact]
        public void SpawnerSendsAsteroidsSizedAndWithHealthBetweenTheirBounds() {
            // A 100 s enemy timer keeps enemies out of the 55 frames of Run(1.1f), leaving exactly
            // one asteroid to inspect.
            spawner.enemySpawnTime = 100;
            spawner.enabled = true;
            Engine.Run(1.1f);
            var asteroid = Engine.All<Asteroid>().Single().GetComponent<Rigidbody2D>();
            var size = asteroid.transform.localScale.x;
            // Maps size 1..3 onto 0..1; for size 2 it is 0.5, giving max health 15 and a downward
            // speed of 15 + 0.5 * 20 = 25.
            var variation = (size - 1) / 2;
            var health = asteroid.GetComponent<Health>();
            Assert.InRange(size, 1, 3);
            Assert.Equal(10 + variation * 10, health.maxHealth, 3);
            Assert.Equal(health.maxHealth, health.CurrentHealth);
            Assert.InRange(asteroid.transform.position.x, -33.75, 45.75);
            Assert.InRange(asteroid.transform.position.y, 35, 40);
            Assert.Equal(0, asteroid.velocity.x, 3);
            Assert.Equal(-(15 + (1 - variation) * 20), asteroid.velocity.y, 2);
        }

        [Fact]
        public void AsteroidShrinksWithItsHealthMayDropAPickupAndIsDestroyedWhenItRunsOut() {
            var asteroid = Spawn(spawner.asteroid, 20, 10);
            asteroid.transform.localScale = new Vector3(2, 2, 1);
            Engine.Frame();
            var health = asteroid.GetComponent<Health>();
            // Two hits of 5 use up the health, so the expected scale uses a fraction of 0.5: 2 *
            // (0.43 + 0.5 * 0.57) = 1.43, along with one pickup falling at 10.
            health.Damage(5);
            Engine.Frame();
            Assert.Equal(2 * (0.43 + 0.5 * 0.57), asteroid.transform.localScale.x, 3);
            Assert.Equal(-10, Engine.All<PointPickupAttributes>().Single().GetComponent<Rigidbody2D>().velocity.y, 3);
            // With the drop chance at 0 the killing hit adds no pickup, so the one left is the
            // first hit's.
            asteroid.GetComponent<Asteroid>().changeToDropPoints = 0;
            health.Damage(5);
            Engine.Frame();
            Assert.Empty(Engine.All<Asteroid>());
            Assert.Single(Engine.All<PointPickupAttributes>());
        }

        [Fact]
        public void SpawnerSendsEnemiesThatSeekDownAimAtTheShipAndFire() {
            // Asteroids are held off by a 100 s timer; Run(2.1f) is 105 frames, after which one
            // Enemy2 clone is expected besides the Enemy clone found below.
            spawner.asteroidSpawnTime = 100;
            spawner.enabled = true;
            Engine.Run(2.1f);
            Assert.Equal(1, Count("Enemy2(Clone)"));
            var enemy = Find<Enemy>("Enemy(Clone)");
            var toShip = player.transform.position - enemy.transform.position;
            Assert.InRange(enemy.GetComponent<Rigidbody2D>().velocity.y, -8.01, -1);
            // Atan2 gives -180..180 degrees; adding 360 and taking the remainder maps it onto
            // 0..360, as eulerAngles reports it.
            Assert.Equal((Mathf.Atan2(toShip.y, toShip.x) * Mathf.Rad2Deg + 360) % 360, enemy.transform.FindChild("Gun").eulerAngles.z, 1);
            Assert.Empty(Engine.All<EnemyShotCollisionHandler>());
            // No enemy shot exists yet, but within one more second, 50 frames, at least one is
            // expected.
            Engine.Run(1);
            Assert.NotEmpty(Engine.All<EnemyShotCollisionHandler>());
        }

        [Fact]
        public void EnemyDropsAPickupEveryHitsPerPointHitsAndExplodesWhenItsHealthRunsOut() {
            var enemy = Spawn(spawner.enemy, 20, 20);
            enemy.GetComponent<Health>().initialHealth = 7;
            Engine.Frame();
            // With 7 health, no pickup is expected through the first five hits and one after the
            // sixth; the seventh hit kills the enemy.
            for (var hit = 1; hit <= 6; hit++) {
                Assert.Empty(Engine.All<PointPickupAttributes>());
                enemy.GetComponent<Health>().Damage(1);
            }
            Assert.Single(Engine.All<PointPickupAttributes>());
            enemy.GetComponent<Health>().Damage(1);
            Engine.Frame();
            Assert.Empty(Engine.All<Enemy>());
            Assert.Equal(1, Count("Explosion(Clone)"));
            // The explosion is expected to remove itself within 0.5 s, 25 frames.
            Engine.Run(0.5f);
            Assert.Equal(0, Count("Explosion(Clone)"));
        }

        [Fact]
        public void EnemyShotDamagesWhatItCollidesWithAndIsDestroyed() {
            var asteroid = Spawn(spawner.asteroid, 20, 10);
            // The shot rises at 30 units a second from 5 below; 0.2 s is 10 frames, 6 units,
            // enough to reach the asteroid, which is expected to lose 1 health and be pushed up
            // 0.3.
            Spawn(EnemyShot, 20, 5).velocity = new Vector2(0, 30);
            Engine.Run(0.2f);
            Assert.Equal(9, asteroid.GetComponent<Health>().CurrentHealth);
            Assert.Equal(10.3, asteroid.transform.position.y, 3);
            Assert.Empty(Engine.All<EnemyShotCollisionHandler>());
        }

        [Fact]
        public void ShipRammedOrShotLosesShieldsAndShakesTheCamera() {
            // Spawned at (6, -20), where the tests expect the ship to be, the enemy rams it in the
            // next frame and is gone.
            Spawn(spawner.enemy, 6, -20);
            Engine.Frame();
            Assert.Empty(Engine.All<Enemy>());
            // Shields recharge 0.04 a frame (2 a second, as the recharge test shows), so 80.04 is
            // a 20-point ram from 100 plus one frame's recharge, and 75.08 below is 5 for the shot
            // plus another 0.04.
            Assert.Equal(80.04, player.shields, 3);
            Assert.True(Find<Shake>("Main Camera").magnitude > 0);
            Spawn(EnemyShot, 6, -20);
            Engine.Frame();
            Assert.Empty(Engine.All<EnemyShotCollisionHandler>());
            Assert.Equal(75.08, player.shields, 3);
            Assert.Equal(1, Count("Hit Effect(Clone)"));
        }

        [Fact]
        public void ShieldsRechargeAndEndTheGameOnlyBelowZero() {
            // Forty points of damage leave the bar at 0.6; one second, 50 frames, of recharge then
            // brings 60 up to 62.
            player.DamageShields(40);
            Assert.Equal(0.6, player.shieldBar.localScale.y, 3);
            Engine.Run(1);
            Assert.Equal(62, player.shields, 2);
            player.shieldRechargeRate = 0;
            // Exactly zero shields with recharge off must not end the game; only the extra point
            // below takes them under zero, and each level switch shows only after a Frame.
            player.DamageShields(player.shields);
            Engine.Frame();
            Assert.Equal("Game", Application.loadedLevelName);
            player.DamageShields(1);
            Engine.Frame();
            Assert.Equal("GameOver", Application.loadedLevelName);
        }

        [Fact]
        public void PickupIsTakenOnlyAfterItsActiveDelayAndCoolsTheGuns() {
            // Cooling is off, so the drop from 30 to 10 can only come from the pickup.
            player.cooldownRate = 0;
            player.temperature = 30;
            Spawn(spawner.asteroid.GetComponent<Asteroid>().pointPickup, 6, -20);
            // After 10 frames the pickup, though spawned on the ship, is still there; after 10
            // more it has been taken.
            Engine.Run(0.2f);
            Assert.Single(Engine.All<PointPickupAttributes>());
            Engine.Run(0.2f);
            Assert.Empty(Engine.All<PointPickupAttributes>());
            Assert.Equal("Score: 1", Find<Text>("Score").text);
            Assert.Equal(10, player.temperature, 3);
        }

        [Fact]
        public void PointsDoNotGoBelowZeroAndTheScoreShowsAfterTheGame() {
            // Points floor at zero: 3 - 5 gives 0, not -2, and the later 2 makes 2.
            GameState.AddPoints(3);
            Assert.Equal("Score: 3", Find<Text>("Score").text);
            GameState.RemovePoints(5);
            Assert.Equal("Score: 0", Find<Text>("Score").text);
            GameState.AddPoints(2);
            Engine.Load("GameOver");
            // Load builds GameOver at once; the score text is read only after one frame has run in
            // it.
            Engine.Frame();
            Assert.Equal("Score: 2", Find<Text>("Score").text);
        }

        [Fact]
        public void AnyKeyAfterTheGameRestartsItAtScoreZero() {
            GameState.AddPoints(4);
            var gameState = Find<GameState>("Game State");
            Engine.Load("GameOver");
            Engine.Frame();
            // Load destroys only objects not marked kept, and the Game State object survives as
            // the same instance.
            Assert.Same(gameState, Find<GameState>("Game State"));
            // Frame clears anyKeyDown at its end, so the key counts in the first of these 2
            // frames; the level it requests is built at that frame's end, and the second frame
            // runs in the new Game level.
            Input.anyKeyDown = true;
            Engine.Run(0.04f);
            Assert.Equal("Game", Application.loadedLevelName);
            // The restarted level holds exactly one GameState, a new one, with the score back at
            // 0.
            Assert.NotSame(gameState, Engine.All<GameState>().Single());
            Assert.Equal(0, GameState.score);
        }

        [Fact]
        public void BodyLeavingTheScreenIsDestroyed() {
            var asteroid = Spawn(spawner.asteroid, 30, 0);
            var exited = false;
            asteroid.GetComponent<GameObjectEventManager>().ScreenExited += (sender, e) => exited = true;
            // Falling at 50 units a second, the asteroid moves 40 units in 0.8 s, which is
            // expected to carry it off screen, raise ScreenExited and destroy it.
            asteroid.velocity = new Vector2(0, -50);
            Engine.Run(0.8f);
            Assert.True(exited);
            Assert.Empty(Engine.All<Asteroid>());
        }

        [Fact]
        public void ScreenBorderDestroysABodyMovingOutAndSparesOneMovingIn() {
            // Both bodies start at (30, 45); after 30 frames the one rising at 40 is expected to
            // be destroyed and the falling one kept.
            var outward = Body(40);
            var inward = Body(-40);
            Engine.Run(0.6f);
            Assert.Equal(new[] { inward }, Engine.All<Rigidbody2D>().Where(body => body.gameObject.name == "Body"));
        }

        static Rigidbody2D Body(float speed) {
            // A bare box-collider body on the enemy layer, named Body so the check can pick these
            // two out of the scene's bodies.
            var body = new GameObject("Body", typeof(BoxCollider2D)) { layer = Play.Levels.EnemyLayer }.AddComponent<Rigidbody2D>();
            body.transform.position = new Vector3(30, 45, 0);
            body.velocity = new Vector2(0, speed);
            return body;
        }

        [Fact]
        public void BackgroundsScrollDownAndTheBottomOneGoesBackOnTop() {
            var backgrounds = Engine.All<Scrolling>();
            // The first two Scrolling components in scene order are taken as the lower and upper
            // backgrounds.
            Transform lower = backgrounds[0].transform, upper = backgrounds[1].transform;
            var start = lower.position.y;
            Engine.Run(1);
            Assert.Equal(start - 10, lower.position.y, 2);
            Assert.Equal(60, upper.position.y - lower.position.y, 2);
            // Backgrounds fall 10 units a second and stay 60 apart; 5.2 s more makes 62 units in
            // all, past the 60 spacing, so the lower one is expected back above the upper, within
            // half a unit.
            Engine.Run(5.2f);
            Assert.InRange(lower.position.y - upper.position.y, 59.5, 60.5);
        }

        [Fact]
        public void CameraKeepsItsAspectRatioWithBarsAtTheSidesOrTopAndBottom() {
            var camera = Camera.main;
            // A 1000 x 600 screen is wider than 4:3, so rect.width must shrink to 0.8 (1000 * 0.8
            // / 600 = 1.333) with x offset; at 1000 x 2000 it is taller, so rect.height shrinks to
            // 0.375 instead.
            Engine.screenWidth = 1000;
            Engine.Frame();
            Assert.Equal(1.333, camera.aspect, 3);
            Assert.True(camera.rect.x > 0 && camera.rect.height == 1);
            Engine.screenHeight = 2000;
            Engine.Frame();
            Assert.Equal(1.333, camera.aspect, 3);
            Assert.True(camera.rect.y > 0 && camera.rect.width == 1);
        }

        [Fact]
        public void CameraShakeDecaysAndReturnsToItsStart() {
            var shake = Find<Shake>("Main Camera");
            // A shake of 2 with damping 5 is expected to move the camera off x 6 in one frame and
            // to be spent within 25 more, putting it back exactly at 6.
            shake.magnitude = 2;
            shake.damping = 5;
            Engine.Frame();
            Assert.NotEqual(6, shake.transform.position.x);
            Engine.Run(0.5f);
            Assert.Equal(0, shake.magnitude);
            Assert.Equal(6, shake.transform.position.x);
        }

        [Fact]
        public void ObjectTakesItsReducedSizeAtStart() {
            // A bare object with only this behaviour; after its first frame its z scale is
            // expected to be 0.5.
            var reduced = new GameObject("Effect").AddComponent<ReduceSizeOfObject>();
            Engine.Frame();
            Assert.Equal(0.5, reduced.transform.localScale.z);
        }
    }
}
