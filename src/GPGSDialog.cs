/*
 * Shows and hides a pop-up panel with a scale tween and switches ads by scene; the visible flag
 * makes repeated open or close calls do nothing. Opening activates the panel before the grow
 * tween, while closing leaves it active until endTween runs after the shrink.
 */
using UnityEngine;

public class GPGSDialog : MonoBehaviour
{
	public bool visible;
	private TweenScale tween;
	
	private void Start()
	{
		visible = false;
		// Takes the first TweenScale among the children and reuses it for both directions.
		tween = GetComponentInChildren(typeof(TweenScale)) as TweenScale;
	}
	
	public void showDialog()
	{
		if (visible) return;
		visible = true;
		
		gameObject.SetActiveRecursively(true);
		
		tween.Reset();
		tween.from.x = .0001f; tween.from.y = .0001f;
		tween.to.x = 1; tween.to.y = 1;
		tween.enabled = true;
		
		// In play, ads hide while the dialog is open and slot 1 returns on close; in the menu,
		// slot 0 shows only while the dialog is open.
		if (Application.loadedLevelName.Equals("ScenePlay"))
		{
			PluginScript.Instance.hidePub();
		}
		else if (Application.loadedLevelName.Equals("SceneMenu"))
		{
			PluginScript.Instance.showPub(0);
		}
	}
	
	public void closeDialog()
	{
		if (!visible) return;
		visible = false;
		
		tween.Reset();
		tween.to.x = .0001f; tween.to.y = .0001f;
		tween.from.x = 1; tween.from.y = 1;
		tween.enabled = true;
		
		if (Application.loadedLevelName.Equals("ScenePlay"))
		{
			PluginScript.Instance.showPub(1);
		}
		else if (Application.loadedLevelName.Equals("SceneMenu"))
		{
			PluginScript.Instance.hidePub();
		}
	}
	
	public void endTween()
	{
		// Only a closed dialog is deactivated, so a tween that ends after the dialog was reopened
		// leaves it shown.
		if (!visible)
			gameObject.SetActiveRecursively(false);
	}
	
	
	private void authenticationFailedEvent(string param)
	{
		// Hides at once without a tween.
		visible = false;
		gameObject.SetActiveRecursively(false);
	}
}
