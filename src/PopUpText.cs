/*
 * Shows a one-time tutorial based on the player's z: a tap hint at 200 to 500, a swipe hint at
 * 1000 to 1300, and nothing elsewhere.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpText : MonoBehaviour {
	public Transform player;
	private MeshRenderer textRenderer;
	private TextMesh text;
	string status = "notshow";
	
	// Use this for initialization
	void Start () {
		textRenderer = GetComponent<MeshRenderer> ();
		text = GetComponent<TextMesh> ();
		textRenderer.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// Runs until the player passes 1400 to 1500, which saves "showed" under "ram" so later
		// runs skip the hints; the default makes an unsaved key read as "notshow".
		if(!PlayerPrefs.GetString("ram",status).Equals("showed") && status.Equals("notshow")){
			if (player.transform.position.z >= 200 && player.transform.position.z <= 500) {
		
			textRenderer.enabled = true;
			text.text = "Tap Left to Move Left or,\n Tap Right to Move Right";
		} else if (player.transform.position.z >= 1000 && player.transform.position.z <= 1300) {
			text.text = "Swipe up to Jump and\n Grab Fruits...";
			textRenderer.enabled = true;
		} else if (player.transform.position.z >= 1400 && player.transform.position.z <= 1500) {
			textRenderer.enabled = false;
			status = "showed";
			PlayerPrefs.SetString ("ram", status);
		} else {
			textRenderer.enabled = false;
		}
		}
	}
}
