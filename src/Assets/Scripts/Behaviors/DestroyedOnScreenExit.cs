/*
 * Destroys its game object when the sibling event manager reports a screen exit. The handler is
 * subscribed in Start, so exits before then are not seen.
 */
using UnityEngine;
using Assets.Scripts.Behaviors;
using System;

namespace Assets.Scripts.Behaviors {
	[RequireComponent(typeof(GameObjectEventManager))]
	public class DestroyedOnScreenExit : MonoBehaviour {
		GameObjectEventManager eventManager;

		void ScreenExited(object sender, EventArgs e) {
			Destroy(gameObject);
		}

		void Start() {
			eventManager = GetComponent<GameObjectEventManager>();
			eventManager.ScreenExited += new EventHandler(ScreenExited);
		}
	}
}
