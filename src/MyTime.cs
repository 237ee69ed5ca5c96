/*
 * Shows whole seconds since Start while the player is alive, and sets the shared player speed at
 * fixed seconds.
 */
using UnityEngine;
using UnityEngine.UI;


public class MyTime : MonoBehaviour {

	public Text timerText;
	private float startTime;
	float t;
	int seconds;
	public AudioClip Gong;

	// Use this for initialization
	void Start () {

		startTime = Time.time;
	
	}
	
	// Update is called once per frame
	void Update () {
		{
			if(!Player1.isdead){
					t = Time.time - startTime;
					seconds = (int) (t);

					timerText.text = seconds+"";

				// Checked every frame, so a rule holds for its whole second and the speed then
				// stays until the next listed second; at 25 s it is still 100, and at 100 s it
				// drops to 130.
				if(seconds==20  || seconds==140 || seconds==420){

					Player1.playerspeed=100;

			       

				}
				else if(seconds==40 || seconds==180 || seconds==440){

					Player1.playerspeed=120;


				}
				else if(seconds==60 || seconds==240 || seconds==460){

					Player1.playerspeed=140;


				}
				else if(seconds==80 || seconds==280 || seconds==480){

					
					Player1.playerspeed=160;

				
				}
				
				else if(seconds==100 || seconds==320 || seconds==500){
					
					Player1.playerspeed=130;
					
					
				}



			}
		}
	}
}
