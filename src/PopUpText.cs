using UnityEngine;
using UnityEngine.UI;

public class PopUpText : MonoBehaviour {
	public Transform player;
	private MeshRenderer textMesh;
	private TextMesh text;
	string status = "notshow";
	
	// Use this for initialization
	void Start () {
		textMesh = GetComponent<MeshRenderer> ();
		text = GetComponent<TextMesh> ();
		textMesh.enabled = false;
	}
	
	// Update is called once per frame
	void Update () {
		// The tutorial shows until "ram" is stored as "showed". Passing status as the default
		// means a missing key still shows it.
		if(!PlayerPrefs.GetString("ram",status).Equals("showed") && status.Equals("notshow")){
			// Depends on z: the lane hint shows at 200–500 and the jump hint at 1000–1300.
			// Reaching 1400–1500 saves the tutorial as shown.
			if (player.transform.position.z >= 200 && player.transform.position.z <= 500) {
		
			textMesh.enabled = true;
			text.text = "Tap Left to Move Left or,\n Tap Right to Move Right";
		} else if (player.transform.position.z >= 1000 && player.transform.position.z <= 1300) {
			text.text = "Swipe up to Jump and\n Grab Fruits...";
			textMesh.enabled = true;
		} else if (player.transform.position.z >= 1400 && player.transform.position.z <= 1500) {
			textMesh.enabled = false;
			status = "showed";
			PlayerPrefs.SetString ("ram", status);
		} else {
			textMesh.enabled = false;
		}
		}
	}
}
