/*
 * Serves as a per-object event hub. Health, collision handlers and the screen trigger call the On
 * methods, and behaviours on the same object subscribe in their Start. Each On method returns
 * quietly when nothing is subscribed. Otherwise it invokes the handlers synchronously in the order
 * they subscribed, passing the manager as sender.
 */
using System;
using Assets.Scripts.Events;
using UnityEngine;

namespace Assets.Scripts.Behaviors
{
	public class GameObjectEventManager : MonoBehaviour
	{
		public event EventHandler<DamageArgs> Damaged;
		public event EventHandler HealthDepleted;
		public event EventHandler ScreenEntered;
		public event EventHandler ScreenExited;

		public void OnDamaged(DamageArgs e)
		{
			if(Damaged == null)
				return;

			Damaged(this, e);
		}

		public void OnHealthDepleted()
		{
			if(HealthDepleted == null)
				return;

			HealthDepleted(this, EventArgs.Empty);
		}

		public void OnScreenEntered()
		{
			if(ScreenEntered == null)
				return;

			ScreenEntered(this, EventArgs.Empty);
		}

		public void OnScreenExited()
		{
			if(ScreenExited == null)
				return;

			ScreenExited(this, EventArgs.Empty);
		}
	}
}
