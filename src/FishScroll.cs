/*
 * Shows queued popup messages one at a time by sliding a label in from the left screen edge,
 * holding it, then sliding it back out. The static Popup adds messages to a shared queue, and
 * Update runs a four-mode cycle of hidden, pop-in, idle and pop-out, each timed mode lasting about
 * one second. Start must run first, since it creates the queue and sets the slide positions for
 * the current scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FishScroll : MonoBehaviour {
	
	// Constantes pour décrire les modes d'affichage
	private const int MODE_HIDDEN = 0;
	private const int MODE_POPIN = 1;
	private const int MODE_IDLE = 2;
	private const int MODE_POPOUT = 3;
	
	private static GameObject prefab;
	
	private static float deltaTime;
	
	private static Queue queue;
	
	private static int lastScene;
	
	private static float zOrder;
	private static float top;
	private static float popStart;
	private static float popEnd;
	
	private static GameObject container;
	
	private static UILabel label;
	
	private static float factor = 0.0f;
	private static int mode = MODE_HIDDEN;
	
	private static bool loaded = false;
	
	private static GameObject icon;

	public void Start () {
		
		queue = new Queue();
		
		deltaTime = Time.deltaTime;
		
		label = GetComponentInChildren<UILabel>();
		label.text = string.Empty;
		
		icon = GameObject.Find("_Icon");
		
		// popStart is the screen's left edge converted into the HUD panel's local space, and
		// popEnd lies 360 units to its right.
		if(Application.loadedLevelName.Equals("ScenePlay")) {	// Réduire le conflit entre caméras
			Vector3 worldPosition = GameObject.Find("CameraUI").GetComponent<Camera>().ScreenToWorldPoint(Vector3.zero);
			Vector3 touchInHud = GameObject.Find("Panel_Hud").transform.worldToLocalMatrix.MultiplyPoint(worldPosition);
			popEnd = touchInHud.x + 360;
			popStart = touchInHud.x;
			
			top = 300;
			zOrder = -200;
		} else if(Application.loadedLevelName.Equals("SceneMenu")) {
			Vector3 worldPosition = Camera.main.ScreenToWorldPoint(Vector3.zero);
			Vector3 touchInHud = GameObject.Find("PanelHome").transform.worldToLocalMatrix.MultiplyPoint(worldPosition);
			popEnd = touchInHud.x + 360;
			popStart = touchInHud.x;
			
			top = 400;
			zOrder = 0;
		}
		
		Transform ctransform = transform;
		ctransform.localPosition = new Vector3(popStart, top, zOrder);
		ctransform.localScale = Vector3.one;
		
		mode = MODE_HIDDEN;
		loaded = true;
	}
	
	public static void Popup(string message) {
		Popup(message, SoundType.None, false);
	}
	
	public static void Popup(string message, SoundType sound, bool icon) {
		// Only messages still waiting are compared, so a message already taken off the queue for
		// display can be queued again.
		foreach(Message msg in queue.ToArray()) {
			if(msg.message.Equals(message)) {
				return;
			}
		}
		queue.Enqueue(new Message(message, sound, icon));
	}
	
	public void Update () {
		if(!loaded) {
			return;
		}
		
		switch(mode) {
		case MODE_HIDDEN:
			if(queue.Count > 0) {
				Message msg = (Message) queue.Dequeue();
				icon.SetActive(msg.icon);
				ManagerSounds.Instance.playSound(msg.sound);
				mode = MODE_POPIN;
				label.text = msg.message;
				factor = 0.0f;
			}
			else {
				break;
			}
			break;
		case MODE_POPIN:
			factor += dt;
			// With factor 2 the slide-in eases out as 1-(1-t)^4: at t = 0.5 it has covered 0.9375
			// of the distance.
			gameObject.transform.localPosition = new Vector3(Lerp(popStart, popEnd, getDecelerateInterpolation(factor, 2)), top, zOrder);
			
			if(factor >= 1) {
				mode = MODE_IDLE;
				factor = 0.0f;
			}
			break;
		case MODE_IDLE:
			factor += dt;
			if(factor >= 1) {
				mode = MODE_POPOUT;
				factor = 0.0f;
			}
			break;
		case MODE_POPOUT:
			factor += dt;
			// The slide-out eases in as t^4, covering only 0.0625 of the distance at t = 0.5.
			gameObject.transform.localPosition = new Vector3(Lerp(popEnd, popStart, getAccelerateInterpolation(factor, 2)), top, zOrder);
			if(factor >= 1) {
				mode = MODE_HIDDEN;
				factor = 0.0f;
			}
			break;
		}
	}
	
	private static float dt {
		get {
			// When Time.deltaTime is zero, as when timeScale is zero, the stored average is
			// returned so the popup keeps moving; otherwise the average is updated, e.g. 0.02 and
			// 0.04 give 0.03.
			float dt = Time.deltaTime;
			if(dt == 0.0f) {
				return deltaTime;
			} else {
				deltaTime = (deltaTime + dt) * 0.5f;
				return dt;
			}
		}
	}
	
	private class Message {
		public string message;
		public SoundType sound;
		public bool icon;
		
		public Message(string m, SoundType s, bool i) {
			message = m;
			sound = s;
			icon = i;
		}
	}
	
	private static float Lerp(float vFrom, float vTo, float vFactor) {
		return vFrom + (vTo - vFrom) * vFactor;
	}
	
	private static float getAccelerateInterpolation(float input, float factor) {
		if(factor == 1.0f) {
			return input * input;
		} else {
			return Mathf.Pow(input, (2.0f * factor));
		}
	}
	
	private static float getDecelerateInterpolation(float input, float factor) {
		if(factor == 1.0f) {
			return (1.0f - ((1.0f - input) * (1.0f - input)));
		} else {
			return (1.0f - Mathf.Pow((1.0f - input), 2 * factor));
		}
	}
	
}
