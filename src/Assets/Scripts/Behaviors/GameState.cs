/*
 * Keeps score and hit counters in static fields that any script can read. Start resets them, finds
 * the Score text and keeps this object alive across scene loads. AddPoints and RemovePoints change
 * the score and rewrite the text, so they need Start to have run first.
 */
using Assets.Scripts.Attributes;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviors
{
    public class GameState : MonoBehaviour
    {
        public static int score;
        public static float scoreFactor;
        public static int shotsHit;
        public static int hitsPerPoint;
        /// <summary>
        /// Static reference to the on-screen text, set in Start and written on every score change.
        /// </summary>
        private static Text scoreText;

        public static void AddPoints(int points)
        {
            score += points;

            OnPointsChanged();
        }

        private static void OnPointsChanged()
        {
            scoreText.text = "Score: " + score;
        }

        public static void RemovePoints(int points)
        {
            score -= points;
            // The score never goes below zero: removing 5 from a score of 3 leaves 0.
            if(score < 0)
                score = 0;

            OnPointsChanged();
        }

        private void Start()
        {
            score = 0;
            scoreFactor = 0;
            shotsHit = 0;
            // Enemy drops a point pickup every time this many hits have been counted.
            hitsPerPoint = 6;
            scoreText = GameObject.Find("Score").GetComponent<Text>();

            // Keeps this object, and so the score, alive when GameState loads another scene.
            DontDestroyOnLoad(gameObject);
        }
    }
}
