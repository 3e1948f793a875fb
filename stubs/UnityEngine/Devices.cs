// A plain stand-in for the Unity engine: rendering, sound and UI parts only hold what is set and report it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	// Blank named placeholders for art and sound.
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class SpriteRenderer : Component
	{
		public bool enabled = true;
		public Sprite sprite;
	}

	public class Animator : Component
	{
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
	}

	public class AudioSource : Component
	{
		public float pitch = 1f;
		public void PlayOneShot(AudioClip clip, float volumeScale = 1f) =>
			Console.WriteLine($"[sound] {clip.name} volume {volumeScale:0.##} pitch {pitch:0.##}");
	}

	// Orthographic, on an 800 x 600 screen.
	public class Camera : Component
	{
		public float orthographicSize = 5f;
		public static Camera main => Host.objects.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		public Vector3 ScreenToWorldPoint(Vector3 screen)
		{
			float unitsPerPixel = orthographicSize/300f;
			Vector2 offset = new Vector2((screen.x - 400)*unitsPerPixel, (screen.y - 300)*unitsPerPixel);
			Vector3 world = transform.position + (Vector3)transform.TransformDirection(offset);
			return new Vector3(world.x, world.y, world.z + screen.z);
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}
