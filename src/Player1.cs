/*
 * Drives the runner. Each frame it moves the CharacterController forward at the shared static
 * playerspeed, strafes on touch, and jumps on an upward swipe or Space. Hitting a hurdle kills the
 * player, level fruits load another scene with effects, and collectibles add 10 coins. Other
 * scripts read and write the static isdead and playerspeed, and camScene2 signals a return through
 * testPart.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

public class Player1 : MonoBehaviour {

	public float moveSpeed;
	public float sideSpeed = 40.0f;
	public float accspeed = 100.0f;
	private float swipeResistenceX = 70.0f;
	/// <summary>
	/// Minimum vertical drag, in pixels, before a press and release counts as a swipe.
	/// </summary>
	private float swipeResistenceY = 100.0f;

	public CharacterController player;
	private Vector3 movement;

	private bool jumping;


	/// <summary>
	/// Shared death flag: set on hitting a hurdle, cleared by the game-over restart, and checked by
	/// the spawners and the timer.
	/// </summary>
	public static bool isdead;
    /// <summary>
    /// Static so the speed survives scene loads; zero means unset, and Start turns it into 80.
    /// </summary>
    public static float playerspeed=0;

	private float scores;
	public AudioClip DiedSound ;
	public AudioClip AppBiteSound;
	public AudioClip FruitSound;	
	public AudioClip nextLvlSound;
	public GameObject GameoverDialog;
	public GameObject rootCanvas;

	private AudioSource AppBiteAudio;
	private AudioSource DiedAudio;
	private AudioSource FruitAudio;
	private AudioSource nextLvlAudio;
	[SerializeField]
	private Animator anim;
	public ParticleSystem part;
	public Material mangomat;
	public Material strawMat;
	public Material coinMat;
	public Material pearMat;
	public Material trunipMat;
	public Material banMat;
	public Material orngMat;
	public Material AppleMat;

	private float screenCenterX;
	Camera camera;
	private Vector2 touchPos;

	/// <summary>
	/// True once any instance has marked itself persistent; because it is static, it outlives scene
	/// loads.
	/// </summary>
	private static bool created = false;

	void Start () {
		part.enableEmission = false;

		// All four lookups return the same AudioSource, so each sound replaces whatever that
		// source was playing.
		DiedAudio = GetComponent<AudioSource> ();
		AppBiteAudio = GetComponent<AudioSource> ();
		FruitAudio = GetComponent<AudioSource> ();
		nextLvlAudio = GetComponent<AudioSource> ();

		screenCenterX = Screen.width * 0.5f;
		if (playerspeed == 0)
			playerspeed = 80;
		player = GetComponent<CharacterController> ();

		anim = GetComponent<Animator> ();
		Physics.IgnoreCollision (player, GetComponent<Collider>());


	}
	
	void Awake()
	{
		// First instance: keep it and its canvas across scene loads.
		if (!created) {
			DontDestroyOnLoad (this.gameObject);
			
			DontDestroyOnLoad (rootCanvas);
			created = true;
		} else if (FindObjectsOfType (GetType ()).Length > 1) {
			Destroy (this.gameObject);

			Destroy (rootCanvas);

			Camera.main.transform.position = CamPosSave.MyCamPos;

		} else {

			// Only instance after an earlier one was destroyed, for example by a restart, so this
			// one becomes the persistent player.
			DontDestroyOnLoad (this.gameObject);
			
			DontDestroyOnLoad (rootCanvas);
			created = true;
		}   
	}

	// Update is called once per frame
	void Update () {

		movement = Vector3.zero;

		movement.x = 5.0f;
		// Falling below 0.5 puts the player back at height 3, keeping the same x and z.
		if (transform.position.y < 0.5f) {
			player.transform.position = new Vector3 (transform.position.x, 3, transform.position.z);
				}


		// The forward step scales with frame time: at playerspeed 80 and 60 fps it is about 1.33
		// units per frame.
		movement.z = 1.0f * playerspeed * Time.deltaTime;
		movement.x = Input.GetAxis ("Horizontal") * Time.deltaTime * moveSpeed;
		if (!isdead) {
			Vector3 velocity = transform.forward * moveSpeed;
			// A touch on the right half of the screen strafes right, otherwise left, but only
			// while x stays within 210 to 280. This step also includes moveSpeed forward and is
			// applied to the transform directly.
			if(Input.touchCount > 0)
			{
				Vector3 touchPosition = Input.GetTouch(0).position;
				if (touchPosition.x > (Screen.width *0.5f))
				{
					if(player.transform.position.x <= 280.0f){
						velocity += transform.right * sideSpeed;
						transform.position += velocity * Time.deltaTime;
									}
							} else {
					if(player.transform.position.x >=210.0f){
						velocity -= transform.right * sideSpeed;
						transform.position += velocity * Time.deltaTime;
								}
							}
				}
						}

		// camScene2 sets this when its timer ends; it is consumed here once, with coin-coloured
		// particles for five seconds.
		if (camScene2.testPart) {
	    		nextLvlAudio.clip = nextLvlSound;
    			nextLvlAudio.Play ();
			part.GetComponent<ParticleSystemRenderer> ().material = coinMat;
			part.enableEmission = true;
			camScene2.testPart = false;
			StartCoroutine (stopParticles ());
				}


		if (player.isGrounded) {
						movement.y = 0.0f;
				} else {

				}
		if (Input.GetMouseButtonDown (0)) {
			touchPos = Input.mousePosition;
				}
		if (Input.GetMouseButtonUp (0)) {

			// Start minus end gives a negative y for an upward drag, since screen y grows upward.
			// For example, a press at 200 and a release at 350 give -150, which is past the
			// threshold, so the player jumps.
			Vector2 swipeDelta = touchPos - (Vector2)Input.mousePosition;

			if(Mathf.Abs(swipeDelta.y)>swipeResistenceY){
				if(swipeDelta.y <0){
					jump ();
					changeCenter ();
				}
				else{
				}
			}
		

		}
		player.Move (movement);
		// Space jumps on every frame it is held, as long as x is between 210 and 282.
		if (Input.GetKey(KeyCode.Space) ) {
			if(player.transform.position.x <=282.0f){
				if(player.transform.position.x >=210.0f){
			       jump ();
				   changeCenter ();

			              }}
				}

		}

	void jump ()
	{
		anim.SetTrigger("jump");
		movement.z = 1.0f * playerspeed * Time.deltaTime;
	}
	void changeCenter ()
	{
		jumping = true;
		// Lifts the controller's center to 17.8 for the jump; DefaultChn puts it back to 8 and is
		// public so code outside this class can call it.
		player.center = new Vector3 (player.center.x, 17.8f, player.center.z);
	}

	public void DefaultChn ()
	{
		jumping = false;
		player.center = new Vector3 (player.center.x, 8, player.center.z);
	}



	/// <summary>
	/// The tags are checked in this order, so the first match wins; a hurdle only counts while the
	/// player is alive.
	/// </summary>
	void OnControllerColliderHit (ControllerColliderHit hit)
	{
		if (hit.transform.tag == "hardle" && !isdead)
				{
			DiedAudio.clip = DiedSound;
			DiedAudio.Play ();
			isdead = true;
			anim.SetTrigger ("death");
			Cameracon.source.Stop ();

			player.enabled = false;

		} else if (hit.transform.tag == "apple") 
		{
			part.GetComponent<ParticleSystemRenderer>().material = AppleMat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			// Saves the camera position so the next scene's camScene2 and the persistent player
			// can restore it after the load.
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			// Each level fruit tag loads its own scene by name; the player object survives because
			// Awake marked it persistent.
			Application.LoadLevel ("second");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if(hit.transform.tag == "mango")
		{
			
			part.GetComponent<ParticleSystemRenderer>().material = mangomat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			Application.LoadLevel ("third");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if (hit.transform.tag == "strawberry") 
		{
			part.GetComponent<ParticleSystemRenderer>().material = strawMat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			Application.LoadLevel ("seventh");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if (hit.transform.tag == "orange") 
		{
			part.GetComponent<ParticleSystemRenderer>().material = orngMat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			Application.LoadLevel ("four");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if (hit.transform.tag == "trunip") 
		{
			part.GetComponent<ParticleSystemRenderer>().material = trunipMat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			Application.LoadLevel ("sixth");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if (hit.transform.tag == "pear") 
		{
			part.GetComponent<ParticleSystemRenderer>().material = pearMat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			Application.LoadLevel ("fifth");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if (hit.transform.tag == "banana") 
		{
			part.GetComponent<ParticleSystemRenderer>().material = banMat;
			part.enableEmission = true;
			StartCoroutine (stopParticles());
			CamPosSave.MyCamPos = Camera.main.transform.position;
			nextLvlAudio.clip = nextLvlSound;
			nextLvlAudio.Play ();
			Application.LoadLevel ("eight");
			RoundPlay();
			Resources.UnloadUnusedAssets ();
			System.GC.Collect();
			System.GC.WaitForPendingFinalizers ();
		}
		else if (hit.transform.tag == "AppleCol")
		{
			AppBiteAudio.clip = AppBiteSound ;
			AppBiteAudio.Play();
			// Each collectible tag gives 10 coins and removes the fruit; they differ only in which
			// sound plays.
			coinScore.coinAmount +=10;
			Destroy(hit.gameObject);
		}
		else if (hit.transform.tag == "grabOrg")
		{
			FruitAudio.clip = FruitSound ;
			FruitAudio.Play ();
			coinScore.coinAmount +=10;
			Destroy(hit.gameObject);
		}
		else if (hit.transform.tag == "grabStraw")
		{
			AppBiteAudio.clip = AppBiteSound ;
			AppBiteAudio.Play ();
			coinScore.coinAmount +=10;
			Destroy(hit.gameObject);
		}
		else if (hit.transform.tag == "grabTru")
		{
			FruitAudio.clip = FruitSound ;
			FruitAudio.Play ();
			coinScore.coinAmount +=10;
			Destroy(hit.gameObject);
		}
		else if (hit.transform.tag == "grabPear")
		{
			AppBiteAudio.clip = AppBiteSound ;
			AppBiteAudio.Play ();
			coinScore.coinAmount +=10;
			Destroy(hit.gameObject);
		}
		else if (hit.transform .tag == "grabBanana")
		{
			FruitAudio.clip = FruitSound ;
			FruitAudio.Play ();
			coinScore.coinAmount +=10;
			Destroy(hit.gameObject);
		}
		else if (hit.transform.tag == "mang")
		{
			FruitAudio.clip = FruitSound;
			FruitAudio.Play ();
			coinScore.coinAmount += 10;
			Destroy(hit.gameObject);
		}
	}

	public void Open() {
		GameoverDialog.gameObject.SetActive(true);
	}

	public void RoundPlay()
	{
		
		anim.SetTrigger ("jumpround");
	}

	IEnumerator stopParticles(){

		// Each fruit or level return lets particles emit for five seconds; starting this again
		// does not cancel an earlier wait.
		yield return new WaitForSeconds(5.0f);
		part.enableEmission = false;
	}


	}
