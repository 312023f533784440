/*
 * Singleton, set in Awake, that fixes the main camera's aspect and shakes it on request.
 */
using UnityEngine;

public class ManagerCamera : MonoBehaviour {
	private static ManagerCamera instance;
	public static ManagerCamera Instance 
	{
		get { return instance; }
	}
	
	private bool shaking = false;
	private float factor ;
	
	private Vector3 originPosition;
	
	void Start () {
		originPosition = Camera.main.transform.position;
		Camera.main.aspect = 0.6f;
	}
	
	void Awake(){
		instance = this;
	}

	void Update () {
		if(shaking){
			// factor steps by 0.25 from 0, so Shake starts five iTween shakes on consecutive
			// frames before the camera snaps back to its start position.
			if(factor<=1){
				factor+=0.25f;
				iTween.ShakePosition (Camera.main.gameObject, new Vector3(0.4f,0.4f,0), 1f);
			}else{
				Camera.main.transform.position = originPosition;
				shaking = false;
			}
		}
		
		
	}
	
	public void Shake(){
		factor = 0;
		shaking = true;
	}
	
	public void stopShake(){
		shaking = false;
	}
}
