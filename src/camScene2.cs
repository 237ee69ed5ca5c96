/*
 * Interlude camera: it starts at the saved camera position and follows the Player. After 20
 * seconds it activates scene "one", which has been preloading in the background, and sets testPart
 * for the player's return effects.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

public class camScene2 : MonoBehaviour {

	AsyncOperation async;
	private Camera camera;
	public static bool testPart = false;

	public Transform target;
	private Vector3 offset;

	public static Vector3 camPos;
	public AudioClip nextLvlSound2;

	private Vector3 velocity = Vector3.zero;
	public float timer = 20.0f;

	void Start () {
		async = SceneManager.LoadSceneAsync("one");
		// Holding activation lets the load run now but switches scenes only when the timer allows
		// it.
		async.allowSceneActivation = false;
		StartCoroutine(loadlevel(async));
		camera = GetComponent<Camera> ();
		camera.transform.position = CamPosSave.MyCamPos;
				GetTargetByTag ("Player");
		offset = target.transform.position - transform.position;

	}

	void Update ()
	{
		if (target)

		{
	
		Vector3 targetposition = target.transform.position - offset;
		// Lerp clamps t to 1, so the camera snaps to the player position minus the starting
		// offset.
		transform.position = Vector3.Lerp (transform.position,targetposition,1.5f);

		timer -= Time.deltaTime;
			if (timer <= 0.0f) {
				
				CamPosSave.MyCamPos = camera.transform.position;
				// The timer keeps dropping, so this block repeats each frame until the scene
				// switch happens.
				async.allowSceneActivation = true;
				testPart = true;	

				Animator anim = target.gameObject.GetComponent<Animator>();
				anim.SetTrigger("jumpround");
				Resources.UnloadUnusedAssets ();
					System.GC.Collect();
					System.GC.WaitForPendingFinalizers ();

				}


		}
	}
	void ChangeTarget(Transform _target)
	{
		target = _target;
	}
	void GetTargetByTag(string _tag)
	{
		GameObject go = GameObject.FindWithTag(_tag);

		if (go)
		{
			ChangeTarget(go.transform);
		}
		else
		{
		}
	}

	private IEnumerator loadlevel ( AsyncOperation async){
		// Unity holds a load with activation disallowed at 0.9 progress, so this waits until then.
		while (async.progress < 0.9f) {
			yield return new WaitForSeconds(0.1f);

				}
		}
		}
