/*
 * Builds the game's scenes in code. Register stores a builder for each level name in Engine.levels
 * and sets which physics layers may collide, and each builder creates the camera, UI text, player,
 * spawner, screen bounds and backgrounds as fresh GameObjects. Shots, enemies, asteroids, pickups
 * and effects are assembled from the helpers Body, Part, Collider and Effect, then handed to
 * Engine.Prefab so they stay out of the scene and serve only as templates referenced by weapons,
 * spawners and handlers. Colliders sit on child objects that carry the layer, so the pairs enabled
 * in Register decide what can hit what.
 */
using Assets.Animations.AnimationControllers.Scripts;
using Assets.Scripts;
using Assets.Scripts.Attributes;
using Assets.Scripts.Behaviors;
using UnityEngine;
using UnityEngine.UI;

namespace Play {
    // The game's two levels, "Game" and "GameOver", built as the scenes hold them; art is left blank.
    public static class Levels {
        /// <summary>
        /// Layers 8 to 15 are given out by Collider and Box below; every other layer number, 0
        /// included, meets nothing once Register has run.
        /// </summary>
        public const int PlayerLayer = 8, PlayerShotLayer = 9, EnemyLayer = 10, EnemyShotLayer = 11,
            AsteroidLayer = 12, PickupLayer = 13, BoundsLayer = 14, ScreenLayer = 15;

        // The layers that meet; all other pairs are kept apart.
        static readonly int[,] meeting = {
            { PlayerLayer, EnemyLayer }, { PlayerLayer, EnemyShotLayer }, { PlayerLayer, AsteroidLayer }, { PlayerLayer, PickupLayer },
            { PlayerShotLayer, EnemyLayer }, { PlayerShotLayer, AsteroidLayer }, { EnemyShotLayer, AsteroidLayer },
            { ScreenLayer, EnemyLayer }, { ScreenLayer, EnemyShotLayer }, { ScreenLayer, AsteroidLayer }, { ScreenLayer, BoundsLayer }
        };

        public static void Register() {
            Engine.levels["Game"] = Game;
            Engine.levels["GameOver"] = GameOver;
            // Every pair is first set to ignore, a layer with itself included; b starts at a
            // because one call covers both orders of a pair.
            for (var a = 0; a < 32; a++) {
                for (var b = a; b < 32; b++) {
                    Physics2D.IgnoreLayerCollision(a, b);
                }
            }
            // Then only the pairs in meeting are switched back on, so a player shot (9) hits an
            // enemy (10), while two enemies pass through each other because 10 with 10 stays
            // ignored.
            for (var i = 0; i < meeting.GetLength(0); i++) {
                Physics2D.IgnoreLayerCollision(meeting[i, 0], meeting[i, 1], false);
            }
        }

        static void Game() {
            var view = new GameObject("Main Camera") { tag = "MainCamera" };
            view.transform.position = new Vector3(6, 0, -10);
            var camera = view.AddComponent<Camera>();
            // Half-height 30 makes the view 60 tall; on the stub's 800 x 600 screen the aspect is
            // 4/3, so it is 80 wide, the size of the Screen box and of each background.
            camera.orthographicSize = 30;
            var shake = view.AddComponent<Shake>();
            shake.magnitude = 0;
            view.AddComponent<MaintainAspectRatio>().letterboxCamera = new GameObject("Letterbox Camera").AddComponent<Camera>();
            new GameObject("Game State").AddComponent<GameState>();
            // typeof(RectTransform) takes the place of the default Transform; Program's report
            // finds this object by the name Score to read its text.
            new GameObject("Score", typeof(RectTransform), typeof(Text)).GetComponent<Text>().text = "Score: 0";
            // Ship hands this Shake to the handler on the player's collider; the returned Player
            // is not kept here.
            Ship(shake);

            var spawner = new GameObject("Enemy Spawner").AddComponent<EnemySpawner>();
            // One pickup prefab is shared by the asteroid and both enemy kinds; Enemy2 gets speed
            // 14 and health 6 against 8 and 3.
            var pickup = Pickup();
            spawner.asteroid = Asteroid(pickup);
            spawner.enemy = Enemy("Enemy", pickup, 8, 3);
            spawner.enemy2 = Enemy("Enemy2", pickup, 14, 6);

            // The Screen box spans x -34 to 46 and y -30 to 30; each border is 30 thick and starts
            // at a screen edge, e.g. the top one, centred at y 45, covers y 30 to 60, and the left
            // one covers x -64 to -34.
            Box("Screen", ScreenLayer, 6, 0, 80, 60).AddComponent<Screen>();
            Box("Top Border", ScreenLayer, 6, 45, 120, 30).AddComponent<ScreenBorder>().direction = new Vector2(0, 1);
            Box("Bottom Border", ScreenLayer, 6, -45, 120, 30).AddComponent<ScreenBorder>().direction = new Vector2(0, -1);
            Box("Left Border", ScreenLayer, -49, 0, 30, 120).AddComponent<ScreenBorder>().direction = new Vector2(-1, 0);
            Box("Right Border", ScreenLayer, 61, 0, 30, 120).AddComponent<ScreenBorder>().direction = new Vector2(1, 0);

            // Two 60-tall backgrounds at y 0 and 60 sit edge to edge at x 6, like the Screen box,
            // and are linked to each other as previous and next.
            var lower = Background(camera, 0);
            var upper = Background(camera, 60);
            lower.previousBackground = upper;
            upper.nextBackground = lower;
        }

