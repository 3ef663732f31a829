/*
 * Spins the object every frame by rotateVector degrees per second, about its own axes or the world
 * axes as rotateSpace selects; a zero vector leaves it still.
 */
using UnityEngine;

namespace SciFiArsenal
{
	public class SciFiRotation : MonoBehaviour
	{
		public enum spaceEnum
		{Local, World}

		[Header ("Rotate axises by degrees per second")]
		public Vector3 rotateVector = Vector3.zero;
		public spaceEnum rotateSpace;

		// Use this for initialization
		void Start ()
		{
		
		}
	
		// Update is called once per frame
		void Update ()
		{
			//Use space relative to itself
			if (rotateSpace == spaceEnum.Local) {
				// Scaling by deltaTime keeps the speed independent of frame rate.
				transform.Rotate (rotateVector * Time.deltaTime);
			}
			//Use world space
			if (rotateSpace == spaceEnum.World) {
				transform.Rotate (rotateVector * Time.deltaTime, Space.World);
			}
		}
	}
}
