/*
 * Places a random apple prefab 1000 units ahead, at one of three lanes and three heights, after
 * each appleTime wait while the player is alive.
 */
using UnityEngine;
using System.Collections;

public class appleGet : MonoBehaviour {

	public GameObject[] apple;
	public float appleTime;
	
	private Transform player;
	private GameObject lastobj;
	
	// Use this for initialization
	void Start () {
		
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (spawnApple());
	}
	IEnumerator spawnApple(){
		yield return new WaitForSeconds(appleTime);
		// Only a spawn restarts the wait, so the first wait that ends after death stops spawning
		// for good.
		if (!Player1.isdead) {
			spawn ();
				}
		}
	
	// Update is called once per frame
	void Update () {
		if (lastobj != null) {
			// Each frame asks Unity to destroy the newest apple 20 seconds later.
			Destroy(lastobj, 20.0f);
				}
		
	}

	void spawn()
	{
		int randomApple = Random.Range (0, apple.Length);
		
		float[] xPoints = { 250.0f,290.0f,210.0f };
		int x = Random.Range(0, xPoints.Length);
		
		float[] yPoints = { 50.0f,20.0f,30.0f };
		int y = Random.Range(0,yPoints.Length);
		
		Vector3 spawnPoint = new Vector3 (xPoints [x],yPoints[y],player.position.z+1000.0f);
		
		GameObject obj = Instantiate (apple [randomApple], spawnPoint, apple[randomApple].transform.rotation);
		StartCoroutine (spawnApple());
		
		lastobj = obj;

	}
	}
