/*
 * Keeps one persistent PluginScript that routes game calls for ads, analytics, Google Play Games,
 * purchases, sharing and cloud data to the AndroidPlugin wrappers, with each area gated by its
 * public bool switch. Awake runs the singleton check and, for the first instance, starts the
 * enabled services and registers every PubAndroid entry that applies to the current device. Other
 * scripts reach it through Instance and listen on the InAppTransaction, InAppPrice, CloudChange
 * and CloudFinish events, which the handler methods raise from slash-separated strings. Small
 * Serializable classes hold the ids configured in the inspector.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


#pragma warning disable 0618


#region List Object

/// <summary>
/// Inspector entry for an ad slot with separate horizontal and vertical positions.
/// </summary>
[System.Serializable]
public class Pub
{
	public string identifier;
	public bool isiPad;
	public AdType type;
	public AdPos posX;
	public AdPos posY;
}

/// <summary>
/// Ad slot registered in Awake; device picks which device type receives it, except SQUARE ads,
/// which are added on any device.
/// </summary>
[System.Serializable]
public	class PubAndroid
{
	public string friendlyName;
	public PubChooser.DeviceType device;
	public string identifier;
	public AdProvider provider;
	public AdType type;
	public AdPos posX;
	public AdPos posY;
}

/// <summary>
/// Purchasable item; retrievePrice overwrites price when a matching identifier arrives.
/// </summary>
[System.Serializable]
public class InApp
{
	public string identifier;
	public string price;
}

/// <summary>
/// Per-platform ids; the shown calls use only idAndroid, looked up by list index.
/// </summary>
[System.Serializable]
public class Achievement
{
	public string idIOS;
	public string idAndroid;
}

[System.Serializable]
public class Leaderboard
{
	public string idIOS;
	public string idAndroid;
}

#endregion





public class PluginScript : MonoBehaviour
{
	#region Delegate
	/// <summary>
	/// Raised by transactionOk and transactionNok with buy true or false and the parsed type and
	/// identifier.
	/// </summary>
	public delegate void PluginInAppDelegate(bool buy, InAppType type, string idInApp);
	public event PluginInAppDelegate InAppTransaction;

	
	/// <summary>
	/// Raised by retrievePrice after a listed item's price is stored.
	/// </summary>
	public delegate void PluginInAppPriceDelegate(string idInApp, string price);
	public event PluginInAppPriceDelegate InAppPrice;
	
	
	/// <summary>
	/// CloudChange forwards the raw string given to changeCloudValue; CloudFinish is raised by
	/// finishChangeCloud with no arguments.
	/// </summary>
	public delegate void PluginCloudDelegate(string keyvalue);
	public event PluginCloudDelegate CloudChange;
	public delegate void PluginFinishCloudDelegate();
	public event PluginFinishCloudDelegate CloudFinish;
	#endregion
	
	
	
	#region Public variable
	//------------------------------
	// Plugin
	//------------------------------
	public bool mmusia;
	/// <summary>
	/// Feature switches: each gated method returns at once when its switch is false, so calls for a
	/// disabled feature do nothing.
	/// </summary>
	public bool inApp;
	public bool tracker;
	public bool gameCenter;
	public bool pub;
	public bool cloud;
	
	
	//------------------------------
	// Id
	//------------------------------
	public string idenTrackerIOS;
	public string idenTrackerAndroid;
	public string idApp;
	public string InMobiAppId;
	
	
	//------------------------------
	// List
	//------------------------------
	public List<InApp> listInApp = new List<InApp>();
	public List<Pub> listPub = new List<Pub>();
	public List<PubAndroid> listPubAndroid = new List<PubAndroid>();
	public List<Achievement> listAchievements = new List<Achievement>();
	public List<Leaderboard> listLeaderboards = new List<Leaderboard>();
	#endregion
	#region Private variable
	/// <summary>
	/// Pending save-image request, stored by saveImageInAlbum and used by OnFinishSaveImageInAlbum.
	/// </summary>
	private GameObject targetSIA;
	private string callbackSIA;
	private string pathSIA;
	#endregion
	/// <summary>
	/// Set by the first Awake, so code that reads Instance before then gets null.
	/// </summary>
	private static PluginScript instance = null;
	public static PluginScript Instance {get {return instance;}}
	
	private void Awake()
	{
		// Runs for every instance, including a duplicate about to be destroyed, because it comes
		// before the singleton check.
		AndroidPlugin.Core.Initialize(new MyEventHandler());
		
		
		// A second PluginScript, for example from a reloaded scene, destroys itself and its
		// GameObject so the first instance keeps serving Instance.
		if (instance != null && instance != this)
		{
			Destroy(this);
			Destroy(gameObject);
			return;
		}
		else
		{
			instance = this;
			DontDestroyOnLoad(this);
			setDebug(false);
			
			if (this.mmusia) initMMusia();
			if (this.tracker) initTracker(this.idenTrackerAndroid);
			if (this.gameCenter) initGameCenter();
			if (this.pub)
			{
				AndroidPlugin.Adskit.UseHeader = true;
				// posX | posY merges the two positions into one AdPos; initPub skips entries meant
				// for another device type unless they are SQUARE.
				foreach (PubAndroid p in listPubAndroid) initPub(p.identifier, p.provider, p.type, p.posX | p.posY, p.device);
			}
			// Only warns; startup goes on with an empty idApp.
			if (string.IsNullOrEmpty(idApp)) Debug.LogWarning("idApp vide, le ask4rate ne fonctionnera pas");
			
			
			this.changeDefaultPub(0);
		}
		
	}
	
	#region Debug
	public void setDebug(bool value)
	{
		AndroidPlugin.Core.DEBUG = value;
	}
	#endregion
	
	
	#region MMusia
	public void initMMusia()
	{
		if (!this.mmusia) return;
	}
	
	public void showMoreGames()
	{
		if (!this.mmusia) return;
		AndroidPlugin.Mmusia.showMoreGames();
		AndroidPlugin.Adskit.showInterstitialAd(0);
	}
	
	public void showOtherGames()
	{
		if (!this.mmusia) return;
		AndroidPlugin.Mmusia.showOtherGames();
		AndroidPlugin.Adskit.showInterstitialAd(0);
	}
	
	public void showNews()
	{
		if (!this.mmusia) return;
		AndroidPlugin.Mmusia.showNews();
	}
	
	public void showPromo()
	{
		if (ManagerVars.Instance.isOBRETIX) return;
		if (!this.mmusia) return;
	}
	
	public void startAsk4Rate()
	{
		AndroidPlugin.Mmusia.startAsk4Rate();
	}
	
	public void rate()
	{
		AndroidPlugin.Core.showGooglePlayGamePage();
		
	}

	public void showAsk4Rate()
	{
		if (ManagerVars.Instance.isOBRETIX) return;
		AndroidPlugin.Mmusia.showAsk4Rate();
	}
	#endregion
	
	
	#region Pub
	public void initPub(string adKey, AdProvider provider, AdType adType, AdPos adPos, PubChooser.DeviceType device)
	{
		if (!this.pub) return;
		// A slot is added when it targets the current device type, or on any device when it is a
		// SQUARE ad.
		PubChooser.DeviceType current = PubChooser.getDeviceType();
		if (current == device || adType.Equals(AdType.SQUARE))
		{
			AndroidPlugin.Adskit.addAdView(adKey, provider, adType, adPos);
		}
	}
	
	public void movePub(AdPos adPos)
	{
		if (!this.pub)
			return;
	}
	
	public void showPub(int idPub)
	{
		if (ManagerVars.Instance.isOBRETIX) return;
		if (!this.pub) return;
		// idPub picks the slot handed to Adskit.showAds; GPGSDialog passes 0 in the menu and 1 in
		// play.
		AndroidPlugin.Adskit.showAds(idPub);
	}
	
	public void hidePub()
	{
		if (!this.pub)
			return;
		
		// pour les petits jeux, demande de cacher tous les pubs
		for (int i=0; i<listPubAndroid.Count; i++)
		{
			// Hides indices 0 to listPubAndroid.Count - 1, one per configured entry, whether or
			// not initPub added that entry on this device.
			AndroidPlugin.Adskit.hideAds(i);
		}
	}
	
	public void changeDefaultPub(int idPub)
	{
		if (!this.pub)
			return;
	}
	#endregion
	
	
	#region Analytics
	public void initTracker(string idTracker)
	{
		if (!this.tracker) return;
		
	}
	
	public void track(string track)
	{
		if (!this.tracker) return;
		// On track avec la gpgs dedans si elle est connectée
		if (AndroidPlugin.GameServices.isSignedIn()) AndroidPlugin.Analytics.trackAndDispatch(track+"/gpgs");
		else AndroidPlugin.Analytics.trackAndDispatch(track);
	}
	#endregion
	
	
	#region GameCenter - Achievement - Leaderboard
	
	public void initGameCenter()
	{
		if (!this.gameCenter) return;
		
	}
	
	public void resetAchievement()
	{
		if (!this.gameCenter) return;
		
	}
	
	public void submitAchievement(int idAchievement, int percent)
	{
		if (!this.gameCenter) return;
		// percent is not passed on, so the achievement is unlocked outright; an index outside
		// listAchievements throws.
		AndroidPlugin.GameServices.Achievements.unlock(listAchievements[idAchievement].idAndroid);
	}
	
	public void submitScore(int idLeaderboard, int score)
	{
		if (!this.gameCenter) return;
		// idLeaderboard indexes listLeaderboards to pick the Android id, and an index outside the
		// list throws.
		AndroidPlugin.GameServices.Leaderboards.submitScore((listLeaderboards[idLeaderboard].idAndroid), score);
	}
	
	
	public void showLeaderboardAchievements()
	{
		if (!this.gameCenter) return;
		
	}
	
	public void showAchievements()
	{
		AndroidPlugin.GameServices.Achievements.show();
	}
	
	public void showLeaderboards()
	{
		// With exactly one leaderboard that board opens directly; with none or several the
		// all-boards view opens.
		if (listLeaderboards.Count == 1)
			AndroidPlugin.GameServices.Leaderboards.show(listLeaderboards[0].idAndroid);
		else
			AndroidPlugin.GameServices.Leaderboards.showAll();
	}
	
	public void GPGSLogin()
	{
		AndroidPlugin.GameServices.signIn();
	}
	
	public void GPGSLogout()
	{
		AndroidPlugin.GameServices.signOut();
	}
	
	public bool isGameCenterAvailable()
	{
		if (!this.gameCenter) return false;
		else return false;
	}
	#endregion
	
	
	#region InApp
	public void initInApp()
	{
		if (!this.inApp) return;
	}
	
	public void addInApp(string inAppIden)
	{
		if (!this.inApp) return;
	}
	
	public void startInApp() // call in your Start()
	{
		if (!this.inApp) return;
	}
	
	public void retrieveInfoInApp()
	{
		if (!this.inApp) return;
	}
	
	public void showBuyFeature(string featureID, string title, string desc, string developerPayload)
	{
		if (!this.inApp) return;
		// The product id is lower-cased before purchase; title and desc are not used.
		AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), developerPayload);
	}
	
	public void BuyFeature(string featureID, string devpl)
	{
		if (!this.inApp) return;
		// Lower-cases the id just as showBuyFeature does.
		AndroidPlugin.Inapp.purchaseItem(featureID.ToLower(), devpl);
	}
	
	public void restorePurchases()
	{
		if (!this.inApp) return;
	}
	#endregion
	
	
	#region Social
	public void showFacebook(string idPage)
	{
		// Opens the page in the installed Facebook app when there is one, otherwise on the mobile
		// site.
		if (AndroidPlugin.Core.HasFacebookApp())
			Application.OpenURL("fb://page/" + idPage);
		else
			Application.OpenURL("http://m.facebook.com/" + idPage);
	}
	
	public void share(string msg)
	{
		AndroidPlugin.Core.share(msg, "Smash", "Smash", "http://m.studio.example/Smash/");
	}
	
	public void saveImageInAlbum(string path, GameObject target, string callback)
	{
		// Only the latest request is kept; a second call before completion replaces target,
		// callback and path.
		targetSIA = target;
		callbackSIA = callback;
		pathSIA = path;
	}
	
	private void OnFinishSaveImageInAlbum(string n)
	{
		// The stored path goes to the target through SendMessage with DontRequireReceiver, so a
		// missing method is ignored; clearing targetSIA makes a repeated finish call send nothing.
		if (targetSIA != null) targetSIA.SendMessage(callbackSIA, pathSIA, SendMessageOptions.DontRequireReceiver);
		targetSIA = null;
	}
	
	public void showWeb(string title, string url)
	{
	}
	#endregion
	
	
	#region Cloud
	public void initCloud()
	{
		if (!this.cloud) return;
	}
	
	public void saveBoolForCloud(string key, bool val)
	{
		if (!this.cloud) return;
	}
	
	public void saveIntForCloud(string key, int val)
	{
		if (!this.cloud) return;
	}
	
	public void saveStringForCloud(string key, string val)
	{
		if (!this.cloud) return;
	}
	
	public void saveBytesForCloud(string key, byte[] data, int length)
	{
		if (!cloud) return;
	}
	#endregion
	
	
	#region Public func
	public string getPName()
	{
		return string.Empty;
	}
	
	public void getTypeInApp(string str, out InAppType type, out string identifier)
	{
		// Expects "type/identifier": "2/coins" gives type (InAppType)2 and identifier "coins"; a
		// missing slash throws, a non-numeric type throws FormatException, and text after a second
		// slash is dropped.
		string[] split = str.Split('/');
		type = (InAppType)int.Parse(split[0]);
		identifier = split[1];
	}
	
	
	public void transactionOk(string idInApp)
	{
		// The id is parsed only when there is a listener, so with no listeners a malformed id
		// raises no error.
		if (this.InAppTransaction != null)
		{
			InAppType type;
			string identifier;
			getTypeInApp(idInApp, out type, out identifier);
			this.InAppTransaction(true, type, identifier);
		}
	}
	
	public void transactionNok(string idInApp)
	{
		if (this.InAppTransaction != null)
		{
			InAppType type;
			string identifier;
			getTypeInApp(idInApp, out type, out identifier);
			this.InAppTransaction(false, type, identifier);
		}
	}
	
	public void retrievePrice(string idInApp)
	{
		// Expects "identifier/price": "coins/0.99" sets the price of the first InApp named coins
		// and raises InAppPrice; with no match nothing changes and no event fires.
		string[] s = idInApp.Split('/');
		foreach (InApp i in listInApp)
		{
			if (i.identifier == s[0])
			{
				i.price = s[1];
				if (this.InAppPrice != null) this.InAppPrice(s[0], s[1]);
				break;
			}
		}
	}

	#endregion
	
	#region Handle : Google Play Games
	
	public bool GooglePlayGamesLogged;
	public string GoogleApplicationId;
	
	/// <summary>
	/// GooglePlayGamesLogged becomes true on success and false on failure or sign-out.
	/// </summary>
	private void authenticationSucceededEvent(string param)
	{
		this.GooglePlayGamesLogged = true;
	}
	
	private void authenticationFailedEvent(string error)
	{
		this.GooglePlayGamesLogged = false;
	}

	void OnApplicationPause (bool pauseStatus)
	{
		if (pauseStatus)
		{
			
		}
		else
		{
			// Resuming the app runs initGameCenter again; pausing does nothing.
			this.initGameCenter();
		}
	}

	void userSignedOutEvent()
	{
		this.GooglePlayGamesLogged = false;
	}
	#endregion
	
	#region Handle : In-App events
	
	#endregion
	
	#region Handle : Cloud events
	public void changeCloudValue(string keyvalue)
	{
		if (this.CloudChange != null) this.CloudChange(keyvalue);
	}
	
	public void finishChangeCloud(string keyvalue)
	{
		if (this.CloudFinish != null) this.CloudFinish();
	}
	#endregion
	#region Handle : UnityAds events
	public void initUnityAds(bool test)
	{
		// Initialisation is skipped where Unity Ads is unsupported; test turns on test mode.
		if (!UnityEngine.Advertisements.Advertisement.isSupported) return;
		UnityEngine.Advertisements.Advertisement.Initialize("YOUR_UNITY_ADS_GAME_ID", test);
	}
	
	public bool isUnityAdsReady()
	{
		return UnityEngine.Advertisements.Advertisement.IsReady();
	}
	
	public void openItunes(string s)
	{
		Application.OpenURL(s);
	}
	#endregion
}
