/*
 * Game-over dialog buttons: restart scene "one" with speed, coins and the death flag reset, or
 * quit.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameOver : MonoBehaviour {

	public GameObject GameoverDialog;
	public GameObject player;
	public static string std ;
	public GameObject rootview;

	public void Restartgame()
	{

		Time.timeScale = 1;
		GameoverDialog.gameObject.SetActive (false);
		Player1.isdead = false;
		Application.LoadLevel("one");
		Player1.playerspeed = 80;
		coinScore.coinAmount=0;
		// Destroys the referenced player and root view objects after the reload is requested.
		Destroy (player);
		Destroy (rootview);
	}


   public void Exitgame()
    {
		Application.Quit ();

    }
}
