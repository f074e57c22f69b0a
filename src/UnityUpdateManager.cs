using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Updates every added UnityUpdatableObject that is live, from one Update and one LateUpdate.
/// </summary>
public class UnityUpdateManager : MonoBehaviour
{
	private static UnityUpdateManager instance;

	/// <summary>
	/// Made on first use; a new scene makes a new one.
	/// </summary>
	public static UnityUpdateManager Instance
	{
		get
		{
			if (instance == null)
				instance = new GameObject("UnityUpdateManager").AddComponent<UnityUpdateManager>();

			return instance;
		}
	}

	private List<UnityUpdatableObject> objects = new List<UnityUpdatableObject>();

	public void Add(UnityUpdatableObject obj)
	{
		objects.Add(obj);
	}

	public void Rem(UnityUpdatableObject obj)
	{
		objects.Remove(obj);
	}

	// Both loops run over a copy, since objects may remove themselves.
	void Update()
	{
		foreach (UnityUpdatableObject obj in objects.ToArray())
			if (obj.gameObject.activeInHierarchy)
				obj.OnUpdate(Time.deltaTime);
	}

	void LateUpdate()
	{
		foreach (UnityUpdatableObject obj in objects.ToArray())
			if (obj.gameObject.activeInHierarchy)
				obj.OnLateUpdate(Time.deltaTime);
	}

	void OnDestroy()
	{
		instance = null;
	}
}
