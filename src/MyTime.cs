using UnityEngine;
using UnityEngine.UI;


public class MyTime : MonoBehaviour {

	public Text timerText;
	private float startTime;
	float t;
	int minutes;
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
					// Despite the name, this holds whole seconds since Start.
					minutes = (int) (t);

					timerText.text = minutes+"";

				// Speed changes only on these exact seconds. Between them playerspeed keeps its
				// last value, e.g. 100 from second 20 through 39.
				if(minutes==20  || minutes==140 || minutes==420){

					Player1.playerspeed=100;

			       

				}
				else if(minutes==40 || minutes==180 || minutes==440){

					Player1.playerspeed=120;


				}
				else if(minutes==60 || minutes==240 || minutes==460){

					Player1.playerspeed=140;


				}
				else if(minutes==80 || minutes==280 || minutes==480){

					
					Player1.playerspeed=160;

				
				}
				
				else if(minutes==100 || minutes==320 || minutes==500){
					
					Player1.playerspeed=130;
					
					
				}



			}
		}
	}
}
