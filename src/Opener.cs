/*
 * Reopens scoring when the ball enters while scoring is closed, and shows itself only while
 * scoring is closed.
 */
using UnityEngine;

public class Opener : MonoBehaviour
{
	private SpriteRenderer rend;

	private void OnTriggerEnter2D(Collider2D col)
	{
		if(!GoalMaster.instance.OpenToScore && col.transform.name == "Ball")
		{
			GoalMaster.instance.Open();
		}
	}

	private void Start()
	{
		rend = GetComponent<SpriteRenderer>();
	}

	private void Update()
	{
		rend.enabled = !GoalMaster.instance.OpenToScore;
	}
}