        static void GameOver() {
            new GameObject("Score", typeof(RectTransform), typeof(Text), typeof(Score));
            new GameObject("Game Over").AddComponent<GameOver>();
        }

        public static Player Ship(Shake shake) {
            var ship = new GameObject("Player");
            ship.transform.position = new Vector3(6, -20, 0);
            ship.AddComponent<Rigidbody2D>();
            ship.AddComponent<Animator>();
            var player = ship.AddComponent<Player>();
            var shot = PlayerShot();
            // One muzzle flash prefab is shared by all seven guns.
            var muzzleFlash = Effect("Muzzle Flash", 0.1f).transform;
            string[] guns = { "Port Gun", "Port Gun2", "Port Gun3", "Starboard Gun", "Starboard Gun2", "Starboard Gun3", "Turret" };
            for (var i = 0; i < guns.Length; i++) {
                // Indices 0 to 2 are port (side -1), 3 to 5 starboard (side 1) and 6 the turret
                // (side 0).
                var side = i < 3 ? -1 : i < 6 ? 1 : 0;
                // Guns are placed on layer 0, which Register leaves meeting no layer.
                var gun = Part(ship, guns[i], 0).AddComponent<Weapon>();
                // Offsets grow outward with i % 3: i 0 sits at x -1, i 2 at -3, i 5 at 3, and the
                // turret at 0.
                gun.transform.localPosition = new Vector3(side * (1 + i % 3), 0, 0);
                // Angles start at 90 and change by 3 degrees per step: i 2 gets 96, i 5 gets 84,
                // the turret 90, so the two sides tilt in opposite directions.
                gun.transform.localRotation = Quaternion.AngleAxis(90 - side * 3 * (i % 3), Vector3.forward);
                gun.projectile = shot;
                gun.muzzleFlash = muzzleFlash;
                gun.burstSize = 3;
                gun.fireDelay = 0.1f;
                gun.burstDelay = 0.3f;
            }
            // The player's hit box is a 3 by 3 trigger on a child, and it is that child's handler
            // that receives the Shake.
            Collider(ship, PlayerLayer, 3, true).AddComponent<PlayerCollisionHandler>().camera = shake;
            player.shieldRechargeRate = 2;
            player.shieldBar = (RectTransform)new GameObject("Shield Bar", typeof(RectTransform)).transform;
            player.temperatureBar = (RectTransform)new GameObject("Temperature Bar", typeof(RectTransform)).transform;
            return player;
        }

        public static Rigidbody2D PlayerShot() {
            var shot = Body("Player Shot", 0);
            shot.gameObject.AddComponent<DestroyedOnScreenExit>();
            // Two colliders: the Bounds one meets only the Screen layer, the PlayerShot one meets
            // enemies and asteroids.
            Collider(shot.gameObject, BoundsLayer, 0.5f, true);
            var handler = Collider(shot.gameObject, PlayerShotLayer, 0.5f, true).AddComponent<PlayerShotCollisionHandler>();
            handler.hitEffect = Effect("Hit Effect", 0.2f).transform;
            handler.hitEffect.gameObject.AddComponent<ReduceSizeOfObject>();
            handler.dust = Effect("Dust", 0.5f).AddComponent<Rigidbody2D>();
            // Prefab takes the shot and its child colliders out of the scene, so only its clones
            // take part in play.
            return Engine.Prefab(shot);
        }

        public static Rigidbody2D EnemyShot() {
            var shot = Body("Enemy Shot", 5);
            shot.gameObject.AddComponent<Shot>().hitEffect = Effect("Hit Effect", 0.2f).transform;
            shot.gameObject.AddComponent<DestroyedOnScreenExit>();
            // Unlike the player shot, this collider is solid rather than a trigger, and there is
            // no separate Bounds collider, since EnemyShotLayer itself meets the Screen.
            var collider = Collider(shot.gameObject, EnemyShotLayer, 0.5f, false);
            // The tag goes on the collider child, not on the body.
            collider.tag = "Enemy Shot";
            collider.AddComponent<EnemyShotCollisionHandler>();
            return Engine.Prefab(shot);
        }

