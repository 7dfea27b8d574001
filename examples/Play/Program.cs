using System;
using System.Globalization;
using System.Linq;
using Assets.Scripts;
using Assets.Scripts.Behaviors;
using UnityEngine;
using UnityEngine.UI;

namespace Play {
    // Does the Unity player's part: loads "Game" and plays it with the input read, one line a step:
    // SECONDS X Y [fire] [key] - the mouse at pixel (X, Y), Fire1 held with fire, a key pressed in the first frame with key.
    static class Program {
        static void Main() {
            Levels.Register();
            UnityEngine.Random.InitState(1);
            Engine.Load("Game");
            string line;
            while ((line = Console.ReadLine()) != null) {
                var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length < 3) {
                    continue;
                }
                Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                Input.buttons.Clear();
                if (words.Contains("fire")) {
                    Input.buttons.Add("Fire1");
                }
                Input.anyKeyDown = words.Contains("key");
                Engine.Run(Number(words[0]));
                Console.WriteLine(Report());
            }
        }

        static float Number(string word) {
            return float.Parse(word, CultureInfo.InvariantCulture);
        }

        static string Report() {
            var player = GameObject.Find("Player")?.GetComponent<Player>();
            var ship = player == null ? "-" : string.Format(CultureInfo.InvariantCulture, "shields {0:F0}, temperature {1:F0}, ship at ({2:F1}, {3:F1})",
                player.shields, player.temperature, player.transform.position.x, player.transform.position.y);
            return string.Format("{0:F2}s {1}: {2}; {3}; asteroids {4}, enemies {5}, shots {6}, pickups {7}",
                Time.time, Application.loadedLevelName, GameObject.Find("Score").GetComponent<Text>().text, ship,
                Engine.All<Asteroid>().Count, Engine.All<Enemy>().Count,
                Engine.All<PlayerShotCollisionHandler>().Count + Engine.All<EnemyShotCollisionHandler>().Count,
                Engine.All<PointPickupAttributes>().Count);
        }
    }
}
