/*
 * Sends a finished particle effect back to the ManagerGame boom pool. It checks IsAlive every half
 * second, then enqueues and deactivates the object; reset restarts the check when the object is
 * reused.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(ParticleSystem))]
public class Boom : MonoBehaviour {

	public bool OnlyDeactivate;
	
	void Start ()
	{
		StartCoroutine("CheckIfAlive");
	}
	
	public void reset(){
		StartCoroutine("CheckIfAlive");
	}

	IEnumerator CheckIfAlive ()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.5f);
			if(!GetComponent<ParticleSystem>().IsAlive())
			{
				ManagerGame.Instance.spawnerBoom.enqueue(gameObject);
				gameObject.SetActiveRecursively(false);
			}
		}
	}
}
