/*
 * Each physics step pulls the body toward the object named Asteroid and, when Rotate is set, turns
 * it so its feet point there. The pull drops to GroundedGravity while PlatformerCore reports
 * ground contact. Full GravityForce applies when no PlatformerCore exists.
 */
using UnityEngine;
using CytaLia.Movement;

public class FallTowardAsteroid : MonoBehaviour
{
	private Transform asteroid;
	private PlatformerCore core;
	private Rigidbody2D rb2;
	public float GravityForce = 30f;
	public float GroundedGravity = 3f;
	public bool Rotate = true;

	private void Start()
	{
		asteroid = GameObject.Find("Asteroid").transform;
		core = GetComponent<PlatformerCore>();
		rb2 = GetComponent<Rigidbody2D>();
	}

	private void FixedUpdate()
	{
		FallDown();
		if(Rotate) FaceFeetDown();
	}

	private void FallDown()
	{
		float amount = GetGravityAmount();

		Vector2 dir = (asteroid.position - transform.position).normalized;
		Vector2 accel = dir * amount;
		// Mass-scaled, so the amount is an acceleration that is the same for any mass.
		Vector2 force = rb2.mass * accel;

		rb2.AddForce(force);
	}

	private float GetGravityAmount()
	{
		if(core == null) return GravityForce;
		return (core.IsTouchingGround()) ? GroundedGravity : GravityForce;
	}

	private void FaceFeetDown()
	{
		FaceLine(asteroid.position - transform.position);
	}

	private void FaceLine(Vector2 delta)
	{
		// Atan2(x, y) is measured from the up axis, and negating it gives the z angle that points
		// up at the asteroid. Subtracting 180 then points down at it. Example: asteroid to the
		// right gives -90, then -270.
		float RotationAmountRaw = Mathf.Atan2(delta.x, delta.y) * -Mathf.Rad2Deg;
		float RotationAmount = Mathf.RoundToInt(RotationAmountRaw);
		transform.eulerAngles = new Vector3(0, 0, RotationAmount - 180);
	}
}
