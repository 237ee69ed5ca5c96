using UnityEngine;
using UnityEngine.UI;

public class coinScore : MonoBehaviour {

	Text textscore;
	public static int coinAmount;

	// Use this for initialization
	void Start () {
		textscore = GetComponent<Text> ();
	
	}
	
	// Update is called once per frame
	void Update () {
		
		// Rebuilds the label every frame from the shared static total.
		textscore.text = coinAmount + string.Empty;
	}
}
