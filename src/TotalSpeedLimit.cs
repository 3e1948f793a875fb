/*
 * Each physics step removes any speed above Limit with an opposing impulse. Example: speed 13 with
 * limit 10 drops back to 10.
 */
using UnityEngine;

public class TotalSpeedLimit : MonoBehaviour
{
	public float Limit = 10f;
	private Rigidbody2D rb;

	private void FixedUpdate()
	{
		float badness = rb.velocity.magnitude - Limit;
		if(badness > 0)
		{
			Vector2 dir = -rb.velocity.normalized;
			Vector2 accel = dir * badness;
			Vector2 force = rb.mass * accel;

			rb.AddForce(force, ForceMode2D.Impulse);
		}
	}

	private void Start()
	{
		rb = GetComponent<Rigidbody2D>();
	}
}
