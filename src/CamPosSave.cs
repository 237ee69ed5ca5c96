/*
 * Static holder that carries the camera position across scene loads.
 */
using UnityEngine;

public class CamPosSave : MonoBehaviour {

	static Vector3 myCamPos;
	public static Vector3 MyCamPos
	{
		get{ return myCamPos;}
		set{ myCamPos = value;}
	}
}
