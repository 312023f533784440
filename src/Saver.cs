/*
 * A barrier that survives a limited number of ball hits. life starts at the saver shop level plus
 * one; each ball collision plays a sound and blinks the renderer, and a hit that lands when life
 * is already 0 deactivates the object after the blink. Every frame the renderer bobs with a small
 * sine motion, and after reset its x scale is stretched toward 26.
 */
using UnityEngine;
using System.Collections;

public class Saver : MonoBehaviour {
	
	private float factor = 0;
	private bool poping = false;
	private bool blinking = false;
	
	public int life;
	
	private bool destroy = false;
	
	public GameObject _renderer, container;
	
	private float factorMove = 0;
	
	// Use this for initialization
	void Start () {
	
	}
	
	public void reset(){
		factor = 0;
		poping = true;
		destroy = false;
		_renderer.GetComponent<Renderer>().enabled = true;
	}
	
	void Awake(){
		// With shop level 0 life is 1: the first hit lowers it to 0 and the second removes the
		// saver.
		life = ManagerVars.Instance.shop_saver + 1;
		destroy = false;
	}
	
	// Update is called once per frame
	void Update () {
		if(poping){
			factor += 0.1f;
			var scale = transform.localScale;
			// factor is not capped here, but Lerp clamps it, so x scale stays at 26 after about
			// ten frames.
			scale.x = Mathf.Lerp(1, 26, factor);
			_renderer.GetComponent<Renderer>().transform.localScale = scale;
		}
		
		factorMove += 0.1f;
			
		var mult = Mathf.Sin(factorMove) * 0.005f;
			
		_renderer.transform.localPosition = new Vector3(_renderer.transform.localPosition.x, _renderer.transform.localPosition.y + mult, _renderer.transform.localPosition.z);
	}
	
	void OnCollisionEnter(Collision other){
		if(other.gameObject.tag == "Ball"){
			if(life <= 0){
				ManagerSounds.Instance.playSound(SoundType.SoundBonusRope);
				destroy = true;
				hit();
			}else{
				ManagerSounds.Instance.playSound(SoundType.SoundBonusRope);
				life--;
				hit();
			}
		}
	}
	
	public void hit(){
		StartCoroutine(blink());
	}
	
	/// <summary>
	/// Ten toggles 0.05 s apart take about half a second and end with the renderer in its starting
	/// state, before any deactivation.
	/// </summary>
	public IEnumerator blink(){
		for(int i = 0; i < 10; i++){
			_renderer.GetComponent<Renderer>().enabled = !_renderer.GetComponent<Renderer>().enabled;
			yield return new WaitForSeconds(0.05f);
		}
		
		if(destroy){
			_renderer.GetComponent<Renderer>().enabled = false;
			gameObject.SetActiveRecursively(false);
		}
	}
	
	public void kill(){
		_renderer.GetComponent<Renderer>().enabled = false;
		gameObject.SetActiveRecursively(false);
	}
}
