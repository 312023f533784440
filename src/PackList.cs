/*
 * Builds the pack-selection grid. Start clones one button per pack and styles it by comparing its
 * index with the highest unlocked pack. It then labels the button and routes its click to the
 * targetName function on managerMenu, with ItemPack.index holding the 0-based index. show lays the
 * grid out and slides each item in from y 500.
 */
using UnityEngine;

public class PackList : MonoBehaviour {

	public UIButton itemPack;
	public UIGrid grid;
	public GameObject managerMenu;
	public string targetName;
	// Use this for initialization
	void Start () 
	{

		for (int i = 0;i<ManagerVars.Instance.PACKS_COUNT;i++){
			UIButton item = (UIButton)GameObject.Instantiate(itemPack);

			((UISlicedSprite)item.GetComponentInChildren(typeof(UISlicedSprite))).spriteName = "pack_clear";

			// With getMaxPack 2 and five packs, indices 0 and 1 are cleared, 2 is current, and 3
			// and 4 are locked with the Lock sprite shown and the button disabled.
			if (i < ManagerVars.Instance.getMaxPack()){
				((UISlicedSprite)item.GetComponentInChildren(typeof(UISlicedSprite))).spriteName = "pack_clear";
			}else if (i == ManagerVars.Instance.getMaxPack()){
				((UISlicedSprite)item.GetComponentInChildren(typeof(UISlicedSprite))).spriteName = "pack_current";
			}else{
				((UISlicedSprite)item.GetComponentInChildren(typeof(UISlicedSprite))).spriteName = "pack_locked";
				((UISlicedSprite)item.transform.FindChild("Lock").GetComponent(typeof(UISlicedSprite))).enabled = true; 
				item.enabled = false;
			}


			item.transform.parent = transform;
			grid.repositionNow = true;
			item.transform.localScale = new Vector3(1,1,1);
			GameObject.Destroy(item.transform.GetComponent(typeof(UIPanel)));

			UILabel lblItem = (UILabel)item.GetComponentInChildren(typeof(UILabel));
			int packNumber = i+1;
			// Pack numbers shown are 1-based and replace %1s in the localized text.
			lblItem.text = TextManager.GetText("prefix_pack").Replace("%1s",""+packNumber);

			UIButtonMessage msg = (UIButtonMessage)item.GetComponent(typeof(UIButtonMessage));
			msg.target = managerMenu;
			msg.functionName = targetName;

			((ItemPack)item.GetComponent(typeof(ItemPack))).index = i;

		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void show()
	{

		grid.repositionNow = true;
		grid.Reposition();
		
		// Each target y is read after Reposition has placed the item, so the tween runs from y 500
		// to the item's grid slot.
		for (int i =0; i<grid.transform.childCount;i++){
			((TweenPosition)(grid.transform.GetChild(i).GetComponent(typeof(TweenPosition)))).to.y = grid.transform.GetChild(i).transform.localPosition.y;
			((TweenPosition)(grid.transform.GetChild(i).GetComponent(typeof(TweenPosition)))).Reset();
			((TweenPosition)(grid.transform.GetChild(i).GetComponent(typeof(TweenPosition)))).from.y = 500;

			((TweenPosition)(grid.transform.GetChild(i).GetComponent(typeof(TweenPosition)))).enabled = true;

		}
	}
}
