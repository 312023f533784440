/*
 * Drives a falling coin: while the game is playing and unpaused it moves down 20 units per second,
 * and once disappear is called it pulses its scale, then deactivates and returns to the coin
 * spawner's queue; dropping below -28 also recycles it.
 */
using UnityEngine;
		
public class Coin : MonoBehaviour {
	private bool disappearing = false;
	private float factor;
	
	void Start () {
	}
	
	public void disappear(){
		factor = 0;
		disappearing = true;
	}
	
	void Update () {
		
		if(ManagerGame.Instance.pause || !ManagerGame.Instance.isPlaying)
			return;
		
		transform.Translate(new Vector2(0,-20*Time.deltaTime));
		
		if(disappearing){
			
			// factor grows by 25 per second, so the pulse passes 5 and ends after about 0.2
			// seconds.
			factor+=0.5f*Time.deltaTime*50;
			
			float val = Mathf.Sin(factor)*0.3f;
			
			GetComponent<Renderer>().transform.localScale = new Vector3(1+Vector3.one.x*val*2, 1+Vector3.one.y*val*2, 0);
			
			if(factor >5){			// nombre de rebonds avant que le mvt ne s'arrete
				factor = 0;
				disappearing =false;			
				
				gameObject.SetActiveRecursively(false);
				
				ManagerGame.Instance.spawnerCoins.enqueue(gameObject);
				
				transform.GetComponent<Renderer>().transform.localScale = new Vector3(1, 1, 0);
				GetComponent<Collider>().enabled = true;
			}
		}
		
		if(transform.position.y<-28){
			ManagerGame.Instance.spawnerCoins.enqueue(gameObject);
			gameObject.SetActiveRecursively(false);
		}
	}
	
	// n'affiche les particules que quand l'objet est activ  n'optimise l'affichage
	void OnEnable(){
		GetComponent<ParticleSystem>().Clear();
		GetComponent<ParticleSystem>().Play();
	}
}
