/*
 * Holds the effect prefab spawned where an enemy shot hits the player.
 */
using UnityEngine;

namespace Assets.Scripts.Attributes {
	public class Shot : MonoBehaviour {
		public Transform hitEffect;
	}
}
