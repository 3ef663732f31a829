/*
 * Adds each frame's delta time to a counter and destroys its game object once deathtimer seconds
 * (default ten) have passed.
 */
using UnityEngine;

public class ECdestroyMe : MonoBehaviour {

	public float deathtimer = 10.0f;
	private float timer;
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		if(timer >=deathtimer)
		{Destroy(this.gameObject);}
	}
}
