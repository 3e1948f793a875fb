/*
 * A single scorekeeper, reached through the static instance set in Start. Each goal closes scoring
 * until Open is called, adds to the tally and shows an announcement. Update refreshes the score
 * text and clears the announcement after its duration. Once either side has 10, it hands control
 * back to the menu.
 */
using UnityEngine;
using UnityEngine.UI;

public class GoalMaster : MonoBehaviour
{
	public bool OpenToScore = true;
	public int PlayerScore = 0;
	public int EnemyScore = 0;
	public float AnnouncementDuration = 4f;
	public Text PlayerText;
	public Text EnemyText;
	public Text Announcement;
	private float lastAnnounceTime;
	public static GoalMaster instance;

	public void PlayerScores()
	{
		PlayerScore++;
		OpenToScore = false;
		// The win message appears only when this side reaches 10 while the other is still below
		// 10.
		if(PlayerScore < 10 || EnemyScore >= 10)
		{
			Announce("YOU SCORE!");
			RenderSounds.PlaySound("PlayerScore");
		}
		else
		{
			Announce("YOU WIN THE MATCH!");
			RenderSounds.PlaySound("WinMatch");
		}
	}
	public void EnemyScores()
	{
		EnemyScore++;
		OpenToScore = false;
		if(EnemyScore < 10 || PlayerScore >= 10)
		{
			Announce("ROBOT SCORES!");
			RenderSounds.PlaySound("RobotScore");
		}
		else
		{
			Announce("ROBOT WINS THE MATCH!");
			RenderSounds.PlaySound("LoseMatch");
		}
	}

	public void Open()
	{
		OpenToScore = true;
	}
	
	private void Announce(string msg)
	{
		lastAnnounceTime = Time.time;
		Announcement.text = msg;
	}

	private void Update()
	{
		PlayerText.text = "Player: " + PlayerScore;
		EnemyText.text = "Robot: " + EnemyScore;

		bool matchOver = PlayerScore >= 10 || EnemyScore >= 10;
		// Match-ending messages last 1.6 times as long, which is 6.4 seconds with the default 4.
		float duration = (matchOver) ? 1.6f*AnnouncementDuration : AnnouncementDuration;
		if(Time.time - lastAnnounceTime > duration)
		{
			Announcement.text = "";
			// After the longer announcement expires, the menu switches to the mode select scene.
			if(matchOver) Menu.instance.MatchEnded();
		}
	}

	private void Start()
	{
		instance = this;
		// Starting far in the past means no announcement is pending at launch.
		lastAnnounceTime = -99f;
	}
}
