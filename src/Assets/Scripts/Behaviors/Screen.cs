/*
 * Forwards each collider's entry into and exit from this trigger to the event manager on that
 * collider or its parents. Colliders without an event manager are ignored.
 */
using System.Collections;
using Assets.Scripts.Behaviors;
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class Screen : MonoBehaviour
	{
		/// <summary>
		/// Written as a coroutine, which Unity starts on the message. With no yield other than
		/// yield break, the whole body runs at once.
		/// </summary>
		private IEnumerator OnTriggerEnter2D(Collider2D other)
		{
			if(!enabled)
				yield break;

			var eventManager = other.GetComponentInParent<GameObjectEventManager>();
			if(eventManager != null)
				eventManager.OnScreenEntered();
		}

		private IEnumerator OnTriggerExit2D(Collider2D other)
		{
			if(!enabled)
				yield break;

			var eventManager = other.GetComponentInParent<GameObjectEventManager>();
			if(eventManager != null)
				eventManager.OnScreenExited();
		}
	}
}
