/*
 * Spawns a random apple prefab ahead of the tagged Player every appleTime seconds, without end,
 * because each coroutine run starts the next one.
 */
using UnityEngine;
using System.Collections;

public class AppleManager : MonoBehaviour {

	public GameObject[] apples;
	public float appleTime;

	private Transform player;



	// Use this for initialization
	void Start () {

		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (spawnApples());
	}


	IEnumerator spawnApples(){
		yield return new WaitForSeconds(appleTime);
		spawn();
		StartCoroutine (spawnApples());
	}

	void spawn()
	{
		int randomApple = Random.Range (0, apples.Length);
		
		float[] xPoints = { 250.0f,280.0f,220.0f };
		int x = Random.Range (0, xPoints.Length);
		
		float[] yPoints = { 50.0f,20.0f,30.0f };
		int y =Random.Range(0,yPoints.Length);
		
		// Picks one of three x lanes and one of three heights independently, 400 units ahead of
		// the player; for example x=280, y=20, z=player z+400.
		Vector3 spawnPoint = new Vector3 (xPoints [x],yPoints[y],player.position.z+400.0f);
		
		Instantiate (apples [randomApple], spawnPoint, apples[randomApple].transform.rotation);

	}
}
