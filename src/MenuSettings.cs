/*
 * Backs the settings screen. init copies the vibration, sound and music flags from ManagerVars
 * into the checkboxes, and show and hide restart or halt the back button's rotation and position
 * tweens. Start hides the Restore button.
 */
using UnityEngine;

public class MenuSettings : MonoBehaviour {

	static MenuSettings instance;
	public UICheckbox chkVibration;
	public UICheckbox chkMusic;
	public UICheckbox chkSound;
	public GameObject btnBack;
	public GameObject btnRestore;
	public GameObject btnAbout;
	// Use this for initialization
	void Start () {
		instance = this;
		// Deactivates the Restore button together with all of its children.
		btnRestore.SetActiveRecursively(false);
		if(!AndroidPlugin.Core.IsAmazon()){
		}
	}
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Only reads the current flags, so call it before each show to keep the checkboxes in step
	/// with ManagerVars.
	/// </summary>
	public void init(){
		chkVibration.isChecked = ManagerVars.Instance.isVibrationEnabled();
		chkSound.isChecked = ManagerVars.Instance.isSoundEnabled();
		chkMusic.isChecked = ManagerVars.Instance.isMusicEnabled();
		
	}
	public static  MenuSettings Instance{ 
		get{ 
			return instance;
		}
	}
	
	public void show(){
		// Both tweens are rewound, then enabled together, so the rotation and the slide replay in
		// step.
		btnBack.GetComponent<TweenRotation>().Reset();
		btnBack.GetComponent<TweenPosition>().Reset();
		btnBack.GetComponent<TweenRotation>().enabled = true;
		btnBack.GetComponent<TweenPosition>().enabled = true;
	}
	public void hide(){
		btnBack.GetComponent<TweenRotation>().enabled = false;
		btnBack.GetComponent<TweenPosition>().enabled = false;
	}
}
