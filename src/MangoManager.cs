/*
 * Drops a random mango prefab 200 units ahead of the player every mangoTime seconds, without end,
 * since each coroutine pass starts another regardless of the player's state.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;

public class MangoManager : MonoBehaviour {
	
	public GameObject[] mangos;
	public float mangoTime;
	
	private Transform player;
	
	
	
	// Use this for initialization
	void Start () {
		
		player = GameObject.FindGameObjectWithTag ("Player").transform;
		StartCoroutine (spawnMangos());
	}

	IEnumerator spawnMangos(){
		yield return new WaitForSeconds(mangoTime);
		spawn();
		StartCoroutine (spawnMangos());
	}
	void spawn()
	{
		// Qualified with UnityEngine because the System import makes the name Random ambiguous.
		int randomMango = UnityEngine.Random.Range (0, mangos.Length);
		
		float[] xPoints = { 250.0f,280.0f,220.0f };
		int x = UnityEngine.Random.Range(0, xPoints.Length);
		
		float[] yPoints = { 50.0f,20.0f,30.0f };
		int y = UnityEngine.Random.Range(0,yPoints.Length);
		
		Vector3 spawnPoint = new Vector3 (xPoints [x],yPoints[y],player.position.z+200.0f);
		Instantiate (mangos [randomMango], spawnPoint, mangos[randomMango].transform.rotation);
	}
	
	
}
