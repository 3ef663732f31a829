/*
 * Spawns chosenEffect at this object's position and rotation, keeps that copy for loopTimeLimit
 * seconds, destroys it, then calls PlayEffect again, so the cycle repeats forever with only one
 * copy alive at a time.
 */
using UnityEngine;
using System.Collections;

namespace SciFiArsenal
{
	public class SciFiLoopScript : MonoBehaviour
	{
		public float loopTimeLimit = 2.0f;
		public GameObject chosenEffect;

		// Use this for initialization
		void Start ()
		{
			//Starts the loop of the effect
			PlayEffect ();
		}

		public void PlayEffect ()
		{
			//Loop with a coroutine
			StartCoroutine ("EffectLoop");
		}

		/// <summary>
		/// Each pass starts a new coroutine by name instead of looping inside one.
		/// </summary>
		IEnumerator EffectLoop ()
		{
			//Create the effect from its position and rotation
			GameObject effectPlayer = (GameObject)Instantiate (chosenEffect, transform.position, transform.rotation);
			//Wait for the time you chose
			yield return new WaitForSeconds (loopTimeLimit);
			//Delete last effect
			Destroy (effectPlayer);
			//Start again the loop
			PlayEffect ();
		}
	}
}
