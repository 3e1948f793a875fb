// The example host: does the engine's part for the game. It builds the scenes in code, since the
// engine's scene files and art are not in the project, and plays the game from typed input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CytaLia.Control;
using CytaLia.Juice;
using CytaLia.Lifecycle;
using CytaLia.Movement;
using CytaLia.Weapons;

public static class Program
{
	public static void Main()
	{
		RegisterScenes();
		SceneManager.LoadScene("Title");

		// Each line: FRAMES [KEY ...] [@X,Y]
		Vector3 mouse = new Vector3(400, 300);
		for(string line; !Host.Quit && (line = Console.ReadLine()) != null;)
		{
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0 || words[0].StartsWith("#")) continue;
			var keys = new List<KeyCode>();
			foreach(string word in words.Skip(1))
			{
				if(word.StartsWith("@"))
				{
					float[] xy = word.Substring(1).Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
					mouse = new Vector3(xy[0], xy[1]);
				}
				else keys.Add(Enum.Parse<KeyCode>(word));
			}
			for(int i = int.Parse(words[0]); i > 0 && !Host.Quit; i--)
				Host.Frame(mouse, keys.ToArray());
			Console.WriteLine(Status());
		}
	}

	// The title holds the Menu, which carries over; every play mode gets the one play scene.
	public static void RegisterScenes()
	{
		Host.Register("Title", () => new GameObject("Menu").AddComponent<Menu>());
		Host.Register("ModeSelect", () => { });
		foreach(string scene in new[] { "PlayScene", "PlayHard", "PlayVeryHard", "PlayBouncy", "ChillMode" })
			Host.Register(scene, BuildPlayScene);
	}

	static string Status()
	{
		string status = $"{Host.Scene} t={Time.time:0.00}";
		GameObject player = GameObject.Find("Player"), ball = GameObject.Find("Ball");
		if(player == null) return status;
		GoalMaster goals = GameObject.Find("GoalMaster").GetComponent<GoalMaster>();
		Transform camera = Camera.main.transform;
		Func<string, bool> shows = name => GameObject.Find(name).GetComponent<SpriteRenderer>().enabled;
		return status + $" | player {player.transform.position} v {player.GetComponent<Rigidbody2D>().velocity}"
			+ $" grounded {!player.GetComponent<Animator>().GetBool("Jump")}"
			+ $" | ball {ball.transform.position} v {ball.GetComponent<Rigidbody2D>().velocity}"
			+ $" | {goals.PlayerText.text} {goals.EnemyText.text} '{goals.Announcement.text}'"
			+ $" | goal {shows("Goal")} opener {shows("Opener")} flame {shows("Flame")}"
			+ $" | camera {camera.position} turned {camera.eulerAngles.z:0} size {Camera.main.orthographicSize:0.00}";
	}

	public static GameObject Make(string name, Vector2 position, Transform parent = null)
	{
		var go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	public static T Add<T>(GameObject go, Action<T> setup = null) where T : Component
	{
		T component = go.AddComponent<T>();
		setup?.Invoke(component);
		return component;
	}

	static Sprite Art(string name) => new Sprite { name = name };

	public static void Press<T>(GameObject go, T target, params KeyCode[] keys) where T : ButtonPressControllable =>
		Add<ButtonPressInput>(go, i => { i.ToControl = target; i.Bindings = keys.ToList(); });

	static Transform Flame(Transform parent)
	{
		GameObject flame = Make("Flame", parent.position - parent.up*0.3f, parent);
		Add<SpriteRenderer>(flame, r => r.sprite = Art("flame"));
		return flame.transform;
	}

	static Transform TrailPrefab()
	{
		var trail = new GameObject("Trail");
		Add<SpriteRenderer>(trail, r => r.sprite = Art("smoke"));
		Add<PopDisappear>(trail, p => { p.LifeTime = 0.3f; p.PopSize = 1f; });
		return Host.Prefab(trail);
	}

	public static Transform RocketPrefab()
	{
		var explosion = new GameObject("Explosion");
		Add<Explosion>(explosion);
		Add<JuiceSplatter>(explosion, j => { j.Sprites = new List<Sprite> { Art("spark") }; j.TriggerOnStart = true; j.TriggerOnDestroy = false; });
		Add<DestroyTimer>(explosion, d => d.Lifetime = 0.5f);

		var rocket = new GameObject("Rocket");
		Add<Rigidbody2D>(rocket);
		Add<CircleCollider2D>(rocket, c => c.radius = 0.15f);
		Add<Rocket>(rocket, r => { r.Flame = Flame(rocket.transform); r.TrailPrefab = TrailPrefab(); r.TrailInterval = 0.05f; r.ExplosionPrefab = Host.Prefab(explosion); });
		return Host.Prefab(rocket);
	}

	static GameObject Walker(string name, Vector2 position)
	{
		GameObject walker = Make(name, position);
		Add<Rigidbody2D>(walker);
		Add<CircleCollider2D>(walker);
		Add<Animator>(walker);
		Add<PlatformerCore>(walker);
		Add<FallTowardAsteroid>(walker);
		return walker;
	}

	// One entry, with one placeholder clip, for every name the scripts play.
	public static void BuildSounds() =>
		Add<RenderSounds>(Make("Sounds", Vector2.zero), s => s.Sounds =
			new[] { "PlayerScore", "WinMatch", "RobotScore", "LoseMatch", "Jetpack", "Shoot", "Explode" }
				.Select(name => new SoundEntry { Name = name, Sounds = new List<AudioClip> { new AudioClip { name = name } } }).ToList());

	public static void BuildPlayScene()
	{
		Add<CircleCollider2D>(Make("Asteroid", Vector2.zero), c => c.radius = 5f);

		GameObject player = Walker("Player", new Vector2(0, 5.5f));
		var walk = Add<PlatformerHorizontalMovement>(player);
		Add<FourWayInput>(player, i =>
		{
			i.ToControl = walk;
			i.Bindings = new List<FourWayInput.InputBinding>
			{
				new FourWayInput.InputBinding { Left = KeyCode.A, Right = KeyCode.D },
				new FourWayInput.InputBinding { Up = KeyCode.UpArrow, Left = KeyCode.LeftArrow, Down = KeyCode.DownArrow, Right = KeyCode.RightArrow },
			};
		});
		Press(player, Add<PlatformerJumpImpulse>(player), KeyCode.Space);
		Press(player, Add<Brakes>(player), KeyCode.S);
		Add<MouseClickInput>(player, i => i.ToControl = Add<ControlsWeapon>(player));

		GameObject pack = Make("JetPack", new Vector2(-0.3f, 5.5f), player.transform);
		Press(pack, Add<JetPack>(pack, j => { j.Flame = Flame(pack.transform); j.TrailPrefab = TrailPrefab(); j.TrailInterval = 0.1f; }), KeyCode.W);

		// The gun fires along its FirePoint's up: forward and down, toward the ground ahead.
		GameObject gun = Make("Gun", new Vector2(0.4f, 5.5f), player.transform);
		Add<WeaponCore>(gun);
		Add<SpriteRenderer>(gun, r => r.sprite = Art("gun"));
		GameObject firePoint = Make("FirePoint", new Vector2(0.8f, 5.5f), gun.transform);
		firePoint.transform.eulerAngles = new Vector3(0, 0, -150);
		Add<Gun>(gun, g => { g.FirePoint = firePoint.transform; g.ProjectilePrefab = RocketPrefab(); });
		Add<Aimable>(gun);
		Add<MouseAim>(gun);

		GameObject robot = Walker("Robot", new Vector2(0, -5.5f));
		var robotWalk = Add<PlatformerHorizontalMovement>(robot);
		Add<ForcedClockwise>(Make("RobotBrain", Vector2.zero), f => f.Controlling = new List<FourWayControllable> { robotWalk });

		GameObject ball = Make("Ball", new Vector2(1.85f, 5.07f));
		Add<Rigidbody2D>(ball);
		Add<CircleCollider2D>(ball, c => c.radius = 0.4f);
		Add<Ball>(ball);
		Add<FallTowardAsteroid>(ball);
		Add<OrthoDecay>(ball);
		Add<TotalSpeedLimit>(ball);

		// Goal and Opener stand across the ball's path around the asteroid, on either side.
		GameObject goal = Make("Goal", new Vector2(-6, 0));
		Add<BoxCollider2D>(goal, b => { b.size = new Vector2(2.5f, 0.3f); b.isTrigger = true; });
		Add<SpriteRenderer>(goal, r => r.sprite = Art("goal"));
		Add<Goal>(goal);
		GameObject opener = Make("Opener", new Vector2(6, 0));
		Add<BoxCollider2D>(opener, b => { b.size = new Vector2(2.5f, 0.3f); b.isTrigger = true; });
		Add<SpriteRenderer>(opener, r => r.sprite = Art("opener"));
		Add<Opener>(opener);

		Add<GoalMaster>(Make("GoalMaster", Vector2.zero), m =>
		{
			m.PlayerText = Add<Text>(Make("PlayerText", Vector2.zero));
			m.EnemyText = Add<Text>(Make("EnemyText", Vector2.zero));
			m.Announcement = Add<Text>(Make("Announcement", Vector2.zero));
		});
		BuildSounds();

		GameObject camera = Make("Main Camera", Vector2.zero);
		camera.transform.position = new Vector3(0, 0, -10);
		Add<Camera>(camera);
		Add<CameraFollow>(camera, f => { f.Player = player.transform; f.Asteroid = GameObject.Find("Asteroid").transform; });

		GameObject star = Make("Star", new Vector2(4, 8));
		Add<SpriteRenderer>(star);
		Add<IdleSprites>(star, i => { i.Frame1 = Art("star1"); i.Frame2 = Art("star2"); });
	}
}
