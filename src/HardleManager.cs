/*
 * Spawns hurdle prefabs 250 units ahead of the player in one of three lanes while the player is
 * alive. Each spawn starts the next timed wait, so a wait that ends while the player is dead stops
 * the chain for good.
 */
using UnityEngine;
using System.Collections;

public class HardleManager : MonoBehaviour {
	
	public GameObject[] hurdles;
	public float hardleTime;

	private Transform player;
	private int randomHardle;

	private GameObject lastobj;
	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (spawnHardle());
	}
	
	// Update is called once per frame
	void Update () {

		if (lastobj != null) {
			// Runs every frame while a hurdle exists and asks Unity to destroy the most recent one
			// ten seconds later.
			Destroy (lastobj, 10.0f);
				}
	
	}

	IEnumerator spawnHardle(){
		yield return new WaitForSeconds(hardleTime);
		if (!Player1.isdead) {
			spawn ();
		}
	}

	void spawn()
	{
		randomHardle = Random.Range (0, hurdles.Length);
		
		float[] xPoints = { 250.0f,270.0f,230.0f };
		int x = Random.Range (0, xPoints.Length);
		Vector3 spawnPoint = new Vector3 (xPoints [x],5.0f,player.position.z+250.0f);
		GameObject obj = Instantiate (hurdles [randomHardle], spawnPoint, hurdles [randomHardle].transform.rotation);
		StartCoroutine (spawnHardle());
		
		lastobj = obj;


	}
}
