/*
 * Holds the delay in seconds before a point pickup's collider is enabled. The pickup's collision
 * handler reads it.
 */
using UnityEngine;

namespace Assets.Scripts {
	public class PointPickupAttributes : MonoBehaviour {
		public float activeDelay = 0.3f;
	}
}
