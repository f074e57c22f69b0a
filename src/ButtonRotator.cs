using System;
using UnityEngine;


public class ButtonRotator : MonoBehaviour
{
	private void Awake()
	{
		// Starting at a random point in the clip keeps several rotators from turning in step.
		this.animation["ButtonRotatorAnim"].time = UnityEngine.Random.Range(0f, this.animation["ButtonRotatorAnim"].length);

		this.animation.Play();
	}
}
