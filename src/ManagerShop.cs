/*
 * Builds a fixed catalogue of upgrade items when the component wakes, and counts how many of them
 * the player can afford to upgrade right now. Awake publishes the instance through Instance and
 * fills slots 0 to 6 of items with a level cap, level labels, prices, a localized description and
 * a sprite name. getAvailableItems pairs each slot with one upgrade level stored in ManagerVars
 * and compares its next price with the coin count. So Awake must have run, and
 * ManagerVars.Instance must exist, before it is called.
 */
using UnityEngine;

public class ManagerShop : MonoBehaviour {
	private static ManagerShop instance;
	public ShopItem[] items;
	
	public ManagerShop() {
	}
	
	/// <summary>
	/// One upgrade track. step_prices[n] is the cost of going from level n to level n+1, and
	/// step_desc has one more entry than step_prices, labelling levels 0 through step_max; for
	/// example, the life item has 3 prices and 4 labels.
	/// </summary>
	public class ShopItem {
		public int step_current;
		public string[] step_desc;
		public int[] step_prices;
		public int step_max;
		public string desc;
		public string spriteName;
	}
	
	public static ManagerShop Instance {
		get {
			return instance;
		}
	}

    private void Awake() 
	{
		// Instance returns whichever ManagerShop woke last, and it stays null until some
		// instance's Awake has run.
		instance = this;
		
		items = new ShopItem[10];
        ShopItem item1 = new ShopItem();
        item1.step_max = 5;
        item1.step_desc = new string[] {"5s", "6s", "7s", "8s", "9s", "10s"};
        item1.step_prices = new int[] {10, 20, 30, 40, 50};
        item1.desc = TextManager.GetText("enlarge");
        item1.spriteName = "blank_enlarge";
        items[0] = item1;
		
        ShopItem item2 = new ShopItem();
        item2.step_max = 5;
        item2.step_desc = new string[] {"5s", "6s", "7s", "8s", "9s", "10s"};
        item2.step_prices = new int[] {10, 20, 30, 40, 50};
        item2.desc = TextManager.GetText("fire");
        item2.spriteName = "blank_fire";
        items[1] = item2;
		
        ShopItem item4 = new ShopItem();
        item4.step_max = 5;
        item4.step_desc = new string[] {"5s", "6s", "7s", "8s", "9s", "10s"};
        item4.step_prices = new int[] {10, 20, 30, 40, 50};
        item4.desc = TextManager.GetText("glue");
        item4.spriteName = "blank_glue";
        items[2] = item4;

        // The life track tops out after three purchases, going from a label of "3" up to "6".
        ShopItem item5 = new ShopItem();
        item5.step_max = 3;
        item5.step_desc = new string[] { "3", "4", "5", "6"};
        item5.step_prices = new int[] {10, 20, 30};
        item5.desc = TextManager.GetText("life");
        item5.spriteName = "blank_vie";
        items[3] = item5;

        // The multiball and saver tracks have only two purchases, priced 20 and then 50.
        ShopItem item6 = new ShopItem();
        item6.step_max = 2;
        item6.step_desc = new string[] { "1X", "2X", "3X" };
        item6.step_prices = new int[] { 20, 50 };
        item6.desc = TextManager.GetText("multiball");
        item6.spriteName = "blank_multiball";
        items[4] = item6;

        ShopItem item7 = new ShopItem();
        item7.step_max = 2;
        item7.step_desc = new string[] { "1X", "2X", "3X" };
        item7.step_prices = new int[] { 20, 50 };
        item7.desc = TextManager.GetText("saver");
        item7.spriteName = "blank_filet";
        items[5] = item7;
		
        ShopItem item8 = new ShopItem();
        item8.step_max = 5;
        item8.step_desc = new string[] {"5s", "6s", "7s", "8s", "9s", "10s"};
        item8.step_prices = new int[] {10, 20, 30, 40, 50};
        item8.desc = TextManager.GetText("shoot");
        item8.spriteName = "blank_shoot";
        items[6] = item8;
    }

    /// <summary>
    /// Returns the number of the seven items whose next level is below its cap and costs no more
    /// than the current coins. For example, with shop_life at 2 and 25 coins, 2 &lt; 3 holds but
    /// step_prices[2] is 30, so life is not counted; with 30 coins it is.
    /// </summary>
    public int getAvailableItems()
    {
	    int ret = 0;
	    int coins = ManagerVars.Instance.getCoins();
	    // The cap test comes first so that && short-circuits for a maxed item; with shop_enlarge
	    // at 5, indexing step_prices[5] in a five-entry array would throw.
	    if ( ManagerVars.Instance.shop_enlarge < items[0].step_max 
		    && items[0].step_prices[ManagerVars.Instance.shop_enlarge] <= coins)
	    {
		    ret ++;
	    }
	    if ( ManagerVars.Instance.shop_fire < items[1].step_max 
		    && items[1].step_prices[ManagerVars.Instance.shop_fire] <= coins)
	    {
		    ret ++;
	    }
	    if ( ManagerVars.Instance.shop_glue < items[2].step_max 
		    && items[2].step_prices[ManagerVars.Instance.shop_glue] <= coins)
	    {
		    ret ++;
	    }
	    if ( ManagerVars.Instance.shop_life < items[3].step_max 
		    && items[3].step_prices[ManagerVars.Instance.shop_life] <= coins)
	    {
		    ret ++;
	    }
	    if ( ManagerVars.Instance.shop_multiball < items[4].step_max 
		    && items[4].step_prices[ManagerVars.Instance.shop_multiball] <= coins)
	    {
		    ret ++;
	    }
	    if ( ManagerVars.Instance.shop_saver < items[5].step_max 
		    && items[5].step_prices[ManagerVars.Instance.shop_saver] <= coins)
	    {
		    ret ++;
	    }
	    if ( ManagerVars.Instance.shop_shoot < items[6].step_max 
		    && items[6].step_prices[ManagerVars.Instance.shop_shoot] <= coins)
	    {
		    ret ++;
	    }
	    return ret;
    }
}
