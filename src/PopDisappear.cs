/*
 * Scales the object linearly up to (1 + PopSize) times its starting scale over LifeTime seconds,
 * then destroys it.
 */
using UnityEngine;

public class PopDisappear : MonoBehaviour
{
	public float LifeTime;
	public float PopSize;
	private float startTime;
	private Vector3 startScale;

	private void Start()
	{
		startTime = Time.time;
		startScale = transform.localScale;
	}

	private void Update()
	{
		if(Time.time - startTime > LifeTime)
			Destroy(gameObject);
		else
			transform.localScale = startScale * (1 + PopSize*(Time.time - startTime)/LifeTime);
	}
}
