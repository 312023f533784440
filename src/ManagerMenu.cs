/*
 * Drives the main menu scene by showing one panel at a time, sliding it to x = 0 while the others
 * move to the HIDE offset, and recording the visible screen in SCENE_CURRENT. Button callbacks,
 * the Escape key and purchase results are routed to the screens, to the shared ManagerVars state
 * and to PluginScript for ads, analytics and store calls. Choosing arcade or a level writes the
 * game flags into ManagerVars and loads SceneLoading. The Google Play Games sign-in state decides
 * how the related labels and buttons look. Start relies on Awake having set Instance and on the
 * other singletons it calls existing already.
 */
using UnityEngine;
using AndroidPlugin;

public class ManagerMenu : MonoBehaviour {

    private static ManagerMenu instance;

    //Scenes
    private int SCENE_HOME;
    private int SCENE_MODE = 1;
    private int SCENE_PACKS = 2;
    private int SCENE_LEVELS = 3;
    private int SCENE_SHOP = 4;
    private int SCENE_SETTINGS = 5;
    private int SCENE_QUIT = 6;
    private int SCENE_TIPS = 7;
    private int SCENE_CURRENT;

    /// <summary>
    /// Local x offset used to park a panel out of view; panels are moved rather than deactivated.
    /// </summary>
    private int HIDE = -2000;

    //panels
    public GameObject panelHome;
    public GameObject panelMode;
    public GameObject panelPacks;
    public GameObject panelLevels;
    public GameObject panelShop;
    public GameObject panelSettings;
    public GameObject panelQuit;
    public GameObject panelTips;

    //Labels
    public UILabel lblProgress;
    public UILabel lblBestScoreArcade;
    
    //Buttons
    public GameObject listPacks;
    public GameObject listLevels;
    public GameObject btnRemoveAds;

    //UI
    public GPGSDialog gpgsDialog;


    public static ManagerMenu Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    // Use this for initialization
    void Start()
    {
        // Restores normal time flow whatever a previous scene set.
        Time.timeScale = 1.0f;
        PluginScript.Instance.hidePub();

        SCENE_CURRENT = SCENE_HOME;

        MenuHome.Instance.show();

        ManagerSounds.Instance.playMusic(SoundType.MusicMenu);

        PluginScript.Instance.track("menu");

        // goShop is a one-shot request to open the shop on arrival; it is cleared after use so a
        // later visit starts on the home screen.
        if (ManagerVars.Instance.goShop)
        {
            showShop();

            ManagerVars.Instance.goShop = false;
        }

        PluginScript.Instance.showPromo();
        PluginScript.Instance.startAsk4Rate();


        // Each menu load stores a fresh random value from RandomStr in ManagerVars.
        ManagerVars.Instance.setSecret(RandomStr());

        // GameObject.Find only sees active objects, so each named button must exist and be active
        // at this point.
        if (ManagerVars.Instance.isOBRETIX)
        {
            GameObject.Find("BtnFacebook").gameObject.SetActive(false);
            GameObject.Find("BtnShare").gameObject.SetActive(false);
            GameObject.Find("GPGSButton").gameObject.SetActive(false);
            GameObject.Find("NGUIButtonAppOfTheDayIOS").gameObject.SetActive(false);
            GameObject.Find("BtnMoreGamesQuit").gameObject.SetActive(false);
            GameObject.Find("BtnMoreGames").gameObject.SetActive(false);
        }
        else if (AndroidPlugin.Core.IsAmazon())
            GameObject.Find("GPGSButton").gameObject.SetActive(false);

        // When already signed in, the connected look is applied at once and all quests are loaded.
        if (AndroidPlugin.GameServices.isSignedIn())
        {
            playGamesConnect();
            AndroidPlugin.GameServices.Quests.load(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
        }

        AndroidPlugin.Adskit.addInterstitialAd("YOUR_ADMOB_INTERSTITIAL_UNIT_ID");
        AndroidPlugin.Adskit.preloadInterstitialAd(0);

        // The gpgslogin preference limits the automatic sign-in attempt to the first launch; later
        // sign-ins go through connectGooglePlus.
        if (PlayerPrefs.GetInt("gpgslogin", 0) == 0)
        {
            AndroidPlugin.GameServices.signIn();
            PlayerPrefs.SetInt("gpgslogin", 1);
        }

        PluginScript.Instance.initUnityAds(false);
    }

    /// <summary>
    /// Opening the list also hides the banner; the flag it sets blocks Escape handling in Update.
    /// </summary>
    void MMUSIAListOpen()
    {
        PluginScript.Instance.hidePub();
        mmusiaIsOpen = true;
    }

    void MMUSIAListClose()
    {
        mmusiaIsOpen = false;
    }

    void Update()
    {

        // Escape, the Android back key, steps back through the screens unless the mmusia list is
        // open.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mmusiaIsOpen)
                return;

            back();
        }

    }


