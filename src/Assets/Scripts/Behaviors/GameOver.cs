/*
 * On any key press, destroys the object named "Game State" and loads the Game scene to start play
 * again.
 */
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class GameOver : MonoBehaviour
	{
		private void Update()
		{
			if(Input.anyKeyDown)
			{
				var gameState = GameObject.Find("Game State");
				Destroy(gameState);
				Application.LoadLevel("Game");
			}
		}
	}
}
