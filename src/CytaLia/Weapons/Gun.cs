/*
 * Fires a projectile when it receives the Attack message and its WeaponCore is ready, at most once
 * per RefireDelay seconds of fixed time. The projectile spawns with FirePoint's position and
 * rotation. Its launch velocity is the muzzle speed along FirePoint's up axis plus a fraction of
 * the root body's velocity.
 */
using UnityEngine;

namespace CytaLia.Weapons
{
	[RequireComponent(typeof(WeaponCore))]
	public class Gun : MonoBehaviour
	{
		public Transform ProjectilePrefab;
		public Transform FirePoint;
		public float MuzzleVelocity = 20f;
		public float VelocityInheritenceFactor = 0.3f;
		public float RefireDelay = 0.576f;
		private float lastFireTime;
		private WeaponCore core;
		private Rigidbody2D rb;

		private void Attack()
		{
			if(core.IsReady) Fire();
		}

		private void Fire()
		{
			if(ProjectilePrefab == null) return;
			// Example: after a shot at fixedTime 1.0, further shots are refused until 1.576.
			if(Time.fixedTime - lastFireTime < RefireDelay) return;
			lastFireTime = Time.fixedTime;

			RenderSounds.PlaySound("Shoot");

			Transform proj = Instantiate(ProjectilePrefab);
			Rigidbody2D projRb = proj.GetComponent<Rigidbody2D>();
			// A root without a Rigidbody2D passes on no velocity.
			Vector2 inheritedVel = (rb == null) ? Vector2.zero : rb.velocity * VelocityInheritenceFactor;

			proj.position = FirePoint.position;
			proj.eulerAngles = FirePoint.eulerAngles;

			Vector2 totalVel = MuzzleVelocity*(Vector2)FirePoint.up.normalized + inheritedVel;
			// A mass-scaled impulse gives a projectile at rest exactly totalVel.
			Vector2 force = projRb.mass * totalVel;
			projRb.AddForce(force, ForceMode2D.Impulse);
		}

		private void Start()
		{
			core = GetComponent<WeaponCore>();
			rb = transform.root.GetComponent<Rigidbody2D>();

			if(ProjectilePrefab == null) Debug.LogError("ERROR: Gun " + name + " does not have a projectile prefab assigned");
			if(FirePoint == null) Debug.LogError("ERROR: Gun " + name + " does not have a FirePoint assigned. Create an empty child of the gun that represents where to fire from, and drag it onto the gun's FirePoint property.");
		}
	}
}
