/*
 * Starts the rotation clip at a random time so instances rotate out of step.
 */
using UnityEngine;


public class ButtonRotator : MonoBehaviour
{
	private void Awake()
	{
		animation["ButtonRotatorAnim"].time = Random.Range(0f, animation["ButtonRotatorAnim"].length);

		animation.Play();
	}
}
