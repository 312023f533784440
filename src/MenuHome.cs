/*
 * Drives the home menu: a static quest is turned each frame into a label showing a new-quest
 * notice or a countdown to its end, and the menu buttons are moved and scaled in or out through
 * their tween components. Start stores the running instance and fetches the label, so no quest
 * text appears before it runs. Because the quest and label are static, the CurrentQuest setter can
 * refresh the label from anywhere through the stored instance. hide stops the tweens and collapses
 * the buttons; show rewinds and restarts them.
 */
using UnityEngine;
using Quest = AndroidPlugin.GameServices.Quests.Quest;

public class MenuHome : MonoBehaviour {

	public GameObject btnPlay;
	public GameObject btnShop;
	public GameObject btnMoreGames;
	public GameObject btnFacebook;
	public GameObject btnShare;
	public GameObject btnSettings;
	public GameObject btnGameCenter;
	public GameObject btnAppOfDayIOS;
	public GameObject currentQuestLabel;
	private static MenuHome instance;

	public UILabel lblAvailableShop;
	public UISprite spriteAvailableShop;

	public Texture textureGameCenterIOS;
	/// <summary>
	/// Static, so it outlives any one MenuHome; it stays null until InitializeCurrentQuest finds a
	/// UILabel, and while it is null UpdateCurrentQuest does nothing.
	/// </summary>
	private static UILabel questLabel;
	private static Quest currentQuest;

	public static MenuHome Instance
	{
		get { return instance; }
	}

	// Use this for initialization
	public void Start () 
	{
		instance = this;
		InitializeCurrentQuest();
	}
	
	// Update is called once per frame
	public void Update ()
	{
		UpdateCurrentQuest();
	}

	public static Quest CurrentQuest
	{
		get {return currentQuest;}
		// Only a different value triggers a refresh, and only once a MenuHome has run Start;
		// otherwise the first Update after Start shows it.
		set {
			if (value != currentQuest)
			{
				currentQuest = value;
				if (instance != null)
				{
					instance.UpdateCurrentQuest();
				}
			}
		}
	}

	public void UpdateCurrentQuest()
	{
		if (questLabel == null)
		{
			return;
		}
		// Completed and expired quests are cleared below, which sets currentQuest to null, so
		// every later frame takes this branch until a new quest is set.
		if (currentQuest == null)
		{
			ClearCurrentQuest();
			return;
		}

		if (currentQuest.state == Quest.State.STATE_COMPLETED)
		{
			ClearCurrentQuest();
			return;
		}

		if (currentQuest.state == Quest.State.STATE_OPEN)
		{
			questLabel.text = "New quest available :\n'"+currentQuest.name + "'";
			questLabel.gameObject.SetActiveRecursively(true);
			return;
		}

		// The stamp is compared with the current UTC time, so the countdown is right only when
		// endTimeStamp counts in UTC from the same origin StampToDate uses.
		System.DateTime endDate = StampToDate(currentQuest.endTimeStamp);
		System.DateTime now = System.DateTime.Now.ToUniversalTime();
		System.TimeSpan diff = endDate - now;

		if (diff.TotalSeconds > 0)
		{
			string labelTimeEnd; 
			// Only the largest whole unit is shown: 1 day 3 hours (TotalDays 1.125) gives "1 day",
			// 5.5 hours gives "5 hours", 40 seconds gives "40 seconds".
			if (((int)diff.TotalDays)>0)
			{
				labelTimeEnd = AddAndS(diff.TotalDays," day");
			} else if (((int)diff.TotalHours)>0)
			{
				labelTimeEnd = AddAndS(diff.TotalHours," hour");
			} else if (((int)diff.TotalMinutes)>0)
			{
				labelTimeEnd = AddAndS(diff.TotalMinutes," minute");
			} else {
				labelTimeEnd = AddAndS(diff.TotalSeconds," second");
			}
			questLabel.text = labelTimeEnd +" before end of quest\n'"+currentQuest.name+"'";
			questLabel.gameObject.SetActiveRecursively(true);
		} else 
		{
			ClearCurrentQuest();
		}
	}

	public void ClearCurrentQuest()
	{
		currentQuest = null;
		if (questLabel != null)
		{
			questLabel.text = string.Empty;
			questLabel.gameObject.SetActiveRecursively(false);
		}
	}

	public void InitializeCurrentQuest()
	{
		if (currentQuestLabel == null)
		{
			return;
		}
		
		questLabel = (UILabel) currentQuestLabel.GetComponent(typeof(UILabel));		
	}


	public static string AddAndS(double value, string label)
	{
		// Truncates rather than rounds and adds the s only above 1: with " day", 2.9 gives "2
		// days", 1.5 gives "1 day" and 0.4 gives "0 day".
		int intValue = (int) value;
		if (intValue > 1)
		{
			return intValue+label+"s";
		}
		return intValue+label;
	}

