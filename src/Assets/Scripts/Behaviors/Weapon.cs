using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Behaviors {
    public class Weapon : MonoBehaviour {

        public Rigidbody2D projectile;
        public Transform muzzleFlash;

        // Initial projectile speed.
        public float muzzleVelocity = 80.0f;

        // Spread of bullets in degrees, can be used to improve difficulty during waves
        public float spread;

        // Number of bullets of each burst.
        public int burstSize = 1;

        // Amount of time btn bursts (measured in seconds)
        public float burstDelay = 1.0f;

        // Amount of time between shots (measured in seconds)
        public float fireDelay = 0.5f;

        // Controls if gun is ready to fire or currently on cooldown.
        public bool readyToFire = true;

        private int shotsFiredInBurst;

        void CreateMuzzleFlash() {
            Vector3 muzzleFlashPosition = transform.position + new Vector3(0.0f, 0.0f, -2.0f);
            Transform newMuzzleFlash = Instantiate(muzzleFlash, muzzleFlashPosition, Quaternion.identity) as Transform;
            float newMuzzleFlashAngle = transform.eulerAngles.z - 90;
            newMuzzleFlash.transform.localRotation = Quaternion.AngleAxis(newMuzzleFlashAngle, Vector3.forward);
        }

        void CreateProjectile() {
            Vector3 projectilePosition = transform.position;
            Rigidbody2D newProjectile = Instantiate(projectile, projectilePosition, Quaternion.identity) as Rigidbody2D;

            // Calculate projectile direction
            float projectileAngle = (transform.eulerAngles.z + Random.Range(-spread, spread)) * Mathf.Deg2Rad;
            Vector2 projectileDirection = new Vector2(Mathf.Cos(projectileAngle), Mathf.Sin(projectileAngle));

            // Set projectile speed
            Vector2 projectileVelocity = muzzleVelocity * projectileDirection;

            // Propel projectile
            newProjectile.AddForce(projectileVelocity, ForceMode2D.Impulse);

            // Rotate projectile
            newProjectile.transform.localRotation = Quaternion.AngleAxis(projectileAngle * Mathf.Rad2Deg, Vector3.forward);
        }

        public void Fire() {
            if (!readyToFire) {
                return;
            }

            StartCoroutine(HandleFiring());
        }

        // Fires one shot, then waits out the cooldown before allowing the next.
        IEnumerator HandleFiring() {
            CreateProjectile();

            if (muzzleFlash != null) {
                CreateMuzzleFlash();
            }

            shotsFiredInBurst++;
            readyToFire = false;

            if (shotsFiredInBurst >= burstSize) {
                yield return new WaitForSeconds(burstDelay);
                shotsFiredInBurst = 0;
            } else {
                yield return new WaitForSeconds(fireDelay);
            }

            readyToFire = true;
        }
    }
}
