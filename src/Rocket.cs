/*
 * A self-propelled projectile. For ThustTime seconds after spawning it accelerates along its nose
 * and drops trails, then coasts with its flame hidden. Every physics step turns its nose to match
 * its velocity. On any collision it messages the ball if the ball was hit, spawns the explosion
 * prefab at its position and destroys itself.
 */
using UnityEngine;

public class Rocket : MonoBehaviour
{
	public Transform Flame;
	public Transform TrailPrefab;
	public float TrailInterval;
	private float lastTrailTime;
	public Transform ExplosionPrefab;
	public float ThustTime = 0.25f;
	public float ThrustPower = 60f;
	private float startTime;
	private SpriteRenderer flameRend;
	private Rigidbody2D rb;

	private void Start()
	{
		rb = GetComponent<Rigidbody2D>();
		flameRend = Flame.GetComponent<SpriteRenderer>();
		startTime = Time.fixedTime;

		lastTrailTime = Time.fixedTime;
	}

	private void FixedUpdate()
	{
		if(Time.fixedTime - startTime < ThustTime)
		{
			Thrust();
		}
		else
		{
			Coast();
		}

		// Keeps the nose along the flight path, so thrust pushes in the direction of travel.
		transform.up = rb.velocity.normalized;
	}

	private void Thrust()
	{
		Vector2 accel = transform.up * ThrustPower;
		// With defaults, 60 units per second squared over 0.25 s adds about 15 units per second
		// from thrust alone.
		Vector2 force = rb.mass * accel;
		rb.AddForce(force);

		DropTrail();
	}

	private void DropTrail()
	{
		if(Time.fixedTime - lastTrailTime >= TrailInterval)
		{
			lastTrailTime = Time.fixedTime;
			Transform trail = Instantiate(TrailPrefab);
			trail.position = transform.position;
			trail.eulerAngles = transform.eulerAngles;
		}
	}

	private void Coast()
	{
		flameRend.enabled = false;
	}

	private void OnCollisionEnter2D(Collision2D col)
	{
		if(col.transform.name == "Ball")
			col.transform.SendMessage("RocketDirectHit", transform);
		Explode();
	}

	private void Explode()
	{
		Transform expl = Instantiate(ExplosionPrefab);
		expl.position = transform.position;
		expl.eulerAngles = transform.eulerAngles;
		Destroy(gameObject);
	}
}
