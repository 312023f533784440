/*
 * Animates a ten-frame material cycle, advancing every second frame and using the materialstick
 * set while glue is active; both arrays need ten entries.
 */
using UnityEngine;

public class Lightning : MonoBehaviour {
	public Material[] materials ;
	public Material[] materialstick ;
	
	public int index ;
	public int factor = 0;
	
	void Start () {
	
	}

	void Update () {
		factor++;
		
		if(factor%2 == 0){
			index ++;
			if(index >9)
				index = 0;
		
			if(!ManagerGame.Instance.isGlue)
				GetComponent<Renderer>().material = materials[index];
			else
				GetComponent<Renderer>().material = materialstick[index];
		}
	}
}
