/*
 * Spawns a random coin prefab every coinsTime seconds in one of three x lanes, at height 35 and
 * 200 units ahead of the player's z, and schedules the newest coin to be destroyed after 20
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class coinManage : MonoBehaviour {

	public GameObject[] coins;
	public float coinsTime;
	private Transform player;
	private GameObject lastobj;

	// Use this for initialization
	void Start () {
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (spawnCoins ());
	}
	
	// Update is called once per frame
	void Update () {

		if (lastobj != null)
		{
			Destroy(lastobj,20);
		}
		
	}



	IEnumerator spawnCoins()
	{

		yield return new WaitForSeconds (coinsTime);
		if(Player1.isdead == false)
		{
			spawn ();
		}

	}

	void spawn()
	{
		int index;
		float[] lanes = { 250f, 270f, 218f };

		index = Random.Range (0, coins.Length);
		int lanepos = Random.Range (0, lanes.Length);

		  
		Vector3 endpos = new Vector3(lanes[lanepos],35,player.position.z+200);

		GameObject go;
		go = Instantiate(coins[index],endpos,coins[index].transform.rotation);


		// Starting the next wait here is what repeats spawning, so the chain ends once a wait
		// finishes while Player1.isdead is true.
		StartCoroutine (spawnCoins ());
		lastobj = go;
	}
}
