// Stand-in for Unity's built-in components and assets (UnityEngine): Camera, AudioSource,
// SpriteRenderer, Sprite, colliders, Animator, Texture2D, Resources, PlayerPrefs and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 1;
		public static Camera main { get { GameObject go = GameObject.FindWithTag("MainCamera"); return go ? go.GetComponent<Camera>() : null; } }
	}

	/// <summary>No sound device here: volume is kept, playing does nothing.</summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public void Play() { }
		public void Stop() { }
	}

	public class Sprite : Object { }

	public class SpriteRenderer : Component
	{
		public Sprite sprite;
		public Color color = Color.white;
		public string sortingLayerName = "Default";
		public int sortingOrder;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	/// <summary>A trigger in world units around its object's position.</summary>
	public abstract class Collider2D : Collider
	{
		public Vector2 center;
		internal Vector2 Center { get { Vector3 p = transform.position; return new Vector2(p.x + center.x, p.y + center.y); } }

		internal static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D && b is BoxCollider2D) return Overlap(b, a);
			Vector2 ca = a.Center, cb = b.Center;
			if (b is CircleCollider2D circle)
			{
				float r = circle.radius, dx, dy;
				if (a is CircleCollider2D other) { dx = ca.x - cb.x; dy = ca.y - cb.y; r += other.radius; }
				else
				{
					Vector2 half = new Vector2(((BoxCollider2D)a).size.x / 2, ((BoxCollider2D)a).size.y / 2);
					dx = cb.x - Math.Clamp(cb.x, ca.x - half.x, ca.x + half.x);
					dy = cb.y - Math.Clamp(cb.y, ca.y - half.y, ca.y + half.y);
				}
				return dx * dx + dy * dy < r * r;
			}
			Vector2 sa = ((BoxCollider2D)a).size, sb = ((BoxCollider2D)b).size;
			return Math.Abs(ca.x - cb.x) < (sa.x + sb.x) / 2 && Math.Abs(ca.y - cb.y) < (sa.y + sb.y) / 2;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
	}

	/// <summary>
	/// The clips are the host's data: events maps a trigger to the method its clip calls on this
	/// object and after how many seconds of game time. Triggers without an event do nothing.
	/// </summary>
	public class Animator : Behaviour
	{
		public Dictionary<string, (string method, float delay)> events = new Dictionary<string, (string, float)>();

		public void SetTrigger(string name)
		{
			if (!enabled || !events.TryGetValue(name, out var e)) return;
			Player._timers.Add(new Player.Timer { owner = this, due = Player._time + e.delay, act = () => gameObject.SendMessage(e.method) });
		}

		public void Play(string stateName) { }
		public void StopPlayback() { }
	}

	public enum TextureFormat { RGB24 }

	/// <summary>No renderer here: the picture keeps its size only.</summary>
	public class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) { this.width = width; this.height = height; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Player._prefabs.TryGetValue(path, out GameObject go) ? go : null; }

		/// <summary>Art is missing: a Sprite path gives a blank placeholder named after it.</summary>
		public static T Load<T>(string path) where T : Object
		{
			return typeof(T) == typeof(Sprite) ? (T)(Object)new Sprite { name = path } : (T)Load(path);
		}

		public static void UnloadUnusedAssets() { }
	}

	public static class LayerMask
	{
		/// <summary>Only the Default layer is asked for.</summary>
		public static int NameToLayer(string layerName) { return 0; }
	}

	/// <summary>Kept in memory; Save writes them to $XDG_CONFIG_HOME (default ~/.config)/unity3d/prefs.json.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> _values = new Dictionary<string, object>();

		static string File
		{
			get
			{
				string home = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
				if (string.IsNullOrEmpty(home)) home = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
				return Path.Combine(home, "unity3d", "prefs.json");
			}
		}

		internal static void Read()
		{
			_values = !System.IO.File.Exists(File) ? new Dictionary<string, object>()
				: JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(System.IO.File.ReadAllText(File))
					.ToDictionary(p => p.Key, p => p.Value.ValueKind == JsonValueKind.Number ? (object)p.Value.GetInt32() : p.Value.GetString());
		}

		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(File));
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(_values));
		}

		public static bool HasKey(string key) { return _values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return _values.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return _values.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { _values[key] = value; }
		public static void SetString(string key, string value) { _values[key] = value; }
		public static void DeleteAll() { _values.Clear(); }
	}
}
