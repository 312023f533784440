/*
 * Flashes the sprite while blinking: it turns orange from tick 100 and back to white at tick 200,
 * where the count restarts; stopBlink restores white.
 */
using UnityEngine;

public class Limit : MonoBehaviour {

	public bool blinking;
	public int tick;
	
	void Start () {
		
	}
	
	void Update () {
		
		if(blinking){
			
			tick++;
			if(tick >= 100){
				GetComponent<UISprite>().color = new Color(164.0f/255,72.0f/255,21.0f/255,1.0f);
				if(tick >= 200){
					GetComponent<UISprite>().color = Color.white;
					tick  = 0;
				}
			}
		}
	}
	
	
	public void blink(){
		blinking = true;
		tick = 0;
	}
	public void stopBlink(){
		blinking = false;
		tick = 0;
		GetComponent<UISprite>().color = Color.white;
	}
}
