// Stand-in for the Unity engine's built-in components and assets: sprites, colliders, camera,
// audio and resources. A plain replacement: nothing is drawn and no sound device is used; audio
// prints what it plays.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
	}

	/// <summary>Orthographic, one world unit a screen pixel, centred on its transform.</summary>
	public class Camera : Behaviour
	{
		public float orthographicSize = Screen.height / 2f;

		public static Camera main { get { return Object.FindObjectOfType<Camera>(); } }

		float UnitsPerPixel { get { return orthographicSize * 2f / Screen.height; } }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - Screen.width / 2f) * UnitsPerPixel, c.y + (p.y - Screen.height / 2f) * UnitsPerPixel, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / UnitsPerPixel + Screen.width / 2f, (p.y - c.y) / UnitsPerPixel + Screen.height / 2f, p.z - c.z);
		}
	}

	/// <summary>Prints each clip it plays; a one-shot plays for its clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		bool playing, paused;
		float oneShotUntil = -1;

		public bool isPlaying { get { return (playing && !paused) || Time.time < oneShotUntil; } }

		public void Play()
		{
			playing = true;
			paused = false;
			Engine.Print("music: " + (clip != null ? clip.name : "none"));
		}

		public void PlayOneShot(AudioClip shot)
		{
			Engine.Print("sound: " + (shot != null ? shot.name : "none"));
			if (shot != null)
				oneShotUntil = Math.Max(oneShotUntil, Time.time + shot.length);
		}

		public void Stop() { playing = false; paused = false; oneShotUntil = -1; }
		public void Pause() { paused = true; }
		public void UnPause() { paused = false; }
	}

	public class AudioClip : Object
	{
		float clipLength;

		/// <summary>A blank clip: no samples, only a name and a length.</summary>
		internal AudioClip(string name, float length)
		{
			this.name = name;
			clipLength = length;
		}

		public float length { get { return clipLength; } }
	}

	public class Sprite : Object
	{
		Bounds spriteBounds;

		/// <summary>A blank sprite of the given size in pixels, at 100 pixels a world unit.</summary>
		internal Sprite(string name, float width, float height)
		{
			this.name = name;
			spriteBounds = new Bounds(Vector3.zero, new Vector3(width / 100f, height / 100f, 0));
		}

		public Bounds bounds { get { return spriteBounds; } }
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }

		internal TextAsset(string name, string text)
		{
			this.name = name;
			this.text = text;
		}
	}

	public class Texture2D : Object
	{
		readonly Color[] pixels;

		public int width { get; private set; }
		public int height { get; private set; }

		/// <summary>A new texture is black.</summary>
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
			for (int i = 0; i < pixels.Length; i++)
				pixels[i] = Color.black;
		}

		/// <summary>Coordinates outside the texture are clamped to its edge.</summary>
		public Color GetPixel(int x, int y)
		{
			return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)];
		}

		public void SetPixel(int x, int y, Color color)
		{
			pixels[y * width + x] = color;
		}
	}

	/// <summary>Assets from src/Resources beside the executable: .json as TextAsset, .png as Sprite.</summary>
	public static class Resources
	{
		internal static string Root
		{
			get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "src", "Resources"); }
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			List<T> found = new List<T>();
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir))
				return found.ToArray();
			List<string> files = new List<string>(Directory.GetFiles(dir));
			files.Sort(NaturalOrder);
			foreach (string file in files)
			{
				string name = Path.GetFileNameWithoutExtension(file);
				Object asset = null;
				if (typeof(T) == typeof(TextAsset) && file.EndsWith(".json"))
					asset = new TextAsset(name, File.ReadAllText(file));
				else if (typeof(T) == typeof(Sprite) && file.EndsWith(".png"))
				{
					byte[] png = File.ReadAllBytes(file);
					asset = new Sprite(name, BigEndian(png, 16), BigEndian(png, 20));
				}
				if (asset != null)
					found.Add((T)asset);
			}
			return found.ToArray();
		}

		static int BigEndian(byte[] b, int at)
		{
			return b[at] << 24 | b[at + 1] << 16 | b[at + 2] << 8 | b[at + 3];
		}

		/// <summary>Compares names with their digit runs as numbers, so lines_2 comes before lines_10.</summary>
		static int NaturalOrder(string a, string b)
		{
			string[] pa = Regex.Split(Path.GetFileName(a), "([0-9]+)");
			string[] pb = Regex.Split(Path.GetFileName(b), "([0-9]+)");
			for (int i = 0; i < Math.Min(pa.Length, pb.Length); i++)
			{
				int c = i % 2 == 1 ? long.Parse(pa[i]).CompareTo(long.Parse(pb[i])) : string.CompareOrdinal(pa[i], pb[i]);
				if (c != 0)
					return c;
			}
			return pa.Length.CompareTo(pb.Length);
		}
	}
}
