/*
 * Runs the upgrade shop screen. init copies the saved upgrade levels from ManagerVars into
 * ManagerShop's seven items and fills each panel. Each purchase handler checks the coin balance
 * against the price of the current level, deducts it, saves the new level, then rebuilds every
 * panel and the coin label. Indices 0–6 mean enlarge, fire, glue, life, multiball, saver and
 * shoot, in that order everywhere. show replays the entry tweens of the back button and the
 * panels.
 */
using UnityEngine;

public class Shop : MonoBehaviour {
	
	/// <summary>
	/// Panel objects; populate finds their children by name (SpriteIcon, LabelMax, Button,
	/// SpriteArrow, LabelCurrent, LabelNext, LabelItem, Cartouche).
	/// </summary>
	public GameObject cartoucheEnlarge, cartoucheFire, cartoucheGlue, cartoucheLife, cartoucheMultiball, cartoucheSaver, cartoucheShoot, btnBack, btnRemove;
	
	/// <summary>
	/// Assigned in Awake, so it is available before any Start runs.
	/// </summary>
	private static Shop instance;
	public static Shop Instance{
		get { return instance; }
	}
	
	public UILabel lblCoins;
	
	// Use this for initialization
	void Start () {
		btnRemove.SetActiveRecursively(false);
	}
	
	void Awake () {
		instance = this;
	}
	
	/// <summary>
	/// A level is maxed when step_current + 1 exceeds step_max. With step_max 3 and step_current 2,
	/// 3 &gt; 3 is false, so the panel shows step_desc[2], step_desc[3] and the price
	/// step_prices[2]. At step_current 3 it is maxed: the buy controls and level labels are hidden
	/// and LabelMax is shown.
	/// </summary>
	private void populate(GameObject item, int index){
		if(ManagerVars.Instance.isKillPub()){
			btnRemove.SetActiveRecursively(false);
		}
		
		item.transform.FindChild("SpriteIcon").GetComponent<UISprite>().spriteName = ManagerShop.Instance.items[index].spriteName;
		
		if(ManagerShop.Instance.items[index].step_current+1 > ManagerShop.Instance.items[index].step_max) {
			item.transform.FindChild("LabelMax").GetComponent<UILabel>().enabled = true;
			// Disabling the button's collider stops it from taking clicks; its sprite, label and
			// coin icon are hidden separately.
			item.transform.FindChild("Button").GetComponent<UIButton>().GetComponent<Collider>().enabled = false;
			item.transform.FindChild("Button").GetComponent<UIButton>().GetComponentInChildren<UISlicedSprite>().enabled = false;
			item.transform.FindChild("Button").GetComponent<UIButton>().GetComponentInChildren<UILabel>().enabled = false;
			item.transform.FindChild("Button").FindChild("Money").GetComponent<UISprite>().enabled = false;
			
			item.transform.FindChild("SpriteArrow").GetComponent<UISprite>().enabled = false;
			
			item.transform.FindChild("LabelCurrent").GetComponent<UILabel>().enabled = false;
			item.transform.FindChild("LabelNext").GetComponent<UILabel>().enabled = false;

			// In the maxed case the description goes through TextManager.GetText; the other branch
			// shows desc as it is.
			item.transform.FindChild("LabelItem").GetComponent<UILabel>().text= TextManager.GetText(ManagerShop.Instance.items[index].desc);
			
		}else{
			item.transform.FindChild("LabelItem").GetComponent<UILabel>().text= "" + ManagerShop.Instance.items[index].desc;
		
			item.transform.FindChild("LabelCurrent").GetComponent<UILabel>().text = "" + ManagerShop.Instance.items[index].step_desc[ManagerShop.Instance.items[index].step_current];
			item.transform.FindChild("LabelNext").GetComponent<UILabel>().text = "" + ManagerShop.Instance.items[index].step_desc[ManagerShop.Instance.items[index].step_current+1];
		
			item.transform.FindChild("Button").GetComponent<UIButton>().GetComponentInChildren<UILabel>().text = "" + ManagerShop.Instance.items[index].step_prices[ManagerShop.Instance.items[index].step_current];
		
			item.transform.FindChild("SpriteIcon").GetComponent<UISprite>().spriteName = ManagerShop.Instance.items[index].spriteName;
		}
		
		// Odd indices (fire, life and saver) get the yellow panel, arrow and button sprites.
		if(index%2 == 1){
			item.transform.FindChild("Cartouche").GetComponent<UISprite>().spriteName = "shop_cartouche_yellow";
			item.transform.FindChild("SpriteArrow").GetComponent<UISprite>().spriteName = "shop_arrow_yellow";
			item.transform.FindChild("Button").GetComponent<UIButton>().GetComponentInChildren<UISlicedSprite>().spriteName = "shop_button_yellow";
		}
	}
	