        public static Rigidbody2D Asteroid(Rigidbody2D pickup) {
            var asteroid = Body("Asteroid", 10);
            asteroid.gameObject.AddComponent<Health>();
            asteroid.gameObject.AddComponent<DestroyedOnScreenExit>();
            asteroid.gameObject.AddComponent<Asteroid>().pointPickup = pickup;
            // A 2 by 2 solid box tagged Enemy, like the enemies' colliders.
            Collider(asteroid.gameObject, AsteroidLayer, 2, false).tag = "Enemy";
            return Engine.Prefab(asteroid);
        }

        public static Rigidbody2D Enemy(string name, Rigidbody2D pickup, float maxSpeed, float health) {
            var body = Body(name, 20);
            body.gameObject.AddComponent<Health>().initialHealth = health;
            body.gameObject.AddComponent<DestroyedOnScreenExit>();
            var enemy = body.gameObject.AddComponent<Enemy>();
            enemy.maxSpeed = maxSpeed;
            enemy.maxSteeringForce = 2;
            enemy.timeTillFiring = 1;
            enemy.pointPickup = pickup;
            enemy.explosion = Effect("Explosion", 0.5f).transform;
            Collider(body.gameObject, EnemyLayer, 3, false).tag = "Enemy";
            var gun = Part(body.gameObject, "Gun", 0).AddComponent<Weapon>();
            gun.transform.localPosition = new Vector3(0, -2, 0);
            // Each Enemy call builds its own enemy-shot prefab, so Enemy and Enemy2 do not share
            // one.
            gun.projectile = EnemyShot();
            gun.muzzleVelocity = 25;
            gun.burstDelay = 2;
            return Engine.Prefab(body);
        }

        public static Rigidbody2D Pickup() {
            var pickup = Body("Point Pickup", 0);
            pickup.gameObject.AddComponent<PointPickupAttributes>();
            pickup.gameObject.AddComponent<DestroyedOnScreenExit>();
            // The 1 by 1 Bounds collider meets only the Screen; the larger 1.5 trigger on
            // PickupLayer is the one the player meets.
            Collider(pickup.gameObject, BoundsLayer, 1, true);
            Collider(pickup.gameObject, PickupLayer, 1.5f, true).AddComponent<PointPickupCollisionHandler>();
            return Engine.Prefab(pickup);
        }

        // A prefab whose Animator, once its clip has run, enters the state that destroys it.
        public static GameObject Effect(string name, float clipLength) {
            // The object leaves the scene before the Animator is added, so the effect neither
            // updates nor reaches its end state until a clone is made.
            var animator = Engine.Prefab(new GameObject(name)).AddComponent<Animator>();
            animator.clipLength = clipLength;
            animator.behaviours.Add(new Destroy());
            return animator.gameObject;
        }

        // A body kept as a prefab once its parts are added; damage above 0 makes it a ShieldDamager.
        static Rigidbody2D Body(string name, float damage) {
            var body = new GameObject(name).AddComponent<Rigidbody2D>();
            if (damage > 0) {
                body.gameObject.AddComponent<ShieldDamager>().damage = damage;
            }
            return body;
        }

        static GameObject Part(GameObject parent, string name, int layer) {
            var part = new GameObject(name) { layer = layer };
            // Setting the parent keeps the world position, so localPosition is reset afterwards to
            // place the part at the parent's origin.
            part.transform.parent = parent.transform;
            part.transform.localPosition = new Vector3();
            return part;
        }

        static GameObject Collider(GameObject parent, int layer, float size, bool trigger) {
            // The collider lives on a child named Collider; the child is returned so callers tag
            // it or add handlers to it.
            var collider = Part(parent, "Collider", layer).AddComponent<BoxCollider2D>();
            collider.size = new Vector2(size, size);
            collider.isTrigger = trigger;
            return collider.gameObject;
        }

        static GameObject Box(string name, int layer, float x, float y, float width, float height) {
            // A box has no parent, so its position is in world space, and every box is a trigger.
            var box = new GameObject(name) { layer = layer };
            box.transform.position = new Vector3(x, y, 0);
            var collider = box.AddComponent<BoxCollider2D>();
            collider.size = new Vector2(width, height);
            collider.isTrigger = true;
            return box;
        }

        static Scrolling Background(Camera camera, float y) {
            var background = new GameObject("Background");
            background.transform.position = new Vector3(6, y, 5);
            // The 80 by 60 size matches the camera's view, so the two stacked backgrounds cover
            // 120 in y.
            background.AddComponent<SpriteRenderer>().size = new Vector2(80, 60);
            var scrolling = background.AddComponent<Scrolling>();
            scrolling.mainCamera = camera;
            return scrolling;
        }
    }
}
