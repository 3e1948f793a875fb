/*
 * While the control button or the right mouse button is held, thrusts the root body along this
 * object's up axis and shows the flame. The mouse button is sampled in Update and applied in
 * FixedUpdate. While thrusting, a trail object spawns and the jetpack sound plays at most once per
 * TrailInterval.
 */
using UnityEngine;
using CytaLia.Control;

public class JetPack : ButtonPressControllable
{
	public Transform Flame;
	public Transform TrailPrefab;
	private bool rclick = false;
	public float Thrust = 20f;

	public float TrailInterval;
	private float lastTrailTime;
	public float TrailVertOffset = -0.2f;

	private Rigidbody2D rb;
	private SpriteRenderer flameRend;

	private void Start()
	{
		rb = transform.root.GetComponent<Rigidbody2D>();
		flameRend = Flame.GetComponent<SpriteRenderer>();
		flameRend.enabled = false;

		// Starting the timer now means the first trail waits one full interval.
		lastTrailTime = Time.fixedTime;
	}

	private void Update()
	{
		rclick = Input.GetMouseButton(1);
	}

	private void FixedUpdate()
	{
		if(controls.Held || rclick)
		{
			Jet();
			flameRend.enabled = true;
		}
		else
			flameRend.enabled = false;
	}

	private void Jet()
	{
		Vector2 dir = transform.up;
		Vector2 accel = dir * Thrust;
		Vector2 force = rb.mass * accel;

		rb.AddForce(force);

		DropTrail();
	}

	private void DropTrail()
	{
		if(TrailPrefab == null) return;

		if(Time.fixedTime - lastTrailTime >= TrailInterval)
		{
			lastTrailTime = Time.fixedTime;
			Transform trail = Instantiate(TrailPrefab);
			// The offset runs along local up, so the default -0.2 places the trail just below the
			// pack.
			trail.position = transform.position + TrailVertOffset*transform.up;
			trail.eulerAngles = transform.eulerAngles;

			RenderSounds.PlaySound("Jetpack");
		}
	}
}