	/// <summary>
	/// Must run before the panels are shown, since populate reads the step_current values set here.
	/// Every successful purchase calls it again to refresh all seven panels.
	/// </summary>
	public void init(){
		//Creer le shop avec la sauvegarde des precedentes améliorations.
		
		ManagerShop.Instance.items[0].step_current = ManagerVars.Instance.shop_enlarge;
		ManagerShop.Instance.items[1].step_current = ManagerVars.Instance.shop_fire;
		ManagerShop.Instance.items[2].step_current = ManagerVars.Instance.shop_glue;
		ManagerShop.Instance.items[3].step_current = ManagerVars.Instance.shop_life;
		ManagerShop.Instance.items[4].step_current = ManagerVars.Instance.shop_multiball;
		ManagerShop.Instance.items[5].step_current = ManagerVars.Instance.shop_saver;
		ManagerShop.Instance.items[6].step_current = ManagerVars.Instance.shop_shoot;
		
		populate(cartoucheEnlarge, 0);
		populate(cartoucheFire, 1);
		populate(cartoucheGlue, 2);
		populate(cartoucheLife, 3);
		populate(cartoucheMultiball, 4);
		populate(cartoucheSaver, 5);
		populate(cartoucheShoot, 6);
		
		
		if(ManagerVars.Instance.isKillPub()){
			btnRemove.SetActiveRecursively(false);
		}
	}
	
