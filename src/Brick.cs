using UnityEngine;

public class Brick : MonoBehaviour {
	public int life ;						// nombre de point de vie
	public bool immortal ;					// est-ce qu'il peut mourir
		
	public Vector3 initialScale;			// taille initiale de la brique

	private float factor;					// facteur d'amplitude de mouvement
	
	private bool boinging;					// est-ce qu'elle boing
	public bool disappearing;				// est-ce qu'elle disparait
	
	public int x;							// position de la brique dans la grille en x 
	public int y;							// position de la brique dans la grille en y 
	
	void Start(){
		initialScale = transform.localScale;
		boinging = false;
		disappearing = false;
	}
	
	void Awake(){
		immortal = false;
	}
	
	
	public void resetBrick(){
		disappearing = false;			
		boinging = false;				
		GetComponent<Renderer>().transform.localScale = initialScale;	
		GetComponent<Collider>().enabled = true;
	}

	void Update () {
				
		if(boinging){			// elle se met à rebondir
			
			factor+=0.25f*Time.deltaTime*50;
			
			float val = Mathf.Sin(factor)*0.1f;	// amplitude d'oscillation du mvt de rebond
				
			GetComponent<Renderer>().transform.localScale = initialScale+Vector3.one*val;
		
			if(factor >3.14){
				factor = 0;
				boinging = false;
				GetComponent<Renderer>().transform.localScale = initialScale;
			}
		}
		
		if (disappearing){		// elle disparait
			
			
			factor+=0.25f*Time.deltaTime*50;
			
			float val = Mathf.Sin(factor)*0.1f;	// amplitude d'oscillation du mvt de rebond
			
			GetComponent<Renderer>().transform.localScale = new Vector3(initialScale.x+Vector3.one.x*val*2, initialScale.y+Vector3.one.y*val,0.6f);
			
			if(factor >5){			// nombre de rebonds avant que le mvt ne s'arrete
				factor = 0;				
				life = -1;
				disappearing =false;			
				
				if(ManagerGame.Instance.wallLeft.blinking)
					ManagerGame.Instance.checkStress();
				
				gameObject.SetActiveRecursively(false);
				
				ManagerGame.Instance.spawnerBricks.enqueue(gameObject);
				
				transform.GetComponent<Renderer>().transform.localScale = initialScale;
				GetComponent<Collider>().enabled = true;
				
				if(ManagerGame.Instance.checkWin()){
					ManagerGame.Instance.goodJob();
				}
			}
		}
	}
	
	
	public void fire(){
			GetComponent<Collider>().isTrigger = true;
	}
	
	public void stopFire(){
		GetComponent<Collider>().isTrigger = false;
	}


//	intercepter les collision spécifiquement au cas où le jeu buguerait
	
	void OnTriggerEnter(Collider other){
			if(other.gameObject.tag == "Ball"){
				playSound();
				ManagerGame.Instance.tryBonus(new Vector2(transform.position.x,transform.position.y));
				disappear();
				ManagerGame.Instance.addScore(10);
				ManagerGame.Instance.var_bricks_destroyed ++;
			
				ManagerVars.Instance.gpgs_incrementBricksDestroyed();
				ManagerVars.Instance.gpgs_incrementScore();
			}
		
			else if(other.gameObject.tag  == "Bullet"){
			Destroy(other.gameObject);
			
			if(life<=0){
				ManagerGame.Instance.tryBonus(new Vector2(transform.position.x,transform.position.y));
					disappear();
				
					ManagerGame.Instance.addScore(10);
				ManagerGame.Instance.var_bricks_destroyed ++;
				
				ManagerVars.Instance.gpgs_incrementBricksDestroyed();
				ManagerVars.Instance.gpgs_incrementScore();
				if(ManagerGame.Instance.checkWin()){
					ManagerGame.Instance.goodJob();
				}
			}else{
				
				life--;

				if(!immortal)
					GetComponent<Renderer>().material = ManagerGame.Instance.materials[life];
			
			}
		}
	}
	
	
	
	// on intercepte les collision avec le rayon d'action de la boule et de la bullet
	void OnCollisionEnter(Collision other){
		
		if(!disappearing)
			boing();
		
		
		
		if(other.gameObject.tag  == "Bullet"){
			Destroy(other.gameObject);
			
			if(life<=0){
				
				
				ManagerGame.Instance.tryBonus(new Vector2(transform.position.x,transform.position.y));
				disappear();
				
				ManagerGame.Instance.var_bricks_destroyed ++;
				ManagerVars.Instance.gpgs_incrementBricksDestroyed();
				ManagerVars.Instance.gpgs_incrementScore();
				ManagerGame.Instance.addScore(10);
				
				if(ManagerGame.Instance.checkWin()){
					ManagerGame.Instance.goodJob();
				
				}
				
			}else{
				
				life--;
				
				if(!immortal)
					GetComponent<Renderer>().material = ManagerGame.Instance.materials[life];
				
			}
		}
	}
	
	private void boing(){
		boinging=true;
		factor = 0;
	}
	
	public void disappear(){
		GetComponent<Collider>().enabled = false;			// eviter qu'elle réinterprete le slock d'un coup 
		disappearing= true;
		factor = 0;
	}
	
	public void renforce(){
		if(life<3 && !immortal){
			life++;
			
			GetComponent<Renderer>().material = ManagerGame.Instance.materials[life];
			boing();
		}
	}
	
	public void playSound(){
		if(!immortal){
			switch (ManagerGame.Instance.tickBrickSound){
			case 0:ManagerSounds.Instance.playSound(SoundType.SoundBlock01);break;
			case 1:ManagerSounds.Instance.playSound(SoundType.SoundBlock02);break;
			case 2:ManagerSounds.Instance.playSound(SoundType.SoundBlock03);break;
			case 3:ManagerSounds.Instance.playSound(SoundType.SoundBlock04);break;
			case 4:ManagerSounds.Instance.playSound(SoundType.SoundBlock05);break;
			case 5:ManagerSounds.Instance.playSound(SoundType.SoundBlock06);break;
			}
			ManagerGame.Instance.tickBrickSound ++;
			if(ManagerGame.Instance.tickBrickSound>5){
				ManagerGame.Instance.tickBrickSound = 0;
			}
			
		}else{
			ManagerSounds.Instance.playSound(SoundType.SoundGreyBlock);
		}
	}
}
