/*
 * Event data carrying one damage amount, fixed at construction and read-only afterward.
 */
using System;

namespace Assets.Scripts.Events {
    public class DamageArgs : EventArgs {

        float damage;

        public DamageArgs(float damage) {
            this.damage = damage;
        }

        public float Damage {
            get { return damage; }
        }
    }
}
