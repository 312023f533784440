/*
 * Controls the packs menu's back button: show rewinds its rotation and position tweens before
 * enabling them so the animation restarts, and hide disables both.
 */
using UnityEngine;

public class MenuPacks : MonoBehaviour {

	private static MenuPacks instance;
	public GameObject btnBack;

	public static MenuPacks Instance
	{
		get { return instance; }
	}

	// Use this for initialization
	void Start () 
	{
		// Instance stays null until this runs.
		instance = this;
	}
	
	// Update is called once per frame
	void Update () 
	{

	}

	public void show()
	{
		btnBack.GetComponent<TweenRotation>().Reset();
		btnBack.GetComponent<TweenPosition>().Reset();
		((TweenRotation)btnBack.GetComponent(typeof(TweenRotation))).enabled = true;
		((TweenPosition)btnBack.GetComponent(typeof(TweenPosition))).enabled = true;
	}

	public void hide()
	{
		((TweenRotation)btnBack.GetComponent(typeof(TweenRotation))).enabled = false;
		((TweenPosition)btnBack.GetComponent(typeof(TweenPosition))).enabled = false;
	}
}
