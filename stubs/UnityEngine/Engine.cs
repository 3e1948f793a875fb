// A plain stand-in for the Unity engine: time, input, logging, scenes and the host loop that runs them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace UnityEngine
{
	// The one part that is not Unity's API: what the engine does around the scripts, frame by frame.
	public static class Host
	{
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<GameObject> doomed = new List<GameObject>();
		static Dictionary<string, Action> builders = new Dictionary<string, Action>();

		public static string Scene { get; private set; }
		public static bool Quit { get; internal set; }

		public static void Register(string scene, Action build) => builders[scene] = build;

		// Keeps an object and its children out of the scene: it never runs, and its copies do.
		public static Transform Prefab(GameObject go)
		{
			objects.RemoveAll(g => g.transform.root == go.transform);
			return go.transform;
		}

		// One frame of Time.deltaTime with these keys (Mouse0, Mouse1 for the buttons) held.
		public static void Frame(Vector3 mouse, params KeyCode[] held)
		{
			Input.Set(mouse, held);
			for(List<MonoBehaviour> fresh; (fresh = Behaviours().Where(b => !b.started).ToList()).Count > 0;)
				foreach(MonoBehaviour b in fresh)
				{
					b.started = true;
					b.Message("Start");
				}
			Each("FixedUpdate");
			Physics2D.Step();
			Each("Update");
			foreach(GameObject go in doomed.ToList()) Kill(go);
			doomed.Clear();
			Time.frame++;
		}

		// An empty world at time zero, for a test to build on.
		public static void Reset()
		{
			objects.Clear();
			doomed.Clear();
			builders.Clear();
			Physics2D.touching.Clear();
			Input.Set(Vector3.zero, new KeyCode[0]);
			Time.frame = 0;
			Quit = false;
			Scene = null;
		}

		internal static void Load(string scene)
		{
			for(GameObject go; (go = objects.FirstOrDefault(g => !g.transform.root.gameObject.kept)) != null;)
				Kill(go);
			Console.WriteLine("[scene] " + scene);
			Scene = scene;
			builders[scene]();
		}

		static IEnumerable<MonoBehaviour> Behaviours() => objects.SelectMany(g => g.components.OfType<MonoBehaviour>());

		static void Each(string message)
		{
			foreach(MonoBehaviour b in Behaviours().ToList())
				if(b.started && objects.Contains(b.gameObject)) b.Message(message);
		}

		static void Kill(GameObject go)
		{
			if(!objects.Remove(go)) return;
			foreach(Transform child in go.transform.children.ToList()) Kill(child.gameObject);
			go.transform.parent?.children.Remove(go.transform);
			foreach(MonoBehaviour b in go.components.OfType<MonoBehaviour>()) b.Message("OnDestroy");
		}
	}

	public static class Time
	{
		internal static int frame;
		public const float deltaTime = 0.02f;
		public static float time => frame*deltaTime;
		public static float fixedTime => time;
	}

	public enum KeyCode
	{
		None, Space, Tab, Escape, Return, UpArrow, DownArrow, LeftArrow, RightArrow,
		Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Mouse0, Mouse1
	}

	public static class Input
	{
		static HashSet<KeyCode> held = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
		public static Vector3 mousePosition { get; private set; }
		public static bool anyKeyDown => pressed.Count > 0;

		internal static void Set(Vector3 mouse, KeyCode[] keys)
		{
			pressed = keys.Where(k => !held.Contains(k)).ToHashSet();
			held = keys.ToHashSet();
			mousePosition = mouse;
		}

		public static bool GetKey(KeyCode key) => held.Contains(key);
		public static bool GetKeyDown(KeyCode key) => pressed.Contains(key);
		public static bool GetMouseButton(int button) => GetKey(KeyCode.Mouse0 + button);
		public static bool GetMouseButtonDown(int button) => GetKeyDown(KeyCode.Mouse0 + button);
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.Error.WriteLine(message);
		// Editor drawing: nothing to draw here.
		public static void DrawLine(Vector3 start, Vector3 end) { }
	}

	public static class Application
	{
		public static void Quit()
		{
			Console.WriteLine("[app] quit");
			Host.Quit = true;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		// Destroys every object not kept by DontDestroyOnLoad, then builds the named scene.
		public static void LoadScene(string sceneName) => Host.Load(sceneName);
	}
}
