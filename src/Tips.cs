/*
 * Makes the last started Tips reachable through Instance; show() resets the back button's rotation
 * and position tweens and enables them to play again.
 */
using UnityEngine;

public class Tips : MonoBehaviour
{
	private static Tips instance;
	public GameObject btnBack;

	public static Tips Instance
	{
		get { return instance; }
	}

	void Start()
	{
		instance = this;
	}

	public void show()
	{
		btnBack.GetComponent<TweenRotation>().Reset();
		btnBack.GetComponent<TweenPosition>().Reset();
		btnBack.GetComponent<TweenRotation>().enabled = true;
		btnBack.GetComponent<TweenPosition>().enabled = true;
	}
}
