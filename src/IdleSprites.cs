/*
 * Alternates two sprites SwitchesPerSecond times a second, each object with a random phase so
 * copies don't flip together.
 */
using UnityEngine;

public class IdleSprites : MonoBehaviour
{
	public Sprite Frame1;
	public Sprite Frame2;
	public float SwitchesPerSecond = 2.5f;

	private SpriteRenderer rend;
	private float offset;

	private void Start()
	{
		rend = GetComponent<SpriteRenderer>();
		offset = Random.Range(0f, 0.99f);
	}

	private void Update()
	{
		int framenum = Mathf.RoundToInt((Time.time + offset) * SwitchesPerSecond);
		if(framenum % 2 == 0) rend.sprite = Frame1;
		else rend.sprite = Frame2;
	}
}
