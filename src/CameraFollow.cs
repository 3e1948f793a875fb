/*
 * Centres the camera on a weighted point between player and asteroid, optionally copies the
 * player's rotation, and eases the orthographic size outward as the player moves away from that
 * point.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
	public Transform Player;
	public Transform Asteroid;
	[Range(0f, 1f)]
	public float PlayerWeight = 0.65f;

	public float ZoomStartDistance = 5f;
	public float ZoomMax = 15f;
	public float ZoomFactor = 0.25f;
	public float ZoomBase = 5f;

	public bool RotateWithPlayer = false;

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Tab))
			RotateWithPlayer = !RotateWithPlayer;

		// The Tab toggle comes before this check, so it still works when either target is missing.
		if(Player == null || Asteroid == null) return;

		Vector3 middle = PlayerWeight*Player.position + (1-PlayerWeight)*Asteroid.position;
		transform.position = new Vector3(middle.x, middle.y, transform.position.z);

		if(RotateWithPlayer)
			transform.eulerAngles = Player.eulerAngles;

		Zoom();
	}

	private void Zoom()
	{
		float dist = ((Vector2)Player.position - (Vector2)transform.position).magnitude;
		// Example with defaults: a player 13 units from the camera gives extraDist 8 and target
		// size 5 + 8*0.25 = 7, capped at 15.
		float extraDist = Mathf.Max(0, dist - ZoomStartDistance);
		float zoomDest = Mathf.Min(ZoomMax, ZoomBase + extraDist*ZoomFactor);

		float camOSize = Camera.main.orthographicSize;
		// Moves 10% of the remaining gap each frame, so how fast the zoom settles depends on frame
		// rate.
		Camera.main.orthographicSize = Mathf.Lerp(camOSize, zoomDest, 0.1f);
	}
}
