/*
 * Animates the levels menu's back button: show rewinds its rotation and position tweens and then
 * enables them, and hide disables both wherever they stand.
 */
using UnityEngine;

public class MenuLevels : MonoBehaviour {

	/// <summary>
	/// Set in Start, so Instance is null until a MenuLevels has started.
	/// </summary>
	private static MenuLevels instance;
	public GameObject btnBack;

	public static MenuLevels Instance
	{
		get { return instance; }
	}

	// Use this for initialization
	void Start () 
	{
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
