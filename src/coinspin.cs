/*
 * Spins a coin each frame; when a Player-tagged collider enters its trigger, it plays Gong, adds
 * 100 to coinScore.coinAmount, hides the coin and destroys it after the clip's length.
 */
using UnityEngine;

public class coinspin : MonoBehaviour {

	private static AudioSource source;
	public AudioClip Gong;
	public Renderer rend;
	// Use this for initialization
	void Start () {
		// source is static, so all coins share the AudioSource of whichever coin ran Start last.
		source = GetComponent<AudioSource> ();
		rend = GetComponent<Renderer> ();
		rend.enabled = true;
	}
	
	// Update is called once per frame
	void Update () {
		
		transform.Rotate (0,5,0);
		
	}
	
	void OnTriggerEnter(Collider col)
	{

		if(col.transform.tag == "Player")
		{
			source.clip = Gong;
			source.Play();
			
			coinScore.coinAmount = coinScore.coinAmount + 100;
			rend.enabled = false;
			Destroy (gameObject,source.clip.length);
		}
	}
}