	public static long DateTimeToUnixTimestamp(System.DateTime value)
	{
		// A tick is 100 nanoseconds, so dividing the shifted tick count by 10000 gives
		// milliseconds; StampToDate reverses it, less any sub-millisecond part dropped by integer
		// division.
		return (value.Ticks - 621355968000000000L) / 10000L;
	}

	public static System.DateTime StampToDate(long value)
	{
		return new System.DateTime(value*10000L+621355968000000000L);
	}


	public void hide()
	{
		((TweenPosition)btnPlay.GetComponent(typeof(TweenPosition))).enabled = false;
		((TweenPosition)btnShop.GetComponent(typeof(TweenPosition))).enabled = false;
		((TweenPosition)btnMoreGames.GetComponent(typeof(TweenPosition))).enabled = false;
		((TweenScale)btnFacebook.GetComponent(typeof(TweenScale))).enabled = false;
		((TweenScale)btnShare.GetComponent(typeof(TweenScale))).enabled = false;
		((TweenScale)btnSettings.GetComponent(typeof(TweenScale))).enabled = false;
		((TweenScale)btnGameCenter.GetComponent(typeof(TweenScale))).enabled = false;
		((TweenScale)btnAppOfDayIOS.GetComponent(typeof(TweenScale))).enabled = false;

		// Play and shop shift 600 units left and the small buttons shrink to zero, so show's
		// tweens start from a hidden pose; more games is translated by zero and stays put.
		btnPlay.transform.Translate(new Vector3(-600,0));
		btnShop.transform.Translate(new Vector3(-600,0));
		btnMoreGames.transform.Translate(new Vector3(0,0));
		btnFacebook.transform.localScale = new Vector3(0, 0, 0);
		btnShare.transform.localScale = new Vector3(0, 0, 0);
		btnSettings.transform.localScale = new Vector3(0, 0, 0);
		btnGameCenter.transform.localScale = new Vector3(0, 0, 0);
		btnAppOfDayIOS.transform.localScale = new Vector3(0, 0, 0);

	}

public void show()
	{
		if (ManagerShop.Instance.getAvailableItems() > 0){
			lblAvailableShop.enabled = true;
			lblAvailableShop.text = ""+ManagerShop.Instance.getAvailableItems();
			spriteAvailableShop.enabled = true;
		}else{
			lblAvailableShop.enabled = false;
			spriteAvailableShop.enabled = false;
		}
		// Each tween is rewound before it is enabled, so the entrance animation replays from its
		// start every time the menu is shown.
		btnPlay.GetComponent<TweenPosition>().Reset();
		btnShop.GetComponent<TweenPosition>().Reset();
		btnMoreGames.GetComponent<TweenPosition>().Reset();
		btnFacebook.GetComponent<TweenScale>().Reset();
		btnShare.GetComponent<TweenScale>().Reset();
		btnSettings.GetComponent<TweenScale>().Reset();
		// On Amazon the Game Center tween is not rewound, though it is still enabled and the
		// button activated below.
		if (!AndroidPlugin.Core.IsAmazon()) btnGameCenter.GetComponent<TweenScale>().Reset();
		btnAppOfDayIOS.GetComponent<TweenScale>().Reset();

		((TweenPosition)btnPlay.GetComponent(typeof(TweenPosition))).enabled = true;
		((TweenPosition)btnShop.GetComponent(typeof(TweenPosition))).enabled = true;
		((TweenPosition)btnMoreGames.GetComponent(typeof(TweenPosition))).enabled = true;
		((TweenScale)btnFacebook.GetComponent(typeof(TweenScale))).enabled = true;
		((TweenScale)btnShare.GetComponent(typeof(TweenScale))).enabled = true;
		((TweenScale)btnSettings.GetComponent(typeof(TweenScale))).enabled = true;
		((TweenScale)btnGameCenter.GetComponent(typeof(TweenScale))).enabled = true;
		((TweenScale)btnAppOfDayIOS.GetComponent(typeof(TweenScale))).enabled = true;

        btnGameCenter.SetActiveRecursively(true);

        // The five small buttons sit in one row at y -370, 110 units apart from x -220 to 220; a
        // scale tween does not move them, so these positions hold while it runs.
        btnGameCenter.transform.localPosition = new Vector3(-220, -370, 0);
        btnAppOfDayIOS.transform.localPosition = new Vector3(-110, -370, 0);
        btnShare.transform.localPosition = new Vector3(0, -370, 0);
        btnFacebook.transform.localPosition = new Vector3(110, -370, 0);
        btnSettings.transform.localPosition = new Vector3(220, -370, 0);
	}
}
