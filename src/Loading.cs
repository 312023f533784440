/*
 * Runs on the loading screen: hides the ad, shows a random localized tip with a matching bonus
 * icon where one exists, and starts loading the next scene asynchronously.
 */
using UnityEngine;

public class Loading : MonoBehaviour {
	public GameObject loading1;
	public GameObject loading2;
	public GameObject loading3;
	
	public int timer;
	
	public UILabel labelTip;
	public UILabel labelLoading;
	public UISprite spriteTips;
	
	public string[] tipsIds;
	
	void Start () {
		PluginScript.Instance.hidePub();
		PluginScript.Instance.changeDefaultPub(0);
		
		timer = 0;
		
		// The integer Range excludes tipsIds.Length, so any entry can be picked.
		int id = Random.Range(0,tipsIds.Length);
		// In arcade mode tip 9 is swapped for tip 8.
		if(id==9 && ManagerVars.Instance.isArcade){
			id = 8;
		}
		labelTip.text =  TextManager.GetText(tipsIds[id]);
		
		switch(id){
			case 2:spriteTips.spriteName = "blank_enlarge";break;
			case 3:spriteTips.spriteName = "blank_fire";break;
			case 4:spriteTips.spriteName = "blank_glue";break;
			case 6:spriteTips.spriteName = "blank_multiball";break;
			case 7:spriteTips.spriteName = "blank_filet";break;
			case 8:spriteTips.spriteName = "blank_shoot";break;
			default:spriteTips.enabled = false;break;
		}
		
		// Both the shop and home flags lead to SceneMenu; otherwise ScenePlay is loaded.
		if(ManagerVars.Instance.goShop){
			Application.LoadLevelAsync("SceneMenu");
		}else if (ManagerVars.Instance.goHome){
			Application.LoadLevelAsync("SceneMenu");
		}else{
			Application.LoadLevelAsync("ScenePlay");
		}
		
		labelLoading.text = TextManager.GetText("Loading");
	}
}
