/*
 * Converts an explosion's acceleration, received by message, into a mass-scaled impulse, so the
 * ball's velocity changes by exactly that acceleration.
 */
using UnityEngine;

public class Ball : MonoBehaviour
{
	private Rigidbody2D rb;
	

	private void ExplosionPush(Vector2 accel)
	{
		Vector2 force = rb.mass * accel;
		rb.AddForce(force, ForceMode2D.Impulse);
	}

	private void RocketDirectHit(Transform rocket)
	{
		Rigidbody2D rocketRb = rocket.GetComponent<Rigidbody2D>();
	}

	private void Start()
	{
		rb = transform.GetComponent<Rigidbody2D>();
	}
}
