using System.Linq;
using Assets.Scripts.Behaviors;
using Play;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {
    // Each test starts from an empty scene and loads "Game" as examples/Play builds it,
    // with the spawner off and the mouse over the ship, then runs its first frame.
    public abstract class GameScene {
        protected readonly Player player;
        protected readonly EnemySpawner spawner;

        protected GameScene() {
            Engine.Reset();
            Levels.Register();
            // A fixed seed makes spawn positions, sizes and drop rolls repeat.
            Random.InitState(1);
            Input.mousePosition = new Vector3(400, 100, 0);
            Engine.Load("Game");
            spawner = Find<EnemySpawner>("Enemy Spawner");
            // Spawner coroutines keep running but wait on enabled, so only objects a test makes
            // are present.
            spawner.enabled = false;
            player = Find<Player>("Player");
            // This first frame runs every Start, wiring events and references before the test
            // acts.
            Engine.Frame();
        }

        protected Rigidbody2D EnemyShot {
            // The enemy projectile prefab is reached through the enemy prefab's "Gun" child.
            get { return spawner.enemy.transform.FindChild("Gun").GetComponent<Weapon>().projectile; }
        }

        protected static T Find<T>(string name) {
            return GameObject.Find(name).GetComponent<T>();
        }

        protected static T Spawn<T>(T prefab, float x, float y) where T : Object {
            return (T)Object.Instantiate(prefab, new Vector3(x, y, 0), Quaternion.identity);
        }

        protected static int Count(string name) {
            // Counts by exact name, and instances carry the "(Clone)" suffix.
            return Engine.All<Transform>().Count(part => part.gameObject.name == name);
        }
    }
}
