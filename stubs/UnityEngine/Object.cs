// Stand-in for the Unity engine (UnityEngine): objects, game objects, components and transforms,
// with only the members the game calls. The host's part, Unity's player loop, is in PlayerLoop.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Copies the original's GameObject with its children and components; every field of the
		/// copies that referred into the copied tree refers to the copy. The copy is active and awake.
		/// </summary>
		public static Object Instantiate(Object original)
		{
			GameObject root = original as GameObject ?? ((Component)original).gameObject;
			var copies = new Dictionary<Object, Object>();
			foreach (Transform t in root.transform.Tree())
			{
				copies[t.gameObject] = (Object)t.gameObject.MemberwiseClone();
				foreach (Component c in t.gameObject.components)
					copies[c] = (Object)c.MemberwiseClone();
			}
			foreach (Object copy in copies.Values)
			{
				for (Type type = copy.GetType(); type != typeof(object); type = type.BaseType)
					foreach (FieldInfo f in type.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(copy, Remap(f.GetValue(copy), copies));
				if (copy is Component component)
				{
					component.Cloned();
					if (component is Behaviour b)
					{
						b.awoken = b.enabledNow = b.started = false;
						PlayerLoop.behaviours.Add(b);
					}
				}
			}
			GameObject rootCopy = (GameObject)copies[root];
			rootCopy.transform.parentTransform = null;
			rootCopy.name = root.name + "(Clone)";
			rootCopy.SetActive(true);
			return copies[original];
		}

		static object Remap(object value, Dictionary<Object, Object> copies)
		{
			if (value is Object o)
				return copies.TryGetValue(o, out Object copy) ? copy : o;
			if (!(value is IList list))
				return value;
			IList result = value is Array array ? (IList)array.Clone() : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
			{
				if (result.Count > i) result[i] = Remap(list[i], copies);
				else result.Add(Remap(list[i], copies));
			}
			return result;
		}

		/// <summary>
		/// Destroys the object and its children at the end of the frame, calling OnDestroy.
		/// </summary>
		public static void Destroy(GameObject obj)
		{
			PlayerLoop.destroyQueue.Add(obj);
		}

		/// <summary>
		/// The live behaviours of type T.
		/// </summary>
		public static T[] FindObjectsOfType<T>()
		{
			var found = new List<T>();
			foreach (Behaviour b in PlayerLoop.behaviours)
				if (b is T t && b.gameObject.activeInHierarchy)
					found.Add(t);
			return found.ToArray();
		}
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool destroyed;
		bool active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
		}

		public bool activeSelf { get { return active; } }

		/// <summary>
		/// Live only while it and all its parents are active.
		/// </summary>
		public bool activeInHierarchy
		{
			get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		/// <summary>
		/// Awake runs the first time the object becomes live, OnEnable each time.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			PlayerLoop.Wake(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T();
			component.gameObject = this;
			components.Add(component);
			if (component is Behaviour b)
			{
				PlayerLoop.behaviours.Add(b);
				PlayerLoop.Wake(b);
			}
			return component;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T t)
					return t;
			return default(T);
		}

		public Animation animation { get { return GetComponent<Animation>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class Component : Object
	{
		public GameObject gameObject;

		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Transform transform { get { return gameObject.transform; } }
		public Animation animation { get { return gameObject.animation; } }
		public Renderer renderer { get { return gameObject.renderer; } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			foreach (Transform t in transform.Tree())
				foreach (Component c in t.gameObject.components)
					if (c is T x)
						found.Add(x);
			return found.ToArray();
		}

		/// <summary>
		/// Called on a copy made by Instantiate, for state the copy must not share.
		/// </summary>
		internal virtual void Cloned()
		{
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken, enabledNow, started;
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>
		/// Runs the routine to its first yield at once; `yield return 0` or null resumes it next frame.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			PlayerLoop.StartCoroutine(this, routine);
		}
	}

	public class Transform : Component
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);

		/// <summary>
		/// Keeps the local values; the child becomes live or not with its new parent.
		/// </summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
				PlayerLoop.Wake(gameObject);
			}
		}

		public Quaternion rotation
		{
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}

		public Vector3 position
		{
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } }

		public void Translate(Vector3 translation)
		{
			position = position + rotation * translation;
		}

		public void Rotate(Vector3 eulerAngles)
		{
			localRotation = localRotation * Quaternion.Euler(eulerAngles.x, eulerAngles.y, eulerAngles.z);
		}

		/// <summary>
		/// This transform and all below it, parents first.
		/// </summary>
		internal IEnumerable<Transform> Tree()
		{
			yield return this;
			foreach (Transform child in children.ToArray())
				foreach (Transform t in child.Tree())
					yield return t;
		}
	}
}
