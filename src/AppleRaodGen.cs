using UnityEngine;
using System.Collections.Generic;

public class AppleRaodGen :MonoBehaviour {
	
	public GameObject [] prefabs;
	float Applespawnz = -6f;
	float AppleRoadLength = 500f;
	int AppamountofRoads = 2;

	Transform playertransform;

	private List<GameObject> ApproadsList;
	// Use this for initialization
	void Start () {
		ApproadsList = new List<GameObject>();
		playertransform = GameObject.FindGameObjectWithTag ("Player").transform;
		for(int i=0;i<AppamountofRoads;i++)
		{
			SpawnRoad (0);
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Applespawnz starts at -6, so the first two segments sit at z -506 and -6, and
		// Applespawnz becomes 994. The next spawn fires once the player passes 994 - 2*500 = -6.
		if(playertransform.position.z > Applespawnz - (AppamountofRoads*AppleRoadLength))
		{
			SpawnRoad(0);
			DeleteRoad();

		}
	}
	private void SpawnRoad(int prefabIndex)
	{
		GameObject go;
		go = Instantiate (prefabs [0]);
		go.transform.SetParent (transform);
		// Each segment goes one road length behind the current Applespawnz, which then advances by
		// one road length.
		go.transform.position = Vector3.forward * (Applespawnz - AppleRoadLength);
		Applespawnz += AppleRoadLength;
		ApproadsList.Add (go);
	}
	private void DeleteRoad()
	{
		// The oldest segment is at the head of the list. Spawning before deleting keeps
		// AppamountofRoads segments alive.
		Destroy(ApproadsList[0]);
		ApproadsList.RemoveAt (0);
	}
}
