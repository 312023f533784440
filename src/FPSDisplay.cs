/*
 * Measures the average frame rate over each updateInterval and counts the intervals that fall
 * under 25 fps. When changeQuality is set, the quality level drops one step after more than 10
 * such intervals and another after more than 15.
 */
using UnityEngine;

public class FPSDisplay : MonoBehaviour
{
	public float updateInterval = 0.5f;
	
	private float accum = 0.0f; // FPS accumulated over the interval
	private int frames = 0; // Frames drawn over the interval
	private float timeleft; // Left time for current interval
	
	public GUIStyle textStyle;
	
	public float timeStart;
	public bool changeQuality = false;
	
	private int framesUnder = 0;
	
	private bool changedAntialiasing = false;
	private bool changedAntialiasingTwo = false;
	private bool changedAntialiasingThree = false;
	
	void Start()
	{
		timeStart = Time.time;	
		timeleft = updateInterval; 
	}
	
	void Update()
	{
		
		
		timeleft -= Time.deltaTime;
		// Adds the per-frame rate scaled by timeScale; for example 30 frames of 1/60 s at
		// timeScale 1 give accum 1800, and 1800/30 is 60 fps.
		accum += Time.timeScale/Time.deltaTime;
		++frames;
		
		// Interval ended -  update GUI text and start new interval
		if( timeleft <= 0.0 )
		{
			
			float fps = accum/frames;
			
			if(fps < 25)
				framesUnder++;
			
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
			
			if(framesUnder > 10 && !changedAntialiasing && changeQuality){
				changedAntialiasing = true;
				
				QualitySettings.DecreaseLevel();
				
			}
			
			if(framesUnder > 15 && !changedAntialiasingTwo && changeQuality){
				changedAntialiasingTwo = true;
				
				QualitySettings.DecreaseLevel();
				
			}
			
			if(framesUnder > 20 && !changedAntialiasingThree && changeQuality){
				changedAntialiasingThree = true;
			}
			
		}
	}
	
	void OnGUI()
	{
	}
}
