/*
 * Runs the game's scenes and scripts frame by frame and checks the results: Host's scene name and
 * quit flag, object counts by name, UI text, sprite visibility, velocities, and sound lines
 * counted in the captured output. Each fact builds a small world with the Make and Add helpers or
 * with builders reached through the static Program import. It then advances that world with Run,
 * naming the keys held. BuildGoals fills the shared master and ball fields that Pass and the goal
 * tests use, so it must run before either.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CytaLia.Control;
using CytaLia.Movement;
using Xunit;
using static Program;

// The game's own scripts.
public class GameTests : SceneTest
{
	[Fact]
	public void MenuGoesFromTitleToPlayAndModesAndQuitsFromModeSelect()
	{
		RegisterScenes();
		// A single frame with Return held takes Title to PlayScene, and Escape from there leads to
		// ModeSelect rather than back to Title.
		SceneManager.LoadScene("Title");
		Run(1, KeyCode.Return);
		Assert.Equal("PlayScene", Host.Scene);
		Run(1, KeyCode.Escape);
		Assert.Equal("ModeSelect", Host.Scene);

		var modes = new Dictionary<KeyCode, string> { [KeyCode.Alpha1] = "PlayScene", [KeyCode.Alpha2] = "PlayHard",
			[KeyCode.Alpha3] = "PlayVeryHard", [KeyCode.Alpha4] = "PlayBouncy", [KeyCode.Alpha5] = "ChillMode" };
		foreach(var mode in modes)
		{
			Run(1, mode.Key);
			Assert.Equal(mode.Value, Host.Scene);
			Assert.Equal(1, Count("Player"));
			Run(1, KeyCode.Escape);
			Assert.Equal("ModeSelect", Host.Scene);
		}
		Assert.Equal(1, Count("Menu"));
		Assert.False(Host.Quit);
		// An empty frame keeps the two Escape frames apart, so the quitting Escape is a new press.
		// Escape on ModeSelect sets Host.Quit instead of changing scene.
		Run(1);
		Run(1, KeyCode.Escape);
		Assert.True(Host.Quit);
	}

	GoalMaster master;
	GameObject ball;

	/// <summary>
	/// Goal sits at the origin and Opener at x = 10, each a 0.3 by 4 trigger box with a sprite. The
	/// ball starts at (-5, 0), clear of both. Sounds are built first so scoring can log its sound
	/// lines.
	/// </summary>
	void BuildGoals()
	{
		BuildSounds();
		master = Add<GoalMaster>(Make("GoalMaster", Vector2.zero), m =>
		{
			m.PlayerText = Add<Text>(Make("PlayerText", Vector2.zero));
			m.EnemyText = Add<Text>(Make("EnemyText", Vector2.zero));
			m.Announcement = Add<Text>(Make("Announcement", Vector2.zero));
		});
		GameObject goal = Make("Goal", Vector2.zero), opener = Make("Opener", new Vector2(10, 0));
		foreach(GameObject post in new[] { goal, opener })
		{
			Add<BoxCollider2D>(post, b => { b.size = new Vector2(0.3f, 4); b.isTrigger = true; });
			Add<SpriteRenderer>(post);
		}
		Add<Goal>(goal);
		Add<Opener>(opener);
		ball = Make("Ball", new Vector2(-5, 0));
		Add<Rigidbody2D>(ball);
		Add<CircleCollider2D>(ball);
	}

	// Sends the ball from a point through whatever stands in its way.
	void Pass(Vector2 from, Vector2 velocity)
	{
		ball.transform.position = from;
		ball.GetComponent<Rigidbody2D>().velocity = velocity;
		Run(20);
	}

	bool Shows(string name) => GameObject.Find(name).GetComponent<SpriteRenderer>().enabled;

	[Fact]
	public void GoalScoresByDirectionOnlyWhileOpenAndOpenerReopens()
	{
		// A pass left to right through the open goal scores for the player with one PlayerScore
		// sound. It also hides the goal sprite and shows the opener.
		BuildGoals();
		Pass(new Vector2(-2, 0), new Vector2(10, 0));
		Assert.Equal("Player: 1", master.PlayerText.text);
		Assert.Equal("YOU SCORE!", master.Announcement.text);
		Assert.Equal(1, Plays("PlayerScore"));
		Assert.False(Shows("Goal"));
		Assert.True(Shows("Opener"));

		Pass(new Vector2(-2, 0), new Vector2(10, 0));
		Assert.Equal("Player: 1", master.PlayerText.text);
		Pass(new Vector2(8, 0), new Vector2(10, 0));
		Assert.True(Shows("Goal"));
		Assert.False(Shows("Opener"));

		// A pass straight up through the goal leaves the robot at 0, while crossing the goal right
		// to left scores for it, so the direction along x decides who scores.
		Pass(new Vector2(0, -4), new Vector2(0, 10));
		Assert.Equal("Robot: 0", master.EnemyText.text);
		Pass(new Vector2(2, 0), new Vector2(-10, 0));
		Assert.Equal("Robot: 1", master.EnemyText.text);
		Assert.Equal("ROBOT SCORES!", master.Announcement.text);
		Assert.Equal(1, Plays("RobotScore"));
	}

	[Fact]
	public void TheTenthGoalWinsAndTheMatchEndReachesModeSelect()
	{
		RegisterScenes();
		SceneManager.LoadScene("Title");
		BuildGoals();
		master.PlayerScore = 9;
		Pass(new Vector2(-2, 0), new Vector2(10, 0));
		Assert.Equal("YOU WIN THE MATCH!", master.Announcement.text);
		Assert.Equal(1, Plays("WinMatch"));

		// The match end completes between 230 and 310 frames. The announcement and the Title scene
		// last through frame 230, and by frame 310 the text is cleared and ModeSelect is active.
		Run(230);
		Assert.Equal("YOU WIN THE MATCH!", master.Announcement.text);
		Assert.Equal("Title", Host.Scene);
		Run(80);
		Assert.Equal("", master.Announcement.text);
		Assert.Equal("ModeSelect", Host.Scene);
	}

	[Fact]
	public void RenderSoundsPlaysTheFirstEntryOfANameAndVariesPitchOnlyThere()
	{
		List<AudioClip> Clips(params string[] names) => names.Select(n => new AudioClip { name = n }).ToList();
		Add<RenderSounds>(Make("Sounds", Vector2.zero), s => s.Sounds = new List<SoundEntry>
		{
			new SoundEntry { Name = "Hit", Volume = 0.5f, Sounds = Clips("hitA", "hitB") },
			new SoundEntry { Name = "Hit", Sounds = Clips("other") },
			new SoundEntry { Name = "Zap", PitchVariance = 0.2f, Sounds = Clips("zap") },
		});
		Run(1);
		// Twenty plays of Hit all log hitA or hitB at volume 0.5 and pitch 1, and both clips
		// appear. So the first Hit entry supplies every play and picks among its own clips.
		for(int i = 0; i < 20; i++) RenderSounds.PlaySound("Hit");
		Assert.Equal(20, Regex.Matches(Output, @"\[sound\] hit[AB] volume 0.5 pitch 1\n").Count);
		Assert.Contains("hitA", Output);
		Assert.Contains("hitB", Output);

		RenderSounds.PlaySound("Zap");
		float pitch = float.Parse(Regex.Match(Output, @"zap volume 1 pitch ([\d.]+)").Groups[1].Value, CultureInfo.InvariantCulture);
		// A variance of 0.2 bounds the pitch to 0.8 through 1.2. A Hit played right after still
		// logs pitch 1, so the variance does not carry over to the next entry.
		Assert.InRange(pitch, 0.8f, 1.2f);
		Assert.NotEqual(1f, pitch);
		RenderSounds.PlaySound("Hit");
		Assert.EndsWith("pitch 1\n", Output);
		int lines = Output.Length;
		RenderSounds.PlaySound("Nothing");
		Assert.Equal(lines, Output.Length);
	}

	[Fact]
	public void JetPackThrustsUpWithFlameTrailsAndSoundWhileHeld()
	{
		BuildPlayScene();
		Run(10);
		Transform player = GameObject.Find("Player").transform;
		float height = player.position.magnitude;
		// Holding W shows the flame, lifts the player more than 0.2 further from the origin and
		// plays Jetpack at least twice, with one trail left per Jetpack sound.
		Run(12, KeyCode.W);
		Assert.True(Shows("Flame"));
		Assert.True(player.position.magnitude > height + 0.2f);
		Assert.True(Plays("Jetpack") >= 2);
		Assert.Equal(Plays("Jetpack"), Count("Trail(Clone)"));
		Run(2);
		Assert.False(Shows("Flame"));
		Run(2, KeyCode.Mouse1);
		Assert.True(Shows("Flame"));
	}

	[Fact]
	public void BrakesSlowTheRootBodyWhileHeld()
	{
		GameObject car = Make("Car", Vector2.zero);
		Rigidbody2D rb = Add<Rigidbody2D>(car, b => { b.mass = 2; b.velocity = new Vector2(10, 0); });
		GameObject pedal = Make("Pedal", Vector2.zero, car.transform);
		Press(pedal, Add<Brakes>(pedal), KeyCode.S);
		// Two frames with S held slow the mass 2 body, whose brake sits on a child, from 10 to
		// 9.7. Once S is released the velocity stays fixed, so braking acts only while S is down.
		Run(2, KeyCode.S);
		Near(new Vector2(9.7f, 0), rb.velocity);
		Run(2);
		Vector2 released = rb.velocity;
		Run(3);
		Assert.Equal(released, rb.velocity);
	}

	[Fact]
	public void RocketThrustsThenCoastsFacingItsVelocityAndExplodesOnImpact()
	{
		BuildSounds();
		Add<BoxCollider2D>(Make("Wall", new Vector2(10, 0)), b => b.size = new Vector2(1, 10));
		Transform rocket = Object.Instantiate(RocketPrefab());
		Rigidbody2D rb = rocket.GetComponent<Rigidbody2D>();
		rb.velocity = new Vector2(5, 0);
		// During the first 5 frames the flame shows, a trail spawns and the rocket's up axis
		// follows its velocity.
		Run(5);
		Assert.True(Shows("Flame"));
		Assert.True(Count("Trail(Clone)") >= 1);
		Near(rb.velocity.normalized, rocket.up);
		// By 15 frames the thrust has ended: the flame is off, the x speed is past 15, and the
		// next frame leaves the velocity unchanged.
		Run(10);
		Assert.False(Shows("Flame"));
		Vector2 coasting = rb.velocity;
		Assert.True(coasting.x > 15);
		Run(1);
		Assert.Equal(coasting, rb.velocity);

		// Twenty more frames reach the wall at x = 10, which removes the rocket and leaves one
		// explosion and one Explode sound.
		Run(20);
		Assert.Equal(0, Count("Rocket(Clone)"));
		Assert.Equal(1, Count("Explosion(Clone)"));
		Assert.Equal(1, Plays("Explode"));
	}

	[Fact]
	public void ExplosionKnocksBackWithLinearFalloffAndPushesTheBallThroughBall()
	{
		BuildSounds();
		GameObject crate = Make("Crate", new Vector2(2, 0)), ball = Make("Ball", new Vector2(0, -1.5f)), far = Make("Far", new Vector2(5, 0));
		GameObject touching = Make("Touching", new Vector2(0.3f, 0));
		foreach(GameObject body in new[] { crate, ball, far, touching })
		{
			Add<Rigidbody2D>(body, b => b.mass = 2);
			Add<CircleCollider2D>(body);
		}
		Add<Ball>(ball);
		Add<Explosion>(Make("Explosion", Vector2.zero));
		// All four bodies start at rest with mass 2, so expected speeds of 12.5, 15 and 20 mean
		// impulses of 25, 30 and 40 on the crate, ball and touching body. The impulse is larger
		// the closer the body sits, and the body at x = 5 gets none.
		Run(1);
		Near(new Vector2(12.5f, 0), crate.GetComponent<Rigidbody2D>().velocity);
		Near(new Vector2(0, -15), ball.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(Vector2.zero, far.GetComponent<Rigidbody2D>().velocity);
		// Spawned inside a body's bounds: full push, along the line to its centre.
		Near(new Vector2(20, 0), touching.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(1, Plays("Explode"));
	}

	[Fact]
	public void BodiesFallTowardTheAsteroidWeakerWhenGroundedWithFeetToward()
	{
		Make("Asteroid", new Vector2(0, -100));
		Add<BoxCollider2D>(Make("Floor", new Vector2(0, -0.5f)), b => b.size = new Vector2(4, 1));
		GameObject walker = Make("Walker", new Vector2(0, 0.7f)), faller = Make("Faller", new Vector2(10, -100));
		Add<Rigidbody2D>(walker);
		Add<CircleCollider2D>(walker);
		Add<Animator>(walker);
		Add<PlatformerCore>(walker);
		Add<FallTowardAsteroid>(walker);
		Add<Rigidbody2D>(faller);
		Add<FallTowardAsteroid>(faller);
		// After one frame the grounded walker has gained 0.06 toward the asteroid and the free
		// faller 0.6, so the walker gets a tenth as much. The faller is also turned so its up axis
		// points away from the asteroid.
		Run(1);
		Near(new Vector2(0, -0.06f), walker.GetComponent<Rigidbody2D>().velocity, 0.001f);
		Near(new Vector2(-0.6f, 0), faller.GetComponent<Rigidbody2D>().velocity, 0.001f);
		Near(new Vector2(1, 0), faller.transform.up);
	}

	[Fact]
	public void OrthoDecayDampsOnlyTheSidewaysVelocity()
	{
		Make("Asteroid", Vector2.zero);
		GameObject ball = Make("Ball", new Vector2(0, 10));
		Rigidbody2D rb = Add<Rigidbody2D>(ball, b => b.velocity = new Vector2(10, -5));
		Add<OrthoDecay>(ball);
		// With the ball straight above the asteroid, y is radial and x sideways. One frame takes
		// 0.01 off the sideways 10 and leaves the radial -5 untouched.
		Run(1);
		Near(new Vector2(9.99f, -5), rb.velocity, 0.001f);
	}

	[Fact]
	public void TotalSpeedLimitRemovesOnlyTheExcess()
	{
		Rigidbody2D fast = Add<Rigidbody2D>(Make("Fast", Vector2.zero), b => { b.mass = 3; b.velocity = new Vector2(13, 0); });
		Rigidbody2D limit = Add<Rigidbody2D>(Make("AtLimit", Vector2.zero), b => b.velocity = new Vector2(6, 8));
		Add<TotalSpeedLimit>(fast.gameObject);
		Add<TotalSpeedLimit>(limit.gameObject);
		// One frame cuts the mass 3 body from 13 to 10 along the same line and leaves (6, 8),
		// already at speed 10, unchanged, so 10 is the cap.
		Run(1);
		Near(new Vector2(10, 0), fast.velocity);
		Near(new Vector2(6, 8), limit.velocity);
	}

	[Fact]
	public void ForcedClockwiseHoldsRightOrLeftWhenReversed()
	{
		Rigidbody2D ahead = Add<Rigidbody2D>(Make("Ahead", Vector2.zero)), back = Add<Rigidbody2D>(Make("Back", Vector2.zero));
		Add<ForcedClockwise>(Make("Brain", Vector2.zero), f => f.Controlling = new List<FourWayControllable> { Add<MovementTopDown>(ahead.gameObject) });
		Add<ForcedClockwise>(Make("ReverseBrain", Vector2.zero), f => { f.Reverse = true; f.Controlling = new List<FourWayControllable> { Add<MovementTopDown>(back.gameObject) }; });
		Run(5);
		Assert.True(ahead.velocity.x > 1);
		Assert.True(back.velocity.x < -1);
	}

	[Fact]
	public void CameraFollowsTheWeightedPointZoomsOutCappedAndTabTurnsIt()
	{
		GameObject asteroid = Make("Asteroid", Vector2.zero), player = Make("Player", new Vector2(0, 10));
		GameObject view = Make("Main Camera", Vector2.zero);
		view.transform.position = new Vector3(0, 0, -10);
		Camera camera = Add<Camera>(view);
		Add<CameraFollow>(view, f => { f.Player = player.transform; f.Asteroid = asteroid.transform; });
		// With the player 10 above the asteroid, the camera moves to y = 6.5, 65 percent of the
		// way to the player, keeping z at -10 and size 5.
		Run(1);
		Assert.Equal(new Vector3(0, 6.5f, -10), view.transform.position);
		Assert.Equal(5, camera.orthographicSize, 3);

		player.transform.position = new Vector2(0, 100);
		Run(1);
		Assert.Equal(5.75f, camera.orthographicSize, 3);
		player.transform.position = new Vector2(0, 1000);
		Run(100);
		Assert.InRange(camera.orthographicSize, 14.9f, 15f);

		// Tab makes the camera take the player's 30 degree turn. After a free frame, Tab again
		// stops it following, so a later turn to 60 leaves it at 30.
		player.transform.eulerAngles = new Vector3(0, 0, 30);
		Run(1, KeyCode.Tab);
		Assert.Equal(30, view.transform.eulerAngles.z, 3);
		Run(1);
		Run(1, KeyCode.Tab);
		player.transform.eulerAngles = new Vector3(0, 0, 60);
		Run(1);
		Assert.Equal(30, view.transform.eulerAngles.z, 3);
	}

	[Fact]
	public void IdleSpritesAlternatesTwoFramesAtItsRate()
	{
		GameObject star = Make("Star", Vector2.zero);
		SpriteRenderer rend = Add<SpriteRenderer>(star);
		Add<IdleSprites>(star, i => { i.Frame1 = new Sprite { name = "one" }; i.Frame2 = new Sprite { name = "two" }; });
		var shown = new List<string>();
		for(int i = 0; i < 100; i++)
		{
			Run(1);
			shown.Add(rend.sprite.name);
		}
		Assert.Equal(new[] { "one", "two" }, shown.Distinct().OrderBy(n => n));
		Assert.InRange(shown.Zip(shown.Skip(1), (a, b) => a != b).Count(changed => changed), 4, 5);
	}

	[Fact]
	public void PopDisappearGrowsThenVanishes()
	{
		GameObject puff = Make("Puff", Vector2.zero);
		puff.transform.localScale = new Vector3(2, 2, 1);
		// From scale 2 with PopSize 1 and a life of 0.2, six frames grow the object to 3 and six
		// more remove it.
		Add<PopDisappear>(puff, p => { p.LifeTime = 0.2f; p.PopSize = 1; });
		Run(6);
		Near(new Vector2(3, 3), puff.transform.localScale);
		Run(6);
		Assert.Equal(0, Count("Puff"));
	}
}
