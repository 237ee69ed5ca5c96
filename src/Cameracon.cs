/*
 * Follows a target at the offset measured in Start, forces landscape orientation, and exposes its
 * AudioSource statically so other scripts can stop it.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cameracon : MonoBehaviour {

	[SerializeField]
	private Transform target;
	private Vector3 offset;
	public AudioClip sound;
	public static AudioSource source;

	// Use this for initialization
	void Start () {
		source = GetComponent<AudioSource>();
		source.clip = sound;
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		offset = target.transform.position - transform.position;
	}
	
	// Update is called once per frame
	void Update () {
	Vector3 targetposition = target.transform.position - offset;
	// Lerp clamps t to 1, so the camera snaps straight to the offset position.
	transform.position = Vector3.Lerp (transform.position,targetposition,1.5f);
	}
}
