// Stand-in for the Unity engine: animation, camera, audio, drawing, logging, saved prefs and the application. No engine runs here; nothing is drawn or sounded.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AnimationClip : Object
	{
		public float length { get; set; }
	}

	public class AnimationState
	{
		public string name { get; internal set; }
		public AnimationClip clip { get; internal set; }

		public float length
		{
			get { return clip.length; }
		}
	}

	// Keeps only the timing of clips: a clip plays for its length of game time.
	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		List<(AnimationState s, double start, double end)> plan = new List<(AnimationState, double, double)>();

		internal override void OnCloned()
		{
			states = new Dictionary<string, AnimationState>(states);
			plan = new List<(AnimationState, double, double)>(plan);
		}

		// Host: gives the component a clip under a name.
		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { name = newName, clip = clip };
		}

		public AnimationState this[string name]
		{
			get { return states.TryGetValue(name, out AnimationState s) ? s : null; }
		}

		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null)
			{
				return false;
			}
			plan.Clear();
			plan.Add((s, Time.now, Time.now + s.length));
			return true;
		}

		// Starts when what is playing or queued ends.
		public void PlayQueued(string animation)
		{
			AnimationState s = this[animation];
			if (s != null)
			{
				double start = Time.now;
				foreach (var p in plan)
				{
					start = Math.Max(start, p.end);
				}
				plan.Add((s, start, start + s.length));
			}
		}

		public bool IsPlaying(string name)
		{
			return plan.Exists(p => p.s.name == name && p.start <= Time.now && Time.now < p.end);
		}
	}

	public class Animator : Behaviour
	{
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;

		// The enabled camera of an active object tagged MainCamera.
		public static Camera main
		{
			get
			{
				foreach (GameObject g in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera c = g.GetComponent<Camera>();
					if (c != null && c.enabled)
					{
						return c;
					}
				}
				return null;
			}
		}
	}

	public class AudioClip : Object
	{
	}

	// Nothing sounds here.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;

		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public static class AudioListener
	{
		public static float volume = 1f;
	}

	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
	}

	// Nothing is drawn here.
	public static class GUI
	{
		public static Color color = Color.white;

		public static void DrawTexture(Rect position, Texture image) { }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed numbers the host may overwrite, while Unity's Screen.width and height
		/// are read-only and give the current window or display size.
		/// </summary>
		public static int width = 1280;
		public static int height = 720;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Out.WriteLine(message); }
		public static void LogError(object message) { Console.Out.WriteLine("Error: " + message); }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HeaderAttribute : Attribute
	{
		public readonly string header;

		public HeaderAttribute(string header)
		{
			this.header = header;
		}
	}

	public static class Application
	{
		// Host: set by Quit; the host ends its loop.
		public static bool HasQuit;

		public static void Quit()
		{
			HasQuit = true;
			PlayerPrefs.Save();
		}

		public static void OpenURL(string url)
		{
			// Only prints the address; Unity hands it to the system to open.
			Console.Out.WriteLine("OpenURL: " + url);
		}

		public static void CaptureScreenshot(string filename, int superSize = 1)
		{
			// No image file is written here, unlike Unity.
			Console.Out.WriteLine("CaptureScreenshot: " + filename + " (size x" + superSize + ")");
		}
	}

	// Values live in memory; Save writes them to a text file at Path, read back at first use.
	public static class PlayerPrefs
	{
		/// <summary>
		/// A relative path, so the file lands in the process's current directory rather than in
		/// Unity's own store for each platform.
		/// </summary>
		public static string Path = "PlayerPrefs.txt";
		static Dictionary<string, object> data;
		static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		static Dictionary<string, object> D
		{
			get
			{
				if (data == null)
				{
					Load();
				}
				return data;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			return D.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			return D.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		}

		public static void SetInt(string key, int value) { D[key] = value; }
		public static void SetString(string key, string value) { D[key] = value ?? ""; }
		public static bool HasKey(string key) { return D.ContainsKey(key); }
		public static void DeleteAll() { data = new Dictionary<string, object>(); }

		// One line a key: type, key and value, split by tabs.
		public static void Save()
		{
			var lines = new List<string>();
			foreach (var p in D)
			{
				string type = p.Value is int ? "int" : p.Value is float ? "float" : "string";
				lines.Add(type + "\t" + Escape(p.Key) + "\t" + Escape(Convert.ToString(p.Value, Inv)));
			}
			try
			{
				File.WriteAllLines(Path, lines);
			}
			catch (Exception e)
			{
				Debug.LogError("PlayerPrefs.Save: " + e.Message);
			}
		}

		static void Load()
		{
			data = new Dictionary<string, object>();
			if (!File.Exists(Path))
			{
				return;
			}
			foreach (string line in File.ReadAllLines(Path))
			{
				string[] f = line.Split('\t');
				if (f.Length != 3)
				{
					continue;
				}
				string key = Unescape(f[1]), v = Unescape(f[2]);
				if (f[0] == "int" && int.TryParse(v, NumberStyles.Integer, Inv, out int i))
				{
					data[key] = i;
				}
				else if (f[0] == "float" && float.TryParse(v, NumberStyles.Float, Inv, out float x))
				{
					data[key] = x;
				}
				else if (f[0] == "string")
				{
					data[key] = v;
				}
			}
		}

		static string Escape(string s)
		{
			return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r");
		}

		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}
	}
}
