/*
 * Each physics step damps the part of velocity perpendicular to the line to the asteroid, leaving
 * motion toward or away from it alone.
 */
using UnityEngine;

public class OrthoDecay : MonoBehaviour
{
	private Transform asteroid;
	public float DecayFactor = 0.05f;
	private Rigidbody2D rb2;


	private void FixedUpdate()
	{
		Vector2 vel = rb2.velocity;
		Vector2 dir = (asteroid.position - transform.position).normalized;
		// Example: velocity (3,4) with dir (0,1) leaves orthoVel (3,0), opposed by 0.15 per second
		// at the default factor.
		Vector2 radialVel = dir*(Vector2.Dot(vel, dir));
		Vector2 orthoVel = vel - radialVel;

		Vector2 accel = -orthoVel * DecayFactor;
		Vector2 force = rb2.mass * accel; 

		rb2.AddForce(force);
	}

	private void Start()
	{
		asteroid = GameObject.Find("Asteroid").transform;
		rb2 = GetComponent<Rigidbody2D>();
	}
}
