/*
 * Keeps one camera object alive across scenes that can rotate it, animate its field of view and
 * slowly cycle the skybox tint. Awake destroys any later duplicate, so the first instance wins.
 * Update runs the three effects independently each frame, and fire and stopFire only start a
 * field-of-view animation by resetting factor to 0. A factor of -1 marks that animation as idle.
 */
using UnityEngine;

public class ManagerSkybox : MonoBehaviour {
	public Vector3 axe;
	private float speedRotateUp = Mathf.PI;
	public float speed;
	public bool rotate = false;
	private static ManagerSkybox instance;
	public bool move;
	private float factor;
	private float factorColor;
	private Color[] colors;
	private int currentColor, nextColor;

	public ManagerSkybox() {
	}

	public static ManagerSkybox Instance {
		get {
			return instance;
		}
	}

    private void Awake() {
		if (instance != null && instance != this) 
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(instance);
    }

	// Use this for initialization
	void Start () {
		factor = -1;
		factorColor = 0;
		
		colors = new Color[4];
		colors[0] = Color.white;
		colors[1] = new Color(0.16470589f, 1, 0.6509804f);
		colors[2] = new Color(0.8784314f, 0.93333334f, 0.44705883f);
		colors[3] = new Color(1, 0.6039216f, 0.8117647f);

		currentColor = 0;
		nextColor = 1;
	}
	
	// Update is called once per frame
	void Update () {
		if ( rotate )
		{
			transform.RotateAround(axe, speedRotateUp * Time.deltaTime * speed);
		}
		
		// Each run adds .03 per frame until factor passes 1, which takes 34 steps. The last step
		// (factor 1.02) is clamped by Lerp to the end value, and the next frame sets factor back
		// to idle.
		if ( factor > -1 )
		{
			if ( move )
			{
				// fire widens the view from 130 to 170 degrees; stopFire narrows it back.
				if ( factor <= 1 )
				{		
					factor += .03f;
					GetComponent<Camera>().fieldOfView = Mathf.Lerp(130, 170, factor);
				}
				else
				{
					factor = -1;
				}
			}
			else
			{
				if ( factor <= 1 )
				{	
					factor += .03f;
					GetComponent<Camera>().fieldOfView = Mathf.Lerp(170, 130, factor);
				}
				else
				{
					factor = -1;
				}
			}
		}
		
		// At .001 per frame, each fade between two colours takes about 1000 frames before
		// advancing to the next pair. nextColor wraps so the tint cycles through all four colours.
		if ( factorColor < 1 )
		{		
			factorColor += .001f;
			GetComponent<Skybox>().material.color = Color.Lerp(colors[currentColor], colors[nextColor], factorColor);
		}
		else
		{
			factorColor = 0;
			currentColor = nextColor;
			nextColor++;
			if ( nextColor >= colors.Length )
			{
				nextColor = 0;
			}
		}
	}

	public void fire()
	{
		factor = 0;
		move = true;
	}

	public void stopFire()
	{
		// Only reverses an expanded view, so calling stopFire without a prior fire leaves the
		// field of view alone.
		if ( move )
		{
			factor = 0;
			move = false;
		}
	}
}