	/// <summary>
	/// Checks coins against step_prices[step_current]. On success it subtracts the price (120 coins
	/// and price 100 leave 20), saves the level, advances step_current, rebuilds the panels and
	/// coin label, and plays the success sound. Otherwise it only plays the loss sound.
	/// </summary>
	private void onClickEnlarge(){
		//Acheter ou non.
		
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[0].step_prices[ManagerShop.Instance.items[0].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[0].step_prices[ManagerShop.Instance.items[0].step_current]);
			
			// step_current is advanced here, but init then overwrites it from
			// ManagerVars.shop_enlarge, so the saved level is what the panel finally shows.
			ManagerVars.Instance.shopEnlarge();
			ManagerShop.Instance.items[0].step_current++;
			init();
			updateCoins();
			
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);			
			
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Item 1 (fire), same flow as onClickEnlarge, saved through shopFire.
	/// </summary>
	private void onClickFire(){
		//Acheter ou non.
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[1].step_prices[ManagerShop.Instance.items[1].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[1].step_prices[ManagerShop.Instance.items[1].step_current]);
			
			ManagerVars.Instance.shopFire();
			ManagerShop.Instance.items[1].step_current++;
			init();
			updateCoins();
			
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Item 2 (glue), same flow, saved through shopGlue.
	/// </summary>
	private void onClickGlue(){
		//Acheter ou non.
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[2].step_prices[ManagerShop.Instance.items[2].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[2].step_prices[ManagerShop.Instance.items[2].step_current]);
			
			
			ManagerVars.Instance.shopGlue();
			ManagerShop.Instance.items[2].step_current++;
			init();
			updateCoins();
			
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Item 3 (life), same flow, saved through shopLife.
	/// </summary>
	private void onClickLife(){
		//Acheter ou non.
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[3].step_prices[ManagerShop.Instance.items[3].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[3].step_prices[ManagerShop.Instance.items[3].step_current]);
			
			
			ManagerVars.Instance.shopLife();
			ManagerShop.Instance.items[3].step_current++;
			init();
			updateCoins();
			
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Item 4 (multiball), same flow, saved through shopMultiball.
	/// </summary>
	private void onClickMultiball(){
		//Acheter ou non.
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[4].step_prices[ManagerShop.Instance.items[4].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[4].step_prices[ManagerShop.Instance.items[4].step_current]);
			
			ManagerVars.Instance.shopMultiball();
			ManagerShop.Instance.items[4].step_current++;
			init();
			updateCoins();
			
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Item 5 (saver); the level saved through shopSaver also sets a new saver's starting life,
	/// which is that level plus one.
	/// </summary>
	private void onClickSaver(){
		//Acheter ou non.
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[5].step_prices[ManagerShop.Instance.items[5].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[5].step_prices[ManagerShop.Instance.items[5].step_current]);
			
			ManagerVars.Instance.shopSaver();
			ManagerShop.Instance.items[5].step_current++;
			init();
			updateCoins();
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Item 6 (shoot), same flow, saved through shopShoot.
	/// </summary>
	private void onClickShoot(){
		//Acheter ou non.
		if(ManagerVars.Instance.getCoins() >= ManagerShop.Instance.items[6].step_prices[ManagerShop.Instance.items[6].step_current]){
			//On peut acheter :)
			
			//On enleve les pieces acquises au joueurs
			ManagerVars.Instance.setCoins(ManagerVars.Instance.getCoins() - ManagerShop.Instance.items[6].step_prices[ManagerShop.Instance.items[6].step_current]);
			
			ManagerVars.Instance.shopShoot();
			ManagerShop.Instance.items[6].step_current++;
			init();
			updateCoins();
			
			ManagerSounds.Instance.playSound(SoundType.SoundShopTrue);
		}else{
			//Nan :(
			ManagerSounds.Instance.playSound(SoundType.SoundLoss);
		}
	}
	
	/// <summary>
	/// Each tween is reset to its start and then enabled, so every call replays the entry
	/// animation; the back button gets rotation and position tweens, and the panels get position
	/// tweens only.
	/// </summary>
	public void show(){
		btnBack.GetComponent<TweenRotation>().Reset();
		btnBack.GetComponent<TweenPosition>().Reset();
		btnBack.GetComponent<TweenRotation>().enabled = true;
		btnBack.GetComponent<TweenPosition>().enabled = true;
		
		cartoucheEnlarge.GetComponent<TweenPosition>().Reset();
		cartoucheEnlarge.GetComponent<TweenPosition>().enabled = true;
		
		cartoucheFire.GetComponent<TweenPosition>().Reset();
		cartoucheFire.GetComponent<TweenPosition>().enabled = true;
		
		cartoucheGlue.GetComponent<TweenPosition>().Reset();
		cartoucheGlue.GetComponent<TweenPosition>().enabled = true;
		
		cartoucheLife.GetComponent<TweenPosition>().Reset();
		cartoucheLife.GetComponent<TweenPosition>().enabled = true;
		
		
		cartoucheMultiball.GetComponent<TweenPosition>().Reset();
		cartoucheMultiball.GetComponent<TweenPosition>().enabled = true;
		
		
		cartoucheSaver.GetComponent<TweenPosition>().Reset();
		cartoucheSaver.GetComponent<TweenPosition>().enabled = true;
		
		cartoucheShoot.GetComponent<TweenPosition>().Reset();
		cartoucheShoot.GetComponent<TweenPosition>().enabled = true;
	}
	
	/// <summary>
	/// Reads the balance again from ManagerVars, so it must be called after setCoins to show the
	/// new value.
	/// </summary>
	private void updateCoins(){
		lblCoins.text = "" + ManagerVars.Instance.getCoins();
	}
}
