/*
 * Holds the shield damage dealt when this enemy or enemy shot touches the player.
 */
using UnityEngine;

namespace Assets.Scripts.Attributes {
	public class ShieldDamager : MonoBehaviour {
		public float damage;
	}
}
