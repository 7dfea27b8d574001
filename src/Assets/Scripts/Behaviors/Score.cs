/*
 * Writes GameState's current static score into this object's Text once, at Start, and does not
 * update it afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.Behaviors
{
	public class Score : MonoBehaviour
	{
		// Use this for initialization
		private void Start()
		{
			var scoreText = GetComponent<Text>();
			scoreText.text = "Score: " + GameState.score;
		}
	}
}
