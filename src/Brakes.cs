/*
 * While the brake button is held, each physics step pushes the root body against its velocity.
 */
using UnityEngine;
using CytaLia.Control;

public class Brakes : ButtonPressControllable
{
	public float Drag = 5f;
	private Rigidbody2D rb;

	private void FixedUpdate()
	{
		if(controls.Held)
		{
			Brake();
		}
	}

	private void Brake()
	{
		// The force scales with mass, so the slowing is 1.5 times current speed per second
		// whatever the body weighs.
		Vector2 accel = -rb.velocity * 1.5f;
		Vector2 force = rb.mass * accel;
		rb.AddForce(force);
	}

	private void Start()
	{
		rb = transform.root.GetComponent<Rigidbody2D>();
	}
}
