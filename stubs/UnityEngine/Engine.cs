// Stand-in for the Unity engine (UnityEngine): time, screen, input, camera, renderers, materials,
// animations and player preferences, with only the members the game calls. Nothing is drawn: a
// renderer keeps its material's values, and an animation keeps which clip plays and its time.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime, time;
		public static float timeScale = 1;
	}

	/// <summary>
	/// Set by the start.
	/// </summary>
	public static class Screen
	{
		public static int width, height;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute
	{
	}

	public enum KeyCode { Escape }

	/// <summary>
	/// The start sets the fields; keyDown and mousePressed last one frame.
	/// </summary>
	public static class Input
	{
		public static Vector3 mousePosition;
		public static bool mouseHeld, mousePressed;
		public static KeyCode? keyDown;

		public static bool GetKey(KeyCode key) { return keyDown == key; }
		public static bool GetKeyDown(KeyCode key) { return keyDown == key; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mousePressed; }
	}

	public class Camera : Behaviour
	{
		/// <summary>
		/// The first live camera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(); } }
	}

	public class Renderer : Component
	{
		public Material material = new Material();

		internal override void Cloned()
		{
			material = new Material(material);
		}
	}

	public class Material
	{
		Dictionary<int, float> floats = new Dictionary<int, float>();
		Dictionary<int, Color> colors = new Dictionary<int, Color>();

		public Material()
		{
		}

		public Material(Material source)
		{
			floats = new Dictionary<int, float>(source.floats);
			colors = new Dictionary<int, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

		public float GetFloat(int id) { return floats.TryGetValue(id, out float value) ? value : 0; }
		public void SetFloat(int id, float value) { floats[id] = value; }
		public void SetFloat(string name, float value) { SetFloat(Shader.PropertyToID(name), value); }
		public Color GetColor(int id) { return colors.TryGetValue(id, out Color value) ? value : default(Color); }
		public Color GetColor(string name) { return GetColor(Shader.PropertyToID(name)); }
		public void SetColor(int id, Color value) { colors[id] = value; }
		public void SetColor(string name, Color value) { SetColor(Shader.PropertyToID(name), value); }
	}

	public static class Shader
	{
		static Dictionary<string, int> ids = new Dictionary<string, int>();

		public static int PropertyToID(string name)
		{
			if (!ids.TryGetValue(name, out int id))
				ids[name] = id = ids.Count + 1;
			return id;
		}
	}

	/// <summary>
	/// The start sets each clip's length; a clip plays once at its speed and stops at its end.
	/// </summary>
	public class AnimationState
	{
		public float speed = 1, time, length = 1;
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		string playing;

		/// <summary>
		/// The clip's state, added on first use; the first clip added is the default one.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState state))
					states[name] = state = new AnimationState();
				return state;
			}
		}

		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }

		public void Play() { Play(states.Keys.First()); }
		public void Play(string name)
		{
			states.TryAdd(name, new AnimationState());
			playing = name;
		}
		public void CrossFade(string name, float fadeLength) { Play(name); }

		public void Stop()
		{
			if (playing != null)
				states[playing].time = 0;
			playing = null;
		}

		void Update()
		{
			if (playing == null)
				return;
			AnimationState state = states[playing];
			state.time += Time.deltaTime * state.speed;
			if (state.time >= state.length)
				Stop();
		}

		internal override void Cloned()
		{
			states = states.ToDictionary(s => s.Key, s => new AnimationState { speed = s.Value.speed, time = s.Value.time, length = s.Value.length });
		}
	}

	/// <summary>
	/// Kept in a plain text file beside the program, so settings survive a restart.
	/// </summary>
	public static class PlayerPrefs
	{
		static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
		static Dictionary<string, int> values;

		static Dictionary<string, int> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(path)
						? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
						: new Dictionary<string, int>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Values.TryGetValue(key, out int value) ? value : defaultValue; }

		public static void SetInt(string key, int value)
		{
			Values[key] = value;
			Save();
		}

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}

		static void Save() { File.WriteAllLines(path, Values.Select(p => p.Key + "=" + p.Value)); }
	}
}
