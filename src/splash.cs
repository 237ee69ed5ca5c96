using UnityEngine;

public class splash : MonoBehaviour {

	public float timer = 0.25f;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer = timer- Time.deltaTime;
		// Loads level "one" after about a quarter second.
		if(timer <=0)
		{
			Application.LoadLevel("one");
		}
	
	}
}
