/*
 * Scales the AudioSource pitch by a random factor within plus or minus randomPercent percent (10
 * gives 0.9 to 1.1) and sets volume from the AudioManager.
 */
using UnityEngine;

namespace SciFiArsenal
{
	public class SciFiPitchRandomizer : MonoBehaviour
	{
		public float randomPercent = 10;

		void Start ()
		{
			transform.GetComponent<AudioSource> ().pitch *= 1f + Random.Range (-randomPercent / 100, randomPercent / 100);
            transform.GetComponent<AudioSource>().volume = UnitySingleton<AudioManager>.Instance.AudioValue;
		}
	}
}