    #region Menu Callbacks

    void onClickBtnShop()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/shop");
        showShop();
        return;
    }

    private void onClickBtnPlay()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/play");

        // Cloud progress is loaded when Play is pressed, before showMode reads progress from
        // ManagerVars.
        ManagerVars.Instance.loadGPGSCloud();

        showMode();
    }

    void onClickBtnArcade()
    {
        PluginScript.Instance.track("menu/play/arcade");
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        // Flags are written to ManagerVars before SceneLoading is requested, because the next
        // scenes read them from there.
        ManagerVars.Instance.isArcade = true;
        ManagerVars.Instance.goHome = false;
        ManagerVars.Instance.goShop = false;
        Application.LoadLevel("SceneLoading");
    }

    void onClickBtnChallenge()
    {
        // With no progress at all, pack selection is skipped and level 0 is loaded directly;
        // current_pack is left as it is.
        if (ManagerVars.Instance.getMaxLevel() == 0 && ManagerVars.Instance.getMaxPack() == 0)
        {
            ManagerSounds.Instance.playSound(SoundType.SoundClick);
            ManagerVars.Instance.current_level = 0;
            ManagerVars.Instance.goHome = false;
            ManagerVars.Instance.goShop = false;
            Application.LoadLevel("SceneLoading");
            ManagerVars.Instance.isArcade = false;
        }
        else
        {
            ManagerSounds.Instance.playSound(SoundType.SoundClick);
            PluginScript.Instance.track("menu/play/challenge");
            showPacks();
        }
    }

    private void onClickBtnGameCenter()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/gamecenter");
        PluginScript.Instance.showLeaderboardAchievements();
    }

    void onClickBtnMoreGames()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/moregames");

        PluginScript.Instance.showMoreGames();
        return;
    }

    void onClickBtnOtherGames()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/othergames");

        PluginScript.Instance.showOtherGames();
        return;
    }

    private void onClickBtnTips()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/tips");
        showTips();
    }

    private void onClickBtnAbout()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("settings/about");

        string textAbout;
        textAbout = TextManager.GetText("aboutAndroid");

        // The %1s and %2s placeholders in the localized about text receive the version and the
        // change log before the popup opens.
        textAbout = textAbout.Replace("%1s", "1.0.10");
        textAbout = textAbout.Replace("%2s", "V1.0.10 2014-01-19" +
                                              "<br />- Minor bug fixes<br /><br />" +

                                              "V1.0.8 2014-07-15<br />" +
                                              "- Google Play Games quests, snapshots and gift support" +
                                              "<br /><br />" +

                                              "V1.0.6 2014-04-01<br />- Minor bug fix<br /><br />" +

                                              "V1.0.5 2014-02-20<br />" +
                                              "- Translated in Norwegian, Dutch, Polish and Hungarian." +
                                              "<br />" +
                                              "- Tablet support" +
                                              "<br /><br />" +

                                              "V1.0.4 2014-02-10<br />" +
                                              "- 60 new levels<br />" +
                                              "- Google Play Games integration<br />" +
                                              "- Achievements and leaderboards !" +
                                              "<br /><br />" +

                                              "V1.0.3 2013-04-11<br />- 20 new levels<br /><br />" +

                                              "V1.0.2 2013-03-24<br />" +
                                              "- Translated in Italian.<br />- 20 new levels<br /><br />" +

                                              "V1.0.1 2013-03-08<br />- Minor bug fix<br /><br />" +

                                              "V1.0.0 2013-03-06" +
                                              "<br />" +
                                              "- First Release" +
                                              "<br/>" +
                                              "- Translated in Czech by Alex Sample." +
                                              "<br/>" +
                                              "- Translated in German by Jordan Placeholder." +
                                              "<br/>" +
                                              "- Translated in Portuguese-Brazilian by Casey Doe and Robin Roe." +
                                              "<br/><br/>");
        FishScroll.Popup(textAbout);
    }

    private void onClickBtnFeedback()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("/menu/feedback");
        Application.OpenURL("https://docs.google.com/spreadsheet/viewform?formkey=YOUR_FORM_KEY");
    }

    private void onClickBtnQuest()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("/menu/quest");
        AndroidPlugin.GameServices.Quests.show(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
    }


    void onClickBtnRestore()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);

        // AlreadyDelegate keeps onInApp subscribed at most once however often restore or buy is
        // pressed; onInApp removes itself after the first result.
        if (!AlreadyDelegate)
        {
            PluginScript.Instance.InAppTransaction += onInApp;
            AlreadyDelegate = true;
        }

        PluginScript.Instance.restorePurchases();
    }

    void onClickBtnRemove()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("/inapp/removeads");
        if (!AlreadyDelegate)
        {
            PluginScript.Instance.InAppTransaction += onInApp;
            AlreadyDelegate = true;
        }

        PluginScript.Instance.BuyFeature("com.renrivan.game.Smash.removeAds", TextManager.GetText("RemoveText"));
    }

    private void onClickBtnShare()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/share");
        PluginScript.Instance.share(TextManager.GetText("shareAndroid"));
    }

    void onClickBtnFacebook()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/facebook");
        PluginScript.Instance.showFacebook("YOUR_FACEBOOK_PAGE_ID");
        return;
    }

    private void onClickBtnSettings()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        PluginScript.Instance.track("menu/settings");
        showSettings();
    }

    #endregion


    #region Go Methods

    void showHome()
    {

        SCENE_CURRENT = SCENE_HOME;

        MenuHome.Instance.show();

        panelHome.transform.localPosition = new Vector3(0, 0, 0);
        panelMode.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelShop.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelSettings.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelQuit.transform.localPosition = new Vector3(HIDE, 0, 0);

        PluginScript.Instance.hidePub();

        if (ManagerVars.Instance.isOBRETIX || AndroidPlugin.Core.IsAmazon())
            GameObject.Find("GPGSButton").gameObject.SetActive(false);
    }

    private void showShop()
    {
        SCENE_CURRENT = SCENE_SHOP;

        panelHome.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelMode.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelShop.transform.localPosition = new Vector3(0, 0, 0);
        Shop.Instance.lblCoins.text = "" + ManagerVars.Instance.getCoins();

        MenuHome.Instance.hide();

        Shop.Instance.init();
        Shop.Instance.show();
    }

    private void showMode()
    {
        SCENE_CURRENT = SCENE_MODE;

        // Progress is shown one-based: getMaxPack 2 and getMaxLevel 4 display "3 - 5"; once
        // getMaxPack reaches PACKS_COUNT, the localized clear text is shown instead.
        if(ManagerVars.Instance.getMaxPack() < ManagerVars.Instance.PACKS_COUNT)
            lblProgress.text = (ManagerVars.Instance.getMaxPack() + 1) + " - " + (ManagerVars.Instance.getMaxLevel() + 1);
        else
            lblProgress.text = TextManager.GetText("clear");

        lblBestScoreArcade.text = TextManager.GetText("bestscore") + " : " + ManagerVars.Instance.getBestScoreArcade();

        panelHome.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelMode.transform.localPosition = new Vector3(0, 0, 0);
        panelPacks.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelTips.transform.localPosition = new Vector3(HIDE, 0, 0);

        MenuMode.Instance.show();
        MenuHome.Instance.hide();

        // A banner is shown on this screen unless isKillPub is true, which onInApp brings about
        // after a successful purchase.
        if (!ManagerVars.Instance.isKillPub())
            PluginScript.Instance.showPub(0);
    }

    void showPacks()
    {
        SCENE_CURRENT = SCENE_PACKS;

        listPacks.GetComponent<PackList>().show();

        panelMode.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelPacks.transform.localPosition = new Vector3(0, 0, 0);
        panelLevels.transform.localPosition = new Vector3(HIDE, 0, 0);

        MenuMode.Instance.hide();
        MenuPacks.Instance.show();
    }

    void showTips()
    {
        SCENE_CURRENT = SCENE_TIPS;

        panelMode.transform.localPosition = new Vector3(HIDE, 0, 0); 
        panelTips.transform.localPosition = new Vector3(0, 0, 0);
        
        MenuMode.Instance.hide();

        Tips.Instance.show();
    }

    void showLevels()
    {
        SCENE_CURRENT = SCENE_LEVELS;

        // The level list is refreshed for the pack chosen in onClickPack before its panel slides
        // in.
        listLevels.GetComponent<LevelList>().update();

        panelPacks.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelLevels.transform.localPosition = new Vector3(0, 0, 0);

        MenuLevels.Instance.show();
    }

    void showSettings()
    {
        if (!ManagerVars.Instance.isKillPub())
            PluginScript.Instance.showPub(0);

        MenuHome.Instance.hide();

        SCENE_CURRENT = SCENE_SETTINGS;

        panelHome.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelSettings.transform.localPosition = new Vector3(0, 0, 0);
        panelSettings.GetComponent<MenuSettings>().init();

        MenuSettings.Instance.show();
    }

    void showQuit()
    {
        MenuQuit.Instance.show();

        MenuHome.Instance.hide();

        SCENE_CURRENT = SCENE_QUIT;

        panelHome.transform.localPosition = new Vector3(HIDE, 0, 0);
        panelQuit.transform.localPosition = new Vector3(0, 0, 0);

        // The quit screen moves the banner to the bottom and passes 1 to showPub, where the mode
        // and settings screens pass 0.
        PluginScript.Instance.movePub(AdPos.PO_BOTTOM);


        if (!ManagerVars.Instance.isKillPub())
            PluginScript.Instance.showPub(1);
    }

    #endregion

    #region Callbacks screens

    private void onClickPack(GameObject button)
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        int index = button.GetComponent<ItemPack>().index;

        PluginScript.Instance.track("menu/play/challenge/" + index);


        // Packs are open up to and including getMaxPack; higher ones show a locked popup and a
        // loss sound.
        if (index <= ManagerVars.Instance.getMaxPack())
        {
            ManagerVars.Instance.setCurrentPack(index);
            showLevels();
        }
        else {
            FishScroll.Popup("Pack locked");
            ManagerSounds.Instance.playSound(SoundType.SoundLoss);
        }
    }

    private void onClickBtnQuitYes()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        Application.Quit();
    }

    private void onClickBtnQuitNo()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        showHome();
    }

    private void onClickLevel(GameObject button)
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        int index = button.GetComponent<ItemPack>().index;

        PluginScript.Instance.track("menu/play/challenge/" + ManagerVars.Instance.current_pack + "/" + index);

        // A level is playable if its index is at or below getMaxLevel, or if the current pack is
        // below getMaxPack, so every level of an earlier pack stays open. Example: with max pack 2
        // and max level 4, pack 1 allows any level while pack 2 allows 0 to 4.
        if (index <= ManagerVars.Instance.getMaxLevel() || ManagerVars.Instance.current_pack < ManagerVars.Instance.getMaxPack())
        {
            ManagerVars.Instance.goHome = false;
            ManagerVars.Instance.goShop = false;
            ManagerVars.Instance.isArcade = false;
            ManagerVars.Instance.current_level = index;
            Application.LoadLevel("SceneLoading");
        }
        else {
            FishScroll.Popup("Level locked");
            ManagerSounds.Instance.playSound(SoundType.SoundLoss);
        }
    }

    private void onClickBack()
    {
        ManagerSounds.Instance.playSound(SoundType.SoundClick);
        back();
    }

    #endregion

    void back()
    {
        // An open Play Games dialog absorbs the back action before any screen change.
        if(gpgsDialog.visible) {
            gpgsDialog.closeDialog();
            return;
        }

        // Back map: quit, mode, shop and settings return home; packs and tips return to mode;
        // levels return to packs; home opens the quit prompt. Leaving the shop first saves to the
        // cloud.
        if (SCENE_CURRENT == SCENE_QUIT)
        {
            showHome();
        }
        else if (SCENE_CURRENT == SCENE_MODE)
        {
            showHome();
        }
        else if (SCENE_CURRENT == SCENE_PACKS)
        {
            showMode();
        }
        else if (SCENE_CURRENT == SCENE_LEVELS)
        {
            showPacks();
        }
        else if (SCENE_CURRENT == SCENE_SHOP)
        {
            ManagerVars.Instance.saveGPGSCloud();

            showHome();
        }
        else if (SCENE_CURRENT == SCENE_SETTINGS)
        {
            showHome();
        }
        else if (SCENE_CURRENT == SCENE_HOME)
        {
            showQuit();
        }
        else if (SCENE_CURRENT == SCENE_TIPS)
        {
            showMode();
        }
    }

    public void OnApplicationPause(bool pause)
    {
        // Saves to the cloud only when the app is paused, not when it resumes.
        if (pause)
        {
            ManagerVars.Instance.saveGPGSCloud();
        }
    }

    public void toggleVibration()
    {
        ManagerVars.Instance.vibrationEnabled = !ManagerVars.Instance.vibrationEnabled;
        // Each setting persists as 1 or 0 in PlayerPrefs under vibration, music or sound.
        PlayerPrefs.SetInt("vibration", ManagerVars.Instance.vibrationEnabled ? 1 : 0);
    }

    public void toggleMusic()
    {
        ManagerVars.Instance.musicEnabled = !ManagerVars.Instance.musicEnabled;
        PlayerPrefs.SetInt("music", ManagerVars.Instance.musicEnabled ? 1 : 0);

        // Music is started or stopped at once, while toggleSound and toggleVibration only flip and
        // store their flag.
        if (ManagerVars.Instance.musicEnabled)
        {
            PluginScript.Instance.track("settings/music/on");
            ManagerSounds.Instance.playMusic(SoundType.MusicMenu);
        }
        else
        {
            PluginScript.Instance.track("settings/music/off");
            ManagerSounds.Instance.stopMusic();
        }
    }

    public void toggleSound()
    {
        ManagerVars.Instance.soundEnabled = !ManagerVars.Instance.soundEnabled;
        PlayerPrefs.SetInt("sound", ManagerVars.Instance.soundEnabled ? 1 : 0);

        PluginScript.Instance.track("settings/sound/" + (ManagerVars.Instance.soundEnabled ? "on" : "off"));
    }

    /// <summary>
    /// Result handler for both restore and remove-ads. On success it records the purchase, hides
    /// the banner and deactivates the button. In every case it unsubscribes and clears
    /// AlreadyDelegate, so the next press subscribes again.
    /// </summary>
    private void onInApp(bool buy, InAppType type, string idInApp)
    {
        if (buy)
        {
            ManagerVars.Instance.setKillPub();
            PluginScript.Instance.hidePub();
            btnRemoveAds.SetActiveRecursively(false);
        }

        PluginScript.Instance.InAppTransaction -= onInApp;
        AlreadyDelegate = false;
    }



    /// <summary>
    /// Builds a decimal string from four cryptographically random bytes. The unsigned value taken
    /// modulo 2147483646 fits in an int as 0 to 2147483645, so 4294967295 becomes 3.
    /// </summary>
    public static string RandomStr()
    {
        byte[] randomBytes = new byte[4];
        new System.Security.Cryptography.RNGCryptoServiceProvider().GetBytes(randomBytes);
        int value = (int)(System.BitConverter.ToUInt32(randomBytes, 0) % 2147483646u);
        return "" + value;
    }

    //GOOGLE PLAY GAMES
    bool AlreadyDelegate = false;

    public UILabel labelConnectGooglePlus;
    public UILabel labelAchievements;
    public UILabel labelLeaderboards;
    public UILabel labelQuest;
    public UILabel labelGift;
    public GPGSButton gpgsButton;
    public GameObject btnQuest;
    /// <summary>
    /// Raised by MMUSIAListOpen and lowered by MMUSIAListClose; while true, Update ignores Escape.
    /// </summary>
    public bool mmusiaIsOpen = false;

    /// <summary>
    /// Toggles the account: signs in when signed out, otherwise signs out and applies the
    /// disconnected look at once; the connected look comes from playGamesConnect.
    /// </summary>
    public void connectGooglePlus()
    {
        if (!AndroidPlugin.GameServices.isSignedIn())
        {
            AndroidPlugin.GameServices.signIn();
        }
        else
        {
            AndroidPlugin.GameServices.signOut();
            playGamesDisconnect();
        }
    }

    public void playGamesConnect()
    {
        PluginScript.Instance.track("playgamesconnect");
        labelConnectGooglePlus.text = "Disconnect";
        // Black labels mark the Play Games entries as available; playGameDisconnectNoTrack turns
        // them gray.
        labelAchievements.color = Color.black;
        labelLeaderboards.color = Color.black;
        labelQuest.color = Color.black;
        labelGift.color = Color.black;

        // Skipped on Amazon, matching Start, which hides the GPGS button there.
        if (!AndroidPlugin.Core.IsAmazon())
            gpgsButton.isConnected();
    }

    public void playGamesDisconnect()
    {
        PluginScript.Instance.track("disconnect");
        playGameDisconnectNoTrack();
    }

    /// <summary>
    /// Same reset as playGamesDisconnect without the analytics event; it also clears
    /// MenuHome.CurrentQuest and hides the gift button.
    /// </summary>
    public void playGameDisconnectNoTrack()
    {
        labelConnectGooglePlus.text = "Connect";
        labelAchievements.color = Color.gray;
        labelLeaderboards.color = Color.gray;
        labelQuest.color = Color.gray;
        labelGift.color = Color.gray;
        MenuHome.CurrentQuest = null;

        if(!AndroidPlugin.Core.IsAmazon())
            gpgsButton.isDisconnected();

        hideButtonGift();
    }

    public void showLeaderboards()
    {
        AndroidPlugin.GameServices.Leaderboards.showAll();
    }

    public void showAchievements()
    {
        AndroidPlugin.GameServices.Achievements.show();
    }

    public void showQuests()
    {
        AndroidPlugin.GameServices.Quests.show(AndroidPlugin.GameServices.Quests.Select.SELECT_ALL_QUESTS);
    }

    public void showButtonGift()
    {
        btnQuest.SetActive(true);
    }

    public void hideButtonGift()
    {
        btnQuest.SetActive(false);
    }

    private void onClickBtnGift()
    {
        AndroidPlugin.GameServices.Requests.showInbox();
    }

    private void sendGift()
    {
        // Sending is gated by isPossibleToSendGift; the request carries the bytes of the text
        // money as payload and the gift texture encoded as PNG.
        if (ManagerVars.Instance.isPossibleToSendGift())
        {
            PluginScript.Instance.track("gpgs/gift/send");

            string metadata = "money";
            byte[] request_bytes = ManagerVars.StrToByteArray(metadata);

            byte[] png_bytes = ManagerVars.Instance.textureGift.EncodeToPNG();

            AndroidPlugin.GameServices.Requests.showSend(AndroidPlugin.GameServices.Requests.Type.QUEST_GIFT, request_bytes, 10, png_bytes, "Hey ! Here are 10 coins for you, enjoy !");
        }
        else
        {
            FishScroll.Popup("You can only send a gift once every hour !");
            PluginScript.Instance.track("gpgs/gift/wait");
        }
    }
}
