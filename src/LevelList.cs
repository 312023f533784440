/*
 * Builds and refreshes the grid of level buttons for the current pack. init instantiates one
 * button per level, styles it as cleared, current or locked from progress data, shows its stars,
 * labels it and points its click message at managerMenu with the level index kept in ItemPack.
 * update later restyles the same buttons and replays their drop-in tweens.
 */
using UnityEngine;

public class LevelList : MonoBehaviour {
	public UIButton btnLevel;
	
	public UIGrid grid;
	
	public GameObject managerMenu;
	
	public string targetName;
	
	void Start () {
		init();
	}
	

	public void init(){
		
		// Populate
		for(int i = 0; i < ManagerVars.Instance.LEVEL_PER_PACK; i++) {
			UIButton newBtn = (UIButton) Instantiate(btnLevel);
			newBtn.transform.parent = grid.transform;
			
			// A level counts as cleared when a later pack has been reached or its index is below
			// the highest reached level; the level at exactly that index is the current one and
			// all after it are locked.
			if(ManagerVars.Instance.getMaxPack() > ManagerVars.Instance.getCurrentPack() || i<ManagerVars.Instance.getMaxLevel()){
				newBtn.GetComponentInChildren<UISlicedSprite>().spriteName = "level_clear";
				
				int stars = ManagerVars.Instance.getStars(ManagerVars.Instance.getCurrentPack(),i);
				// Stars are enabled cumulatively, so a count of 2 lights Star1 and Star2.
				if(stars >= 3){
					newBtn.transform.FindChild("Star3").GetComponent<UISprite>().enabled = true;
				}
				if(stars >= 2){
					newBtn.transform.FindChild("Star2").GetComponent<UISprite>().enabled = true;
				}
				if(stars >= 1){
					newBtn.transform.FindChild("Star1").GetComponent<UISprite>().enabled = true;
				}
			}else if(i == ManagerVars.Instance.getMaxLevel()){
				newBtn.GetComponentInChildren<UISlicedSprite>().spriteName = "level_current";
			}else{
				newBtn.GetComponentInChildren<UISlicedSprite>().spriteName = "level_locked";
			}
			
			newBtn.transform.localScale = new Vector3(1,1,1);
			
			UILabel label = newBtn.GetComponentInChildren<UILabel>();
			
			int levelNumber  = i+1;
			
			// Pads to two digits, e.g. index 6 gives "07".
			label.text = (levelNumber<10?"0":string.Empty) + levelNumber;
			
			UIButtonMessage msg = newBtn.GetComponent<UIButtonMessage>();
			msg.target = managerMenu;
			msg.functionName = targetName;
			
			newBtn.GetComponent<ItemPack>().index = i;
		}
	}
	
	public void update(){
		for(int i = 0; i < ManagerVars.Instance.LEVEL_PER_PACK; i++) {
			// Its own children and the grid's children are indexed with the same i, so both must
			// list the buttons in the same order.
			GameObject btn = transform.GetChild(i).gameObject;
			
			// Stars are cleared first because the buttons are reused and may still show a higher
			// star count.
			btn.transform.FindChild("Star1").GetComponent<UISprite>().enabled = false;
			btn.transform.FindChild("Star2").GetComponent<UISprite>().enabled = false;
			btn.transform.FindChild("Star3").GetComponent<UISprite>().enabled = false;
			
			
			if(ManagerVars.Instance.getMaxPack() > ManagerVars.Instance.getCurrentPack() || i<ManagerVars.Instance.getMaxLevel()){
				
				btn.GetComponentInChildren<UISlicedSprite>().spriteName = "level_clear";
				
				int stars = ManagerVars.Instance.getStars(ManagerVars.Instance.getCurrentPack(),i);
				if(stars >= 3){
					btn.transform.FindChild("Star3").GetComponent<UISprite>().enabled = true;
				}
				if(stars >= 2){
					btn.transform.FindChild("Star2").GetComponent<UISprite>().enabled = true;
				}
				if(stars >= 1){
					btn.transform.FindChild("Star1").GetComponent<UISprite>().enabled = true;
				}
				
			}else if(i == ManagerVars.Instance.getMaxLevel()){
				btn.GetComponentInChildren<UISlicedSprite>().spriteName = "level_current";
			}else{
				btn.GetComponentInChildren<UISlicedSprite>().spriteName = "level_locked";
			}
			
			transform.GetChild(i).GetComponent<TweenPosition>().to.y = grid.transform.GetChild(i).transform.localPosition.y;
			transform.GetChild(i).GetComponent<TweenPosition>().from.y = 500;
			
			
			transform.GetChild(i).GetComponent<TweenPosition>().to.x = grid.transform.GetChild(i).transform.localPosition.x;
			transform.GetChild(i).GetComponent<TweenPosition>().from.x = grid.transform.GetChild(i).transform.localPosition.x;
			
			transform.GetChild(i).GetComponent<TweenPosition>().Reset();
			// Earlier buttons wait longer: with 20 levels per pack, button 0 waits 1.0 s and the
			// last waits 0.05 s.
			transform.GetChild(i).GetComponent<TweenPosition>().delay =  (ManagerVars.Instance.LEVEL_PER_PACK-i)*0.05f;
			
			transform.GetChild(i).localPosition = new Vector3(-500,500,0);
			transform.GetChild(i).GetComponent<TweenPosition>().enabled  = true;
		}
	}
}
