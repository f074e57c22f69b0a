// Stand-in for the EZ GUI plugin: buttons that hand a touch to their input delegate, and text labels.
// Nothing is drawn; the start calls Tap() for a touch on a button.
using UnityEngine;

public delegate void EZInputDelegate(ref POINTER_INFO ptr);

public struct POINTER_INFO
{
	public enum INPUT_EVENT { TAP, RELEASE }

	public INPUT_EVENT evt;
	public object targetObj;
}

public class UIButton : MonoBehaviour
{
	public float width, height;
	public bool IsReleaseEnabled = true;
	EZInputDelegate inputDelegate;

	public void SetInputDelegate(EZInputDelegate del)
	{
		inputDelegate = del;
	}

	/// <summary>
	/// A touch on the button: sends TAP to its delegate.
	/// </summary>
	public void Tap()
	{
		POINTER_INFO ptr = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP, targetObj = this };
		if (inputDelegate != null)
			inputDelegate(ref ptr);
	}
}

public class SpriteText : MonoBehaviour
{
	public string Text = string.Empty;
	public Color Color = Color.white;
}
