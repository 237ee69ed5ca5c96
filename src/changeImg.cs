/*
 * Pause and mute toggles. The mute choice is stored as "soundcheck", where "Yes" means muted, and
 * is applied through the global AudioListener volume. Pausing freezes Time.timeScale and audio.
 * Both toggles do nothing while the game-over or pause dialog is showing.
 */
using UnityEngine;
using UnityEngine.UI;
public class changeImg :MonoBehaviour {
	public GameObject pause;
	public GameObject Smute;
	public GameObject SoundP;
	public GameObject GameoverDialog;
	public GameObject pausedDialog;
	public string mute;


	private float posx;
	private float posy;
	private float posz;
	public Animator  anim;

	private bool onoffSwitch;
	private float timeLeft=3.0f;

	void Start () {

		string sound = PlayerPrefs.GetString("soundcheck");
		if(sound.Equals("Yes"))
		{
			Smute.SetActive(false);
			SoundP.SetActive(true);
			AudioListener.volume = 0;
		}
		else
		{
			// Any other stored value, including none, leaves the sound on.
			Smute.SetActive(true);
			SoundP.SetActive(false);
			AudioListener.volume = 1; //PLAY SOUNDS
		}
	}


	public void onChangeImag () //Occurs when button "Menu" is clicked
	{  
		if(GameoverDialog.activeInHierarchy || pausedDialog.activeInHierarchy){}
		else{
			onoffSwitch = gameObject.GetComponent<Toggle>().isOn;

			// Toggle on while time is frozen resumes; any other state opens the pause dialog and
			// freezes time and audio.
			if (onoffSwitch && Time.timeScale == 0) {
				Time.timeScale = 1;
				AudioListener.pause = false;

			} else {

				pausedDialog.gameObject.SetActive(true);
				Time.timeScale = 0;
				AudioListener.pause = true;
				
			}

		}
	}  

	public void onSoundMute()
	{

		if(GameoverDialog.activeInHierarchy || pausedDialog.activeInHierarchy){}
		else{

		 bool onoffSwitch = gameObject.GetComponent<Toggle>().isOn;
		// Toggle on saves "No" and restores the volume; off saves "Yes" and silences, matching
		// what Start reads.
		if (onoffSwitch)
		{
			    mute = "No";
				PlayerPrefs.SetString("soundcheck",mute);
				Smute.SetActive(true);
				SoundP.SetActive(false);
				AudioListener.volume = 1; //PLAY SOUNDS
		}

		else
		{
		    mute = "Yes";
			PlayerPrefs.SetString("soundcheck",mute);
			Smute.SetActive(false);
			SoundP.SetActive(true);
			AudioListener.volume = 0;
		}
		}
	}

	/// <summary>
	/// Undoes the pause; the toggle handlers ignore clicks while the pause dialog is open.
	/// </summary>
	public void Resume(){
		pausedDialog.gameObject.SetActive(false);
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
}
