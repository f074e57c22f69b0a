// Stand-in for the Unity engine (UnityEngine): the player loop that Unity runs as the host. The start
// calls RunFrame for each frame, PauseApplication when the app leaves and returns, and UnloadScene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator body;
			public int frame;
		}

		internal static List<Behaviour> behaviours = new List<Behaviour>();
		internal static List<GameObject> destroyQueue = new List<GameObject>();
		static List<Routine> routines = new List<Routine>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static int frame;

		/// <summary>
		/// Unscaled length of the current frame; audio plays in real time.
		/// </summary>
		internal static float frameTime;

		/// <summary>
		/// One frame of dt seconds: Start for new behaviours, Update, coroutines, LateUpdate, then the
		/// destroys asked for during the frame.
		/// </summary>
		public static void RunFrame(float dt)
		{
			frame++;
			frameTime = dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.time += Time.deltaTime;

			foreach (Behaviour b in behaviours.ToArray())
			{
				if (!b.started && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			}
			SendToStarted("Update");
			foreach (Routine r in routines.ToArray())
			{
				if (r.frame <= frame && (!r.owner.gameObject.activeInHierarchy || !Step(r)))
					routines.Remove(r);
			}
			SendToStarted("LateUpdate");

			Input.keyDown = null;
			Input.mousePressed = false;
			foreach (GameObject go in destroyQueue.ToArray())
				DestroyNow(go);
			destroyQueue.Clear();
		}

		/// <summary>
		/// Sends OnApplicationPause to every live behaviour.
		/// </summary>
		public static void PauseApplication(bool pause)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.gameObject.activeInHierarchy)
					Send(b, "OnApplicationPause", pause);
		}

		/// <summary>
		/// Destroys everything, as loading a new scene does.
		/// </summary>
		public static void UnloadScene()
		{
			while (behaviours.Count > 0)
			{
				Transform root = behaviours[0].transform;
				while (root.parent != null)
					root = root.parent;
				DestroyNow(root.gameObject);
			}
			routines.Clear();
			destroyQueue.Clear();
			Time.timeScale = 1;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
		{
			var routine = new Routine { owner = owner, body = body };
			if (Step(routine))
				routines.Add(routine);
		}

		static bool Step(Routine routine)
		{
			routine.frame = frame + 1;
			return routine.body.MoveNext();
		}

		/// <summary>
		/// Wakes every behaviour in the object's tree that is live: Awake once, OnEnable each time
		/// it becomes live.
		/// </summary>
		internal static void Wake(GameObject go)
		{
			foreach (Transform t in go.transform.Tree())
				foreach (Component c in t.gameObject.components.ToArray())
					if (c is Behaviour b)
						Wake(b);
		}

		internal static void Wake(Behaviour b)
		{
			if (!b.gameObject.activeInHierarchy)
			{
				b.enabledNow = false;
				return;
			}
			if (!b.awoken)
			{
				b.awoken = true;
				Send(b, "Awake");
			}
			if (!b.enabledNow && b.gameObject.activeInHierarchy)
			{
				b.enabledNow = true;
				Send(b, "OnEnable");
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.destroyed)
				return;
			foreach (Transform t in go.transform.Tree())
			{
				t.gameObject.destroyed = true;
				foreach (Component c in t.gameObject.components)
				{
					if (c is Behaviour b && behaviours.Remove(b) && b.awoken)
						Send(b, "OnDestroy");
				}
			}
			if (go.transform.parent != null)
				go.transform.parent.children.Remove(go.transform);
		}

		static void SendToStarted(string message)
		{
			foreach (Behaviour b in behaviours.ToArray())
				if (b.started && b.gameObject.activeInHierarchy)
					Send(b, message);
		}

		/// <summary>
		/// Calls the message's most derived declaration, public or not, if the behaviour has one.
		/// </summary>
		static void Send(Behaviour b, string message, params object[] args)
		{
			var key = (b.GetType(), message);
			if (!messages.TryGetValue(key, out MethodInfo method))
			{
				for (Type t = key.Item1; method == null && t != typeof(Behaviour); t = t.BaseType)
					method = t.GetMethod(message, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				messages[key] = method;
			}
			if (method != null)
				method.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
		}
	}
}
