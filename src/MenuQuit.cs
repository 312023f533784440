/*
 * Slides the Yes, No and More Games buttons in by replaying their position tweens on show, and
 * freezes them on hide. The single instance is reachable through a static accessor that Start
 * fills in.
 */
using UnityEngine;

/// <summary>
/// ポップアップメッセージ
/// </summary>
public class MenuQuit : MonoBehaviour {
	public GameObject btnYes;
	public GameObject btnNo;
	public GameObject btnMoreGames;
	
	/// <summary>
	/// Stays null until Start has run, so callers reached before that get null.
	/// </summary>
	static MenuQuit instance;
	public static  MenuQuit Instance{ 
		get{ 
			return instance;
		}
	}

	// Use this for initialization
	void Start () {
		instance = this;
	}
	
	// Update is called once per frame
	void Update () {
	}

	public void show(){
		// Each tween is rewound before it is enabled, so every show replays the slide from its
		// start.
		btnYes.GetComponent<TweenPosition>().Reset();
		btnMoreGames.GetComponent<TweenPosition>().Reset();
		
		btnNo.GetComponent<TweenPosition>().Reset();
		btnYes.GetComponent<TweenPosition>().enabled = true;
		btnNo.GetComponent<TweenPosition>().enabled = true;
		btnMoreGames.GetComponent<TweenPosition>().enabled = true;
	}
	public void hide(){
		// Disabling halts the tweens where they stand and does not restore positions.
		btnYes.GetComponent<TweenPosition>().enabled = false;
		btnNo.GetComponent<TweenPosition>().enabled = false;
		btnMoreGames.GetComponent<TweenPosition>().enabled = false;
	}
}
