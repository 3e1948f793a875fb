/*
 * While scoring is open, the ball entering scores for the player if it moves right and for the
 * robot if it moves left. The goal shows only while open.
 */
using UnityEngine;

public class Goal : MonoBehaviour
{
	private SpriteRenderer rend;

	private void OnTriggerEnter2D(Collider2D col)
	{
		if(GoalMaster.instance.OpenToScore && col.transform.name == "Ball")
		{
			Rigidbody2D rb = col.transform.GetComponent<Rigidbody2D>();
			// A ball with zero horizontal velocity scores for neither side.
			if(rb.velocity.x > 0 ) GoalMaster.instance.PlayerScores();
			else if(rb.velocity.x < 0 ) GoalMaster.instance.EnemyScores();
		}
	}

	private void Start()
	{
		rend = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		rend.enabled = GoalMaster.instance.OpenToScore;
	}
}
