/*
 * Animates the mode-selection menu: show rewinds the tweens of the challenge, arcade, back and
 * tips buttons and the two labels, then enables them so they replay from their start. hide
 * disables the same tweens except the tips button's scale tween.
 */
using UnityEngine;

public class MenuMode : MonoBehaviour {

	public GameObject btnChallenge;
	public GameObject btnArcade;
	public GameObject btnBack;
	public GameObject lblArcade;
	public GameObject lblProgress;
	public GameObject btnTips;
	private static MenuMode instance;

	public static MenuMode Instance
	{
		get { return instance; }
	}

	// Use this for initialization
	void Start () 
	{
		instance = this;
		// The tips button is pinned at a fixed local position here; its scale tween does not
		// change position, so it stays there when shown.
		btnTips.transform.localPosition = new Vector3(200, -310, 0);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	public void show()
	{
		btnChallenge.GetComponent<TweenPosition>().Reset();
		btnArcade.GetComponent<TweenPosition>().Reset();
		btnBack.GetComponent<TweenRotation>().Reset();
		btnBack.GetComponent<TweenPosition>().Reset();
		btnTips.GetComponent<TweenScale>().Reset();

		((TweenScale)btnTips.GetComponent(typeof(TweenScale))).enabled = true;
		// The label alpha tweens are rewound after the tips tween is enabled but before they are
		// enabled themselves, so they too replay from the start.
		lblArcade.GetComponent<TweenAlpha>().Reset();
		lblProgress.GetComponent<TweenAlpha>().Reset();

		((TweenPosition)btnChallenge.GetComponent(typeof(TweenPosition))).enabled = true;
		((TweenPosition)btnArcade.GetComponent(typeof(TweenPosition))).enabled = true;
		((TweenRotation)btnBack.GetComponent(typeof(TweenRotation))).enabled = true;
		((TweenPosition)btnBack.GetComponent(typeof(TweenPosition))).enabled = true;
		((TweenAlpha)lblArcade.GetComponent(typeof(TweenAlpha))).enabled = true;
		((TweenAlpha)lblProgress.GetComponent(typeof(TweenAlpha))).enabled = true;

	}

	public void hide()
	{

		((TweenPosition)btnChallenge.GetComponent(typeof(TweenPosition))).enabled = false;
		((TweenPosition)btnArcade.GetComponent(typeof(TweenPosition))).enabled = false;
		((TweenRotation)btnBack.GetComponent(typeof(TweenRotation))).enabled = false;
		((TweenPosition)btnBack.GetComponent(typeof(TweenPosition))).enabled = false;
		((TweenAlpha)lblArcade.GetComponent(typeof(TweenAlpha))).enabled = false;
		((TweenAlpha)lblProgress.GetComponent(typeof(TweenAlpha))).enabled = false;

	}

}
