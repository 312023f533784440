using UnityEngine;

// script attaché aux items

public class Item : MonoBehaviour {
	
	public ManagerItems.types type ;			// type de l'item
	
	private bool disappearing  = false;		// est-ce qu'il disparait
	
	private float factor ;					// facteur d'amplitude de l'effet de disparition
	
	void Start () {
		
	}
	
	public void reset(){
		ManagerItems.ClassItem item = ManagerItems.Instance.items[Random.Range(0,ManagerItems.Instance.items.Length)];			// on determine un bonus au pif parmi tous les types disponibles
		
		if(item.type == ManagerItems.types.BONUS_FIRE || item.type == ManagerItems.types.BONUS_ENLARGE 
		   || item.type == ManagerItems.types.BONUS_GLUE || item.type == ManagerItems.types.BONUS_SAVER ||  item.type == ManagerItems.types.BONUS_SHOOT){
			ManagerSounds.Instance.playSound(SoundType.SoundBonus);
		}else{
			ManagerSounds.Instance.playSound(SoundType.SoundMalus);
		}
			
		GetComponent<Renderer>().material =  item.material;						// application du texturing associé
		
		type = item.type;
	}
	
	public void disappear(){
		factor = 0;
		disappearing = true;
	}
	
	// Boucle des bonus/malus
	
	//   meme chose que pour une brique, ils vont vers le malheureux pilote
	//	puis disparaissent et sont remis dans le spawneur
	void Update () {
		
		if(ManagerGame.Instance.pause || !ManagerGame.Instance.isPlaying)
			return;
		
		transform.Translate(new Vector2(0,-15*Time.deltaTime));
		
		if(disappearing){
			
			factor+=0.5f*Time.deltaTime*50;
			
			float val = Mathf.Sin(factor)*0.3f;
			
			GetComponent<Renderer>().transform.localScale = new Vector3(1+Vector3.one.x*val*2, 1+Vector3.one.y*val*2, 0);
			
			if(factor >5){			// nombre de rebonds avant que le mvt ne s'arrete
				factor = 0;
				disappearing =false;			
				
				gameObject.SetActiveRecursively(false);
				
				ManagerGame.Instance.spawnerItems.enqueue(gameObject);
								
				transform.GetComponent<Renderer>().transform.localScale = new Vector3(1, 1, 0);
				GetComponent<Collider>().enabled = true;
			}
		}
		
		if(transform.position.y<-28){
			ManagerGame.Instance.spawnerItems.enqueue(gameObject);
			gameObject.SetActiveRecursively(false);
		}
	}
}
