// The scenes, built in code with just the objects, components and values the game's scripts use; art is blank.
using System;
using System.Collections.Generic;
using UnityEngine;

static partial class Scenes
{
    // The user interface lies far from the play field, so that the player's touch rays never meet a button.
    public static readonly Vector3 UI = new Vector3(10000, 0, 0);
    /// <summary>
    /// Panels start at x -2000, far past the 360 that Game.OnScreen allows, so show lists them only
    /// once they are moved in.
    /// </summary>
    const float HIDE = -2000;

    public static void Register()
    {
        // Each name maps to the method that builds that scene's objects; LoadScene uses these
        // names.
        Engine.RegisterScene("SceneMenu", Menu);
        Engine.RegisterScene("SceneLoading", Loading);
        Engine.RegisterScene("ScenePlay", Play);
    }

    /// <summary>
    /// The local position is set after parenting, so x and y are relative to the parent; z is
    /// always 0.
    /// </summary>
    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, string tag = null)
    {
        var g = new GameObject(name);
        if (tag != null) g.tag = tag;
        if (parent != null) g.transform.SetParent(parent, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    static UILabel Label(string name, Transform parent, string text, float x = 0, float y = 0)
    {
        var l = Obj(name, parent, x, y).AddComponent<UILabel>();
        l.text = text;
        return l;
    }

    /// <summary>
    /// on false leaves the sprite disabled, which Game.Star and the bonus list read as not shown.
    /// </summary>
    static UISprite Sprite(string name, Transform parent, string sprite, float x = 0, float y = 0, bool on = true)
    {
        var s = Obj(name, parent, x, y).AddComponent<UISprite>();
        s.spriteName = sprite;
        s.enabled = on;
        return s;
    }

    static GameObject Panel(string name, Transform parent, float x, float y = 0)
    {
        GameObject p = Obj(name, parent, x, y);
        p.AddComponent<UIPanel>();
        return p;
    }

    // A button: collider, UIButton, a sliced sprite, a label, and a UIButtonMessage sending fn to target.
    static GameObject Button(string name, Transform parent, GameObject target, string fn, string text, float x = 0, float y = 0)
    {
        GameObject b = Obj(name, parent, x, y);
        // 200 by 80 pixels, so every such button also counts as a button for show.
        b.AddComponent<BoxCollider>().size = new Vector3(200, 80, 1);
        b.AddComponent<UIButton>();
        b.AddComponent<UISlicedSprite>().spriteName = "button";
        // A null text adds no label; Check and the quest button pass null.
        if (text != null) Label("Label", b.transform, text);
        // Only null skips the message; an empty name, as the pack and level templates pass, still
        // adds one.
        if (fn != null)
        {
            var m = b.AddComponent<UIButtonMessage>();
            m.target = target;
            m.functionName = fn;
        }
        return b;
    }

    static T Tween<T>(GameObject g, Vector3 from, Vector3 to) where T : UITweener
    {
        // Every tween lasts 0.3 s and starts disabled; from and to are set by reflection, which
        // needs T to have public fields by those names that take a Vector3, otherwise GetField
        // gives null or SetValue throws.
        T t = g.AddComponent<T>();
        t.duration = 0.3f;
        t.enabled = false;
        typeof(T).GetField("from").SetValue(t, from);
        typeof(T).GetField("to").SetValue(t, to);
        return t;
    }

    static GameObject Slide(GameObject g, float dx = -600, float dy = 0)
    {
        // Reads the current spot, so call it after the object is placed: BtnPlay at (0, 150)
        // slides in from (-600, 150).
        Vector3 p = g.transform.localPosition;
        Tween<TweenPosition>(g, p + new Vector3(dx, dy, 0), p);
        return g;
    }

    static GameObject Grow(GameObject g)
    {
        Tween<TweenScale>(g, Vector3.zero, Vector3.one);
        return g;
    }

    static GameObject Fade(GameObject g)
    {
        // Only from is set, to 0; to keeps TweenAlpha's own default.
        var t = g.AddComponent<TweenAlpha>();
        t.from = 0;
        t.enabled = false;
        return g;
    }

    static GameObject Back(Transform parent, GameObject mgr)
    {
        // At (-250, 560), sliding down from 200 above and spinning back from half a turn: two
        // tweens on one button.
        GameObject b = Slide(Button("BtnBack", parent, mgr, "onClickBack", "Back", -250, 560), 0, 200);
        Tween<TweenRotation>(b, new Vector3(0, 0, 180), Vector3.zero);
        return b;
    }

    static Texture2D Tex(string name)
    {
        // A 64 by 64 texture whose name State prints.
        return new Texture2D(64, 64) { name = name };
    }

    // The user interface root with its camera, tagged MainCamera where the scene has no other.
    static Transform Root(bool main)
    {
        // At z -10 in front of the UI; a size of 640, half of Height, fits 1280 units top to
        // bottom, one per pixel.
        GameObject cam = Obj("CameraUI", null, 0, 0, main ? "MainCamera" : null);
        cam.transform.position = UI + new Vector3(0, 0, -10);
        var c = cam.AddComponent<Camera>();
        c.orthographic = true;
        c.orthographicSize = 640;
        // Scenes hang their panels under this root, at the same far spot as the camera.
        GameObject root = Obj("UIRoot");
        root.transform.position = UI;
        return root.transform;
    }

    // The inactive holder of the templates ("prefabs"): their copies come out active, as from a prefab.
    static Transform Prefabs()
    {
        GameObject p = Obj("Prefabs");
        // Inactive, so the templates also fail Game.Panels' and Walk's active test and never
        // appear in show.
        p.SetActive(false);
        return p.transform;
    }

    // The message popup (FishScroll) with its label and icon.
    static void Popup(Transform parent)
    {
        // Parked at x -360, exactly on Game.OnScreen's strict bound, so it counts as off screen
        // there.
        GameObject p = Panel("Popup", parent, -360);
        Label("Label", p.transform, "");
        Sprite("_Icon", p.transform, "icon", -150);
        p.AddComponent<FishScroll>();
    }

    // The Play Games dialog: its buttons send to mgr; labels are connect, achievements, leaderboards, quests, gift.
    static GPGSDialog Dialog(string name, Transform parent, GameObject mgr, out UILabel[] labels)
    {
        GameObject d = Panel(name, parent, 0);
        // Grows from 0.0001 rather than zero and calls endTween on the dialog object itself when
        // done.
        var t = Tween<TweenScale>(d, new Vector3(0.0001f, 0.0001f, 1), Vector3.one);
        t.eventReceiver = d;
        t.callWhenFinished = "endTween";
        var dialog = d.AddComponent<GPGSDialog>();
        string[] fns = { "connectGooglePlus", "showAchievements", "showLeaderboards", "showQuests", "sendGift" };
        string[] names = { "BtnConnect", "BtnAchievements", "BtnLeaderboards", "BtnQuests", "BtnSendGift" };
        string[] texts = { "Connect", "Achievements", "Leaderboards", "Quests", "Send a gift" };
        labels = new UILabel[5];
        // Buttons at y 250, 150, 50, -50 and -150; each one's caption is its only UILabel, the one
        // GetComponentInChildren returns.
        for (int i = 0; i < 5; i++)
            labels[i] = Button(names[i], d.transform, mgr, fns[i], texts[i], 0, 250 - i * 100).GetComponentInChildren<UILabel>();
        // Close sends closeDialog to the dialog's own object, not to mgr.
        Button("BtnClose", d.transform, d, "closeDialog", "Close", 0, -300);
        return dialog;
    }

    static GPGSButton GpgsButton(Transform parent, GPGSDialog dialog, float x, float y)
    {
        GameObject g = Obj("GPGSButton", parent, x, y);
        // A 100 by 100 collider makes it a button for show.
        g.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        var b = g.AddComponent<GPGSButton>();
        b.background = g.AddComponent<UITexture>();
        b.textureGPGOn = Tex("gpgs_on");
        b.textureGPGOff = Tex("gpgs_off");
        b.gpgsDialog = dialog;
        return b;
    }

    // The managers that outlive scene loads; a second SceneMenu builds them again and the copies remove themselves.
    static void Persistent()
    {
        Obj("ManagerVars").AddComponent<ManagerVars>().textureGift = new Texture2D(64, 64);

        var plugin = Obj("PluginScript").AddComponent<PluginScript>();
        // One chained assignment turns all six flags on.
        plugin.mmusia = plugin.inApp = plugin.tracker = plugin.gameCenter = plugin.pub = plugin.cloud = true;
        plugin.idApp = "com.example.breakout";
        plugin.listInApp.Add(new InApp { identifier = "removeads", price = "0.99" });
        plugin.listPubAndroid.Add(new PubAndroid { friendlyName = "banner", device = PubChooser.DeviceType.Phone, identifier = "YOUR_ADMOB_BANNER_ID", type = AdType.BANNER, posX = AdPos.CENTER, posY = AdPos.BOTTOM });
        plugin.listPubAndroid.Add(new PubAndroid { friendlyName = "square", device = PubChooser.DeviceType.Phone, identifier = "YOUR_ADMOB_SQUARE_ID", type = AdType.SQUARE, posX = AdPos.CENTER, posY = AdPos.CENTER });
        // Eight achievements, achievement0 to achievement7.
        for (int i = 0; i < 8; i++)
            plugin.listAchievements.Add(new Achievement { idAndroid = "achievement" + i });
        plugin.listLeaderboards.Add(new Leaderboard { idAndroid = "leaderboard_arcade" });

        GameObject s = Obj("ManagerSounds");
        var sounds = s.AddComponent<ManagerSounds>();
        sounds.listSound = new List<AudioClip>();
        // One clip per SoundType value, named after it, in the enum's order.
        foreach (SoundType t in Enum.GetValues(typeof(SoundType)))
            sounds.listSound.Add(new AudioClip(t.ToString()));
        sounds.listAudio = new AudioSource[2];
        sounds.effect = new AudioSource[10];
        // Twelve sources on one object: the first two fill listAudio, which show reads for music,
        // and the other ten fill effect, so i 5 goes to effect[3].
        for (int i = 0; i < 12; i++)
            (i < 2 ? sounds.listAudio : sounds.effect)[i < 2 ? i : i - 2] = s.AddComponent<AudioSource>();

        GameObject sky = Obj("ManagerSkybox");
        sky.AddComponent<Camera>();
        sky.AddComponent<Skybox>();
        sky.AddComponent<ManagerSkybox>();
    }

    static void Menu()
    {
        Persistent();
        // Root(true): the menu has no other camera, so its UI camera takes the MainCamera tag.
        Transform r = Root(true);
        GameObject mgr = Obj("ManagerMenu");
        Obj("ManagerShop").AddComponent<ManagerShop>();
        Transform prefabs = Prefabs();

        UILabel[] gl;
        // Built before the home panel, whose Play Games button needs the dialog.
        GPGSDialog dialog = Dialog("GPGSDialog", r, mgr, out gl);

        GameObject h = Panel("PanelHome", r, 0);
        Transform ht = h.transform;
        var home = h.AddComponent<MenuHome>();
        GameObject logo = Obj("Logo", ht, 0, 450);
        // A 400 by 200 collider, so show lists the logo as a button.
        logo.AddComponent<BoxCollider>().size = new Vector3(400, 200, 1);
        logo.AddComponent<UITexture>();
        logo.AddComponent<SmashButton>();
        Label("Label", logo.transform, "Breakout");
        home.btnPlay = Slide(Button("BtnPlay", ht, mgr, "onClickBtnPlay", "Play", 0, 150));
        home.btnShop = Slide(Button("BtnShop", ht, mgr, "onClickBtnShop", "Shop", 0, 0));
        home.lblAvailableShop = Label("LabelAvailable", home.btnShop.transform, "", 90, 30);
        // Unlike the play scene's shop button, this badge starts enabled.
        home.spriteAvailableShop = Sprite("SpriteAvailable", home.btnShop.transform, "badge", 90, 30);
        home.btnMoreGames = Slide(Button("BtnMoreGames", ht, mgr, "onClickBtnMoreGames", "More games", 0, -150));
        // Grow returns the object, so the GPGSButton component is fetched from it again at the
        // end.
        home.btnGameCenter = Grow(GpgsButton(ht, dialog, -220, -370).gameObject);
        GameObject aotd = Grow(Obj("NGUIButtonAppOfTheDayIOS", ht, -110, -370));
        aotd.AddComponent<BoxCollider>().size = new Vector3(100, 100, 1);
        aotd.AddComponent<AppOfTheDay>().spriteButton = aotd.AddComponent<UITexture>();
        home.btnAppOfDayIOS = aotd;
        home.btnShare = Grow(Button("BtnShare", ht, mgr, "onClickBtnShare", "Share"));
        home.btnFacebook = Grow(Button("BtnFacebook", ht, mgr, "onClickBtnFacebook", "Facebook"));
        home.btnSettings = Grow(Button("BtnSettings", ht, mgr, "onClickBtnSettings", "Settings"));
        // No label child: the UILabel sits on the button itself and is stored as
        // currentQuestLabel.
        home.currentQuestLabel = Button("BtnQuest", ht, mgr, "onClickBtnQuest", null, 0, -260);
        home.currentQuestLabel.AddComponent<UILabel>();
        GameObject gift = Button("BtnGift", ht, mgr, "onClickBtnGift", "Gifts", 220, -260);
        // Inactive, so Walk cuts it and show never lists it; ManagerMenu gets it as btnQuest.
        gift.SetActive(false);

        // Each of the following menu panels starts parked at x -2000.
        GameObject m = Panel("PanelMode", r, HIDE);
        Transform mt = m.transform;
        var mode = m.AddComponent<MenuMode>();
        mode.btnChallenge = Slide(Button("BtnChallenge", mt, mgr, "onClickBtnChallenge", "Challenge", 0, 150));
        mode.lblProgress = Fade(Label("LblProgress", mt, "", 0, 80).gameObject);
        mode.btnArcade = Slide(Button("BtnArcade", mt, mgr, "onClickBtnArcade", "Arcade", 0, -50));
        mode.lblArcade = Fade(Label("LblBestScoreArcade", mt, "", 0, -120).gameObject);
        mode.btnTips = Grow(Button("BtnTips", mt, mgr, "onClickBtnTips", "Tips"));
        mode.btnBack = Back(mt, mgr);

        GameObject p = Panel("PanelPacks", r, HIDE);
        p.AddComponent<MenuPacks>().btnBack = Back(p.transform, mgr);
        GameObject packs = Obj("ListPacks", p.transform, 0, 300);
        var pgrid = packs.AddComponent<UIGrid>();
        // One pack per line, 150 apart down the list.
        pgrid.maxPerLine = 1;
        pgrid.cellHeight = 150;
        var plist = packs.AddComponent<PackList>();
        plist.grid = pgrid;
        plist.managerMenu = mgr;
        plist.targetName = "onClickPack";
        GameObject pack = Button("Pack", prefabs, null, "", "");
        pack.AddComponent<ItemPack>();
        // A UIPanel on the template makes each copy a panel of its own: Walk stops at it inside
        // ListPacks, and Panels lists it separately.
        pack.AddComponent<UIPanel>();
        // Copies drop in from 500 above their spot.
        Tween<TweenPosition>(pack, new Vector3(0, 500, 0), Vector3.zero);
        // The lock sprite starts disabled, 80 to the right.
        Obj("Lock", pack.transform, 80).AddComponent<UISlicedSprite>().enabled = false;
        plist.itemPack = pack.GetComponent<UIButton>();

        GameObject l = Panel("PanelLevels", r, HIDE);
        l.AddComponent<MenuLevels>().btnBack = Back(l.transform, mgr);
        GameObject levels = Obj("ListLevels", l.transform, -225, 400);
        var lgrid = levels.AddComponent<UIGrid>();
        lgrid.maxPerLine = 4;
        lgrid.cellWidth = lgrid.cellHeight = 150;
        lgrid.repositionNow = true;
        var llist = levels.AddComponent<LevelList>();
        llist.grid = lgrid;
        llist.managerMenu = mgr;
        llist.targetName = "onClickLevel";
        GameObject level = Button("Level", prefabs, null, "", "");
        level.AddComponent<ItemPack>();
        // A position tween from zero to zero, which moves nothing.
        Tween<TweenPosition>(level, Vector3.zero, Vector3.zero);
        for (int i = 1; i <= 3; i++)
            Sprite("Star" + i, level.transform, "star", i * 30 - 60, -40, false);
        llist.btnLevel = level.GetComponent<UIButton>();

        GameObject s = Panel("PanelShop", r, HIDE);
        var shop = s.AddComponent<Shop>();
        shop.lblCoins = Label("LblCoins", s.transform, "", 200, 560);
        // The order ties each item to its row, its slot in carts below and its message, such as
        // onClickEnlarge.
        string[] items = { "Enlarge", "Fire", "Glue", "Life", "Multiball", "Saver", "Shoot" };
        var carts = new GameObject[7];
        for (int i = 0; i < 7; i++)
        {
            // Rows from y 420 down in steps of 130, the last at -360.
            GameObject c = Obj("Cartouche" + items[i], s.transform, 0, 420 - i * 130);
            Sprite("Cartouche", c.transform, "shop_cartouche");
            Sprite("SpriteIcon", c.transform, "", -250);
            Label("LabelItem", c.transform, "", -100, 30);
            Label("LabelCurrent", c.transform, "", -100, -20);
            Sprite("SpriteArrow", c.transform, "shop_arrow", -30, -20);
            Label("LabelNext", c.transform, "", 40, -20);
            Label("LabelMax", c.transform, "MAX", 200).enabled = false;
            // Each row's buy button is named Button, so show calls it by parent path, such as
            // CartoucheEnlarge/Button, and it messages the shop panel itself.
            Sprite("Money", Button("Button", c.transform, s, "onClick" + items[i], "", 220).transform, "money", -50);
            // Rows slide in from 700 to the right.
            carts[i] = Slide(c, 700);
        }
        shop.cartoucheEnlarge = carts[0];
        shop.cartoucheFire = carts[1];
        shop.cartoucheGlue = carts[2];
        shop.cartoucheLife = carts[3];
        shop.cartoucheMultiball = carts[4];
        shop.cartoucheSaver = carts[5];
        shop.cartoucheShoot = carts[6];
        shop.btnBack = Back(s.transform, mgr);
        shop.btnRemove = Button("BtnRemove", s.transform, mgr, "onClickBtnRemove", "Remove ads", 0, -520);

        GameObject st = Panel("PanelSettings", r, HIDE);
        var settings = st.AddComponent<MenuSettings>();
        settings.chkVibration = Check("BtnVibration", st.transform, mgr, "toggleVibration", "Vibration", 200);
        settings.chkMusic = Check("BtnMusic", st.transform, mgr, "toggleMusic", "Music", 100);
        settings.chkSound = Check("BtnSound", st.transform, mgr, "toggleSound", "Sound", 0);
        settings.btnAbout = Button("BtnAbout", st.transform, mgr, "onClickBtnAbout", "About", 0, -150);
        Button("BtnFeedback", st.transform, mgr, "onClickBtnFeedback", "Feedback", 0, -250);
        settings.btnRestore = Button("BtnRestore", st.transform, mgr, "onClickBtnRestore", "Restore purchases", 0, -350);
        // The settings copy sends the same onClickBtnRemove as the shop's.
        GameObject removeAds = Button("BtnRemoveAds", st.transform, mgr, "onClickBtnRemove", "Remove ads", 0, -450);
        settings.btnBack = Back(st.transform, mgr);

        GameObject q = Panel("PanelQuit", r, HIDE);
        var quit = q.AddComponent<MenuQuit>();
        Label("Label", q.transform, "Quit the game?", 0, 200);
        quit.btnYes = Slide(Button("BtnQuitYes", q.transform, mgr, "onClickBtnQuitYes", "Yes", -150, 0));
        quit.btnNo = Slide(Button("BtnQuitNo", q.transform, mgr, "onClickBtnQuitNo", "No", 150, 0));
        quit.btnMoreGames = Slide(Button("BtnMoreGamesQuit", q.transform, mgr, "onClickBtnOtherGames", "More games", 0, -150));

        GameObject tp = Panel("PanelTips", r, HIDE);
        for (int i = 0; i < 10; i++)
            Label("LabelTip" + i, tp.transform, TextManager.GetText("tip" + i), 0, 400 - i * 90);
        tp.AddComponent<Tips>().btnBack = Back(tp.transform, mgr);

        Popup(r);

        var menu = mgr.AddComponent<ManagerMenu>();
        menu.panelHome = h;
        menu.panelMode = m;
        menu.panelPacks = p;
        menu.panelLevels = l;
        menu.panelShop = s;
        menu.panelSettings = st;
        menu.panelQuit = q;
        menu.panelTips = tp;
        // Fade returned the object, so the label component is fetched from it.
        menu.lblProgress = mode.lblProgress.GetComponent<UILabel>();
        menu.lblBestScoreArcade = mode.lblArcade.GetComponent<UILabel>();
        menu.listPacks = packs;
        menu.listLevels = levels;
        menu.btnRemoveAds = removeAds;
        menu.gpgsDialog = dialog;
        menu.labelConnectGooglePlus = gl[0];
        menu.labelAchievements = gl[1];
        menu.labelLeaderboards = gl[2];
        menu.labelQuest = gl[3];
        menu.labelGift = gl[4];
        menu.gpgsButton = home.btnGameCenter.GetComponent<GPGSButton>();
        menu.btnQuest = gift;
    }

    static UICheckbox Check(string name, Transform parent, GameObject receiver, string fn, string text, float y)
    {
        // No message and no target on the button: the checkbox itself sends fn to receiver.
        GameObject b = Button(name, parent, null, null, text, 0, y);
        var c = b.AddComponent<UICheckbox>();
        // State in the host prints the checkbox as on or off.
        c.checkSprite = Sprite("Checkmark", b.transform, "check", 150);
        c.eventReceiver = receiver;
        c.functionName = fn;
        return c;
    }

    static void Loading()
    {
        Transform r = Root(true);
        GameObject p = Panel("PanelLoading", r, 0);
        var l = p.AddComponent<Loading>();
        l.labelLoading = Label("LabelLoading", p.transform, "", 0, 0);
        l.spriteTips = Sprite("SpriteTips", p.transform, "", 0, -200);
        l.labelTip = Label("LabelTip", p.transform, "", 0, -300);
        // The same ten keys, tip0 to tip9, that the tips panel uses.
        l.tipsIds = new string[10];
        for (int i = 0; i < 10; i++)
            l.tipsIds[i] = "tip" + i;
    }
}
