/*
 * Keeps one audio manager alive across scenes that plays effects on a pool of sources and music on
 * two sources that can fade. listSound is indexed by the integer value of SoundType, so every clip
 * passed in needs an entry at that position. playMusic drives listAudio[0], and playFade2Music
 * starts a clip on listAudio[1] that FixedUpdate crossfades in. After the crossfade the two
 * sources are swapped, so listAudio[0] always holds the current track. The fade flags share
 * timeCur and timeFade, so starting a new fade restarts the shared timer.
 */
using System.Collections.Generic;
using UnityEngine;

public class ManagerSounds : MonoBehaviour {
	private static ManagerSounds instance;
	public List<AudioClip> listSound;
	public AudioSource[] listAudio = new AudioSource[2];
	public AudioSource[] effect = new AudioSource[5];
	public bool noSound;
	
	private int effectCur;
	
    private ManagerSounds() {
    }

	public static ManagerSounds Instance {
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

    /// <summary>
    /// Plays each effect on the next pooled source in turn so a new effect does not cut off the one
    /// still playing. Unlike music, effects ignore noSound.
    /// </summary>
    public void playSound(SoundType clip) 
	{
		if ( !ManagerVars.Instance.soundEnabled )
		{
			return;
		}
		
		if ( clip == SoundType.None )
		{
			return;
		}
		
		effect[effectCur].clip = listSound[(int)clip];
		effect[effectCur].Play();
		
		effectCur ++;
		if ( effectCur > 9 )
		{
			effectCur = 0;
		}
	}
	
	private bool fade2Music;
	private bool fadeStop;
	private bool fadePlay;
	private float timeCur;
	private float timeFade;
	
	public void playMusic(SoundType clip, float fade=0) 
	{
		if ( !ManagerVars.Instance.musicEnabled || noSound)
		{
			return;
		}
		
		// A zero fade plays at full volume at once. Otherwise the source starts silent and
		// FixedUpdate raises it; for example, with fade 2 and a 0.02 fixed step, volume reaches
		// 0.5 after 50 steps.
		if ( fade == 0 )
		{
			listAudio[0].volume = 1;
			listAudio[0].clip = listSound[(int)clip];
			listAudio[0].Play();
		}
		else
		{
			timeCur = 0;
			timeFade = fade;
			fadePlay = true;
			listAudio[0].volume = 0;
			listAudio[0].clip = listSound[(int)clip];
			listAudio[0].Play();
		}
	}

    /// <summary>
    /// With the default fade of 0, the first FixedUpdate sees timeCur &gt; 0 and completes the
    /// crossfade and swap at once.
    /// </summary>
    public void playFade2Music(SoundType clip, float fade=0) 
	{
		if ( !ManagerVars.Instance.musicEnabled || noSound)
		{
			return;
		}
		
		timeCur = 0;
		timeFade = fade;
		fade2Music = true;
		listAudio[1].volume = 0;
		listAudio[1].clip = listSound[(int)clip];
		listAudio[1].Play();
	}

	public void stopMusic(float fade=0)
	{
		listAudio[0].Stop();
		listAudio[1].Stop();
	}


    public void pauseMusic()
    {
		if ( !ManagerVars.Instance.musicEnabled || noSound)
		{
			return;
		}
		
		// Pause and resume act only once a music clip has been assigned. Play on a paused source
		// resumes from the paused position.
		if ( listAudio[0].clip != null)
		{
			listAudio[0].Pause();
		}
    }
    public void resumeMusic()
    {
		if ( !ManagerVars.Instance.musicEnabled || noSound)
		{
			return;
		}
		
		if ( listAudio[0].clip != null)
		{
			listAudio[0].Play();
		}
    }
	
    public void vibrate()
    {
    }
    

    public void FixedUpdate()
    {
		float factor;
		if ( fade2Music )
		{
			timeCur += Time.fixedDeltaTime;
			if ( timeCur > timeFade )
			{
				factor = 1;
			}
			else
			{
				factor = timeCur / timeFade;
			}
			
			listAudio[0].volume = 1-factor;		
			listAudio[1].volume = factor;
			
			// factor reaches exactly 1 only through the clamp branch, so the exact float
			// comparison is dependable.
			if ( factor == 1 )
			{
				listAudio[0].Stop();
				// The swap makes the incoming track listAudio[0], so pause, resume and later fades
				// act on it.
				AudioSource aux = listAudio[0];
				listAudio[0] = listAudio[1];
				listAudio[1] = aux;
				fade2Music = false;
			}
		}
		
		if ( fadeStop )
		{
			timeCur += Time.fixedDeltaTime;
			if ( timeCur > timeFade )
			{
				factor = 0;
			}
			else
			{
				factor = 1 - timeCur / timeFade;
			}
			listAudio[0].volume = factor;
			
			// As with the crossfade, factor becomes exactly 0 only through the clamp branch.
			if ( factor == 0 )
			{
				listAudio[0].Stop();
				fadeStop = false;
			}
		}
		
		if ( fadePlay )
		{
			timeCur += Time.fixedDeltaTime;
			if ( timeCur > timeFade )
			{
				factor = 1;
			}
			else
			{
				factor = timeCur / timeFade;
			}
			listAudio[0].volume = factor;
			
			if ( factor == 1 )
			{
				fadePlay = false;
			}
		}
    }

}
