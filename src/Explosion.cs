/*
 * On creation, plays a sound and gives a one-time radial knockback to every rigidbody whose
 * collider overlaps a circle of Radius. The strength falls linearly from MaxKnockBack at the
 * centre to MinKnockBack at the edge, measured to each collider's nearest bounds point.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
	public float Radius = 3f;
	public float MaxKnockBack = 20f;
	public float MinKnockBack = 5f;

	private void Start()
	{
		Explode();
	}

	private void Explode()
	{
		RenderSounds.PlaySound("Explode");

		Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, Radius);
		foreach(Collider2D col in cols)
		{
			// Colliders whose own object has no Rigidbody2D are skipped.
			Rigidbody2D rb = col.transform.GetComponent<Rigidbody2D>();
			if(rb == null)
			{
				continue;
			}

			Vector3 closestPoint = col.bounds.ClosestPoint(transform.position);
			Vector2 dir = (closestPoint - transform.position).normalized;
			// Inside the bounds the closest point is the explosion itself, so push toward the centre.
			if(dir == Vector2.zero)
				dir = (col.bounds.center - transform.position).normalized;
			float dist = (closestPoint - transform.position).magnitude;
			// Example with defaults: dist 1.5 gives 5 + (1 - 0.5) * 15 = 12.5.
			float mag = MinKnockBack + (1 - dist/Radius)*(MaxKnockBack - MinKnockBack);

			Vector2 accel = mag*dir;
			Vector2 force = rb.mass * accel;

			// The ball gets the bare acceleration by message and applies its own mass.
			if(col.transform.name == "Ball")
			{
				col.transform.SendMessage("ExplosionPush", accel);
			}
			else
				rb.AddForce(force, ForceMode2D.Impulse);
		}
	}
}
