/*
 * Fades the Light on this object linearly to zero over life seconds. Each frame removes
 * initIntensity times the fraction of life that passed, so life 0.2 with intensity 2 drops 10
 * units per second. At zero it destroys the object if killAfterLife is set; with no Light it does
 * nothing.
 */
using UnityEngine;

namespace SciFiArsenal
{
	public class SciFiLightFade : MonoBehaviour
	{
		[Header ("Seconds to dim the light")]
		public float life = 0.2f;
		public bool killAfterLife = true;
		Light li;
		float initIntensity;

		// Use this for initialization
		void Start ()
		{
			//Check if there is a light on this gameobject and save the initial value
			if (gameObject.GetComponent<Light> ()) {
				li = gameObject.GetComponent<Light> ();
				initIntensity = li.intensity;
			} else
				print ("No light object found on " + gameObject.name);
		}
	
		// Update is called once per frame
		void Update ()
		{
			//Check if there is a light on this gameobject
			if (gameObject.GetComponent<Light> ()) {
				//Decrease the intensity on time until it reaches 0
				li.intensity -= initIntensity * (Time.deltaTime / life);
				if (killAfterLife && li.intensity <= 0)
					Destroy (gameObject);
			}
		}
	}
}
