using UnityEngine;

/// <summary>
/// An object updated by UnityUpdateManager instead of its own Update message.
/// </summary>
public abstract class UnityUpdatableObject : MonoBehaviour
{
	protected void OnEnable()
	{
		OnEnabled();
	}

	public virtual void OnEnabled() {}

	public virtual void OnUpdate(float dt) {}

	public virtual void OnLateUpdate(float dt) {}
}
