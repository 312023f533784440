// The play scene: the field (walls, paddle, saver net, bricks' parent), the templates, the HUD and the end-of-game panels.
using UnityEngine;

static partial class Scenes
{
    // The field: x from -13 to 13 between the side walls, bricks from y 15.8 down, the paddle at y -15, a ball is lost below -21.
    const float WALL_X = 13.5f, CAMERA_Y = -2;

    /// <summary>
    /// An object with a w by h box collider, 40 deep in z so it still reaches the ball's collider
    /// set at z 10; render false leaves out the renderer.
    /// </summary>
    static GameObject Box(string name, Transform parent, float x, float y, float w, float h, string tag = null, bool render = true)
    {
        GameObject g = Obj(name, parent, x, y, tag);
        g.AddComponent<BoxCollider>().size = new Vector3(w, h, 40);
        if (render) g.AddComponent<Renderer>();
        return g;
    }

    /// <summary>
    /// One blank material per name, in the order given.
    /// </summary>
    static Material[] Materials(params string[] names)
    {
        var m = new Material[names.Length];
        for (int i = 0; i < m.Length; i++)
            m[i] = new Material(names[i]);
        return m;
    }

    /// <summary>
    /// Numbered("lightning", 3) gives lightning0, lightning1 and lightning2.
    /// </summary>
    static Material[] Numbered(string name, int count)
    {
        var names = new string[count];
        for (int i = 0; i < count; i++)
            names[i] = name + i;
        return Materials(names);
    }

    static Rigidbody Body(GameObject g, bool kinematic)
    {
        var b = g.AddComponent<Rigidbody>();
        b.isKinematic = kinematic;
        return b;
    }

    /// <summary>
    /// Needs a BoxCollider already on g, as every Box has.
    /// </summary>
    static GameObject Trigger(GameObject g)
    {
        g.GetComponent<BoxCollider>().isTrigger = true;
        Body(g, true);
        return g;
    }

    /// <summary>
    /// Two scale tweens in this order: a pop from 1.5 back to 1, then one that stays at 1; both
    /// start disabled.
    /// </summary>
    static UILabel Score(string name, Transform parent, float x, float y)
    {
        UILabel l = Label(name, parent, "0", x, y);
        Tween<TweenScale>(l.gameObject, new Vector3(1.5f, 1.5f, 1), Vector3.one);
        Tween<TweenScale>(l.gameObject, Vector3.one, Vector3.one);
        return l;
    }

    /// <summary>
    /// The availability label and badge start hidden here.
    /// </summary>
    static GameObject ShopButton(Transform parent, GameObject mgr)
    {
        GameObject b = Button("BtnShop", parent, mgr, "onClickBtnShop", "Shop", 150, -200);
        Label("LabelAvailable", b.transform, "", 90, 30).enabled = false;
        Sprite("SpriteAvailable", b.transform, "badge", 90, 30, false);
        return b;
    }

    static void Play()
    {
        // Tagged MainCamera, so Camera.main, which Game.ScreenX reads, is this field camera.
        GameObject cam = Obj("Main Camera", null, 0, 0, "MainCamera");
        cam.transform.position = new Vector3(0, CAMERA_Y, -100);
        var c = cam.AddComponent<Camera>();
        c.orthographic = true;
        // An orthographic size of 22 shows 22 units above and below y -2, from -24 to 20.
        c.orthographicSize = 22;
        cam.AddComponent<ManagerCamera>();
        cam.AddComponent<FPSDisplay>();
        // No renderer; pushed to z 50, behind the field, with the camera at z -100.
        Box("Background", null, 0, CAMERA_Y, 200, 200, null, false).transform.position = new Vector3(0, CAMERA_Y, 50);

        // Root(false): this scene's UI camera leaves the MainCamera tag to the field camera.
        Transform r = Root(false);
        GameObject ui = Obj("ManagerUI");
        GameObject game = Obj("ManagerGame");
        Obj("ManagerShop").AddComponent<ManagerShop>();
        Transform prefabs = Prefabs();

        GameObject hud = Panel("Panel_Hud", r, 0);
        Transform ht = hud.transform;
        Label("TitleScore", ht, "Score", -250, 600);
        UILabel score = Score("LblScore", ht, -250, 560);
        UISprite titleCoins = Sprite("TitleCoins", ht, "coin", 200, 600);
        UILabel coins = Score("LblCoins", ht, 250, 560);
        UILabel mode = Label("LblMode", ht, "", 0, 600);
        Button("BtnPause", ht, ui, "togglePause", "Pause", 0, 520);
        GameObject lives = Obj("GridLife", ht, -330, -600);
        var gridLife = lives.AddComponent<UIGrid>();
        gridLife.cellWidth = 40;
        // Six life icons, 40 pixels apart on the grid.
        for (int i = 0; i < 6; i++)
            Sprite("Life", lives.transform, "life");
        GameObject bonus = Obj("GridItems", ht, -330, 480);
        var gridItems = bonus.AddComponent<UIGrid>();
        gridItems.cellWidth = 50;
        UISprite limit = Sprite("LimitArcade", ht, "limit", 0, -100);
        limit.gameObject.AddComponent<Limit>();
        UILabel labelCoin = Label("LabelCoin", ht, "+1", 0, -400);
        // Starts transparent, so show leaves the '+1' out until it fades in.
        labelCoin.color.a = 0;
        Tween<TweenPosition>(labelCoin.gameObject, new Vector3(0, -400, 0), new Vector3(0, -300, 0));
        // Two TweenAlpha components, both from 0; the second, fetched by index, becomes the
        // fade-out, 1 to 0 after half a second.
        Fade(Fade(labelCoin.gameObject));
        TweenAlpha fadeOut = labelCoin.GetComponents<TweenAlpha>()[1];
        fadeOut.from = 1;
        fadeOut.to = 0;
        fadeOut.delay = 0.5f;
        Popup(ht);
        UILabel[] gl, ga;
        // One dialog for the challenge panels and one for arcade, each handing back its five
        // labels in Dialog's order.
        GPGSDialog dialog = Dialog("GPGSDialog", ht, ui, out gl);
        GPGSDialog dialogArcade = Dialog("GPGSDialogArcade", ht, ui, out ga);

        // The slider at y 400 holds the end panels, each parked at x -2000 until moved.
        GameObject slider = Panel("Slider", r, 0, 400);
        Transform sl = slider.transform;
        GameObject pause = Panel("PanelPause", sl, HIDE);
        Label("Label", pause.transform, "Pause", 0, 200);
        Button("BtnResume", pause.transform, ui, "togglePause", "Resume", 0, 50);
        // The pause panel's Restart sends the same message as the failed panel's Retry.
        Button("BtnResetChallenge", pause.transform, game, "onClickBtnResetChallenge", "Restart", 0, -50);
        Button("BtnMenu", pause.transform, game, "onClickBtnMenu", "Menu", 0, -150);

        GameObject good = Panel("PanelGoodJob", sl, HIDE);
        Label("Label", good.transform, "Good job!", 0, 200);
        for (int i = 1; i <= 3; i++)
        {
            // Stars at x -120, 0 and 120 grow from nothing with delays of 0.3, 0.6 and 0.9
            // seconds, each calling star1, star2 or star3 on ManagerUI's object when done.
            var t = Tween<TweenScale>(Sprite("Star" + i, good.transform, "star", i * 120 - 240, 80).gameObject, Vector3.zero, Vector3.one);
            t.delay = i * 0.3f;
            t.eventReceiver = ui;
            t.callWhenFinished = "star" + i;
        }
        Button("BtnNext", good.transform, game, "onClickBtnNext", "Next", 0, -50);
        Button("BtnReset", good.transform, game, "onClickBtnReset", "Replay", 0, -150);
        Button("BtnMenuGoodJob", good.transform, game, "onClickBtnMenuGoodJob", "Menu", 0, -250);

        GameObject over = Panel("PanelGameOver", sl, HIDE);
        Transform ot = over.transform;
        Label("Label", ot, "Game over", 0, 250);
        Label("Lbl_Score", ot, "", 0, 150);
        Label("Lbl_BestScore", ot, "", 0, 80);
        Button("BtnShare", ot, game, "onClickBtnShareArcade", "Share", -150, -200);
        GameObject shopArcade = ShopButton(ot, game);
        Button("BtnRetryArcade", ot, game, "onClickBtnRetryArcade", "Retry", 0, -50);
        Button("BtnMenu", ot, game, "onClickBtnMenu", "Menu", 0, -300);
        GPGSButton gpgsArcade = GpgsButton(ot, dialogArcade, 250, -300);

        GameObject fail = Panel("PanelFailChallenge", sl, HIDE);
        Transform ft = fail.transform;
        Label("Label", ft, "Level failed", 0, 250);
        Button("BtnResetChallenge", ft, game, "onClickBtnResetChallenge", "Retry", 0, -50);
        GameObject shopChallenge = ShopButton(ft, game);
        Button("BtnMenu", ft, game, "onClickBtnMenu", "Menu", 0, -300);
        GPGSButton gpgs = GpgsButton(ft, dialog, 250, -300);

        GameObject second = Panel("PanelSecondChance", sl, HIDE);
        Label("Label", second.transform, "Watch a video to go on with one life?", 0, 200);
        // Both answers go to ManagerUI's object, not to ManagerGame's.
        Button("BtnAdsYes", second.transform, ui, "onClickBtnAdsYes", "Yes", -150, 0);
        Button("BtnAdsNo", second.transform, ui, "onClickBtnAdsNo", "No", 150, 0);

        var items = Obj("ManagerItems").AddComponent<ManagerItems>();
        // Nine materials each, the two lists in matching order.
        items.materialsIG = Materials("item_multiball", "item_fire", "item_enlarge", "item_small", "item_glue", "item_saver", "item_inverse", "item_shoot", "item_renforce");
        items.materialsHUD = Materials("blank_multiball", "blank_fire", "blank_enlarge", "blank_small", "blank_glue", "blank_filet", "blank_inverse", "blank_shoot", "blank_renforce");
        Obj("ManagerLevels").AddComponent<ManagerLevels>();

        var walls = new Limit[2];
        for (int i = 0; i < 2; i++)
        {
            // Walls 1 wide at x ±13.5, so their inner faces are at ±13; at 48 tall around y -2,
            // they span y -26 to 22.
            GameObject w = Box(i == 0 ? "WallLeft" : "WallRight", null, i == 0 ? -WALL_X : WALL_X, CAMERA_Y, 1, 48, "Wall");
            w.AddComponent<UISprite>();
            walls[i] = w.AddComponent<Limit>();
        }
        // 28 wide at y 17.5, reaching x ±14 over both walls' outer edges.
        Box("WallTop", null, 0, 17.5f, 2 * WALL_X + 1, 1, "Wall");

        // The paddle's own box is its base width (Player.recalculateWidth); the ball, items and coins meet the
        // container's box, which Enlarge and Small scale, and the paddle's body hands their messages to Player.
        GameObject pl = Box("Player", null, 0, -15, 6, 1, "Player");
        pl.GetComponent<BoxCollider>().enabled = false;
        Body(pl, true);
        Transform pt = pl.transform;
        var player = pl.AddComponent<Player>();
        player.container = Box("Container", pt, 0, 0, 6, 1, "Player");
        // The end markers sit 3 units to either side, half the base width of 6, each with a trail.
        player.player_left = Obj("PlayerLeft", pt, 3);
        player.player_left.AddComponent<TrailRenderer>();
        player.player_right = Obj("PlayerRight", pt, -3);
        player.player_right.AddComponent<TrailRenderer>();
        player.lightning1 = Obj("Lightning1", pt);
        player.lightning2 = Obj("Lightning2", pt);
        foreach (GameObject g in new[] { player.lightning1, player.lightning2 })
        {
            g.AddComponent<Renderer>();
            var l = g.AddComponent<Lightning>();
            // Ten frames for each strip, lightning0 to lightning9.
            l.materials = Numbered("lightning", 10);
            l.materialstick = Numbered("lightning_stick", 10);
        }
        // The same two wall objects that ManagerGame gets as Limits below.
        player.left = walls[0].gameObject;
        player.right = walls[1].gameObject;

        // 27 wide at y -17.5, between the paddle at -15 and the loss line at -21; its box draws
        // nothing, and the Net child renders.
        GameObject saver = Box("Saver", null, 0, -17.5f, 2 * WALL_X, 0.5f, null, false);
        var net = saver.AddComponent<Saver>();
        net._renderer = Obj("Net", saver.transform);
        net._renderer.AddComponent<Renderer>();

        // A template under the inactive holder, with a non-kinematic body.
        GameObject ball = Obj("Ball", prefabs, 0, 0, "Ball");
        Body(ball, false);
        var b = ball.AddComponent<Ball>();
        b._player = pl;
        // The child collider carries the Ball tag without a Ball component, and sits 10 units
        // deeper in z.
        b._collider = Box("Collider", ball.transform, 0, 0, 1, 1, "Ball", false);
        b._collider.transform.localPosition = new Vector3(0, 0, 10);
        b._renderer = Obj("Renderer", ball.transform);
        b._renderer.AddComponent<Renderer>();
        b._renderer.AddComponent<TrailRenderer>();
        b._rendererfire = Obj("RendererFire", ball.transform);
        b._rendererfire.AddComponent<Renderer>();

        // Scaling the unit box makes each brick's collider 2.5 by 0.9; the Cube tag is what show
        // counts as bricks.
        GameObject brick = Box("Brick", prefabs, 0, 0, 1, 1, "Cube");
        brick.transform.localScale = new Vector3(2.5f, 0.9f, 1);
        brick.AddComponent<Brick>();
        GameObject item = Trigger(Box("Item", prefabs, 0, 0, 1.5f, 1.5f, "Item"));
        item.AddComponent<Item>();
        GameObject coin = Trigger(Box("Coin", prefabs, 0, 0, 1.5f, 1.5f, "Coin"));
        coin.AddComponent<ParticleSystem>();
        coin.AddComponent<Coin>();
        GameObject boom = Obj("Boom", prefabs);
        boom.AddComponent<ParticleSystem>();
        boom.AddComponent<Boom>();
        // Turned half a turn about z.
        GameObject bullet = Trigger(Box("Bullet", prefabs, 0, 0, 0.3f, 1, "Bullet"));
        bullet.transform.localRotation = Quaternion.Euler(0, 0, 180);
        bullet.AddComponent<Bullet>();
        UISprite icon = Sprite("BonusIcon", prefabs, "");

        var mu = ui.AddComponent<ManagerUI>();
        mu.lblScore = score;
        mu.lblCoins = coins;
        mu.lblMode = mode;
        // The title label's result was not kept, so it is found by name among the HUD's children.
        mu.titleScore = ht.FindChild("TitleScore").GetComponent<UILabel>();
        mu.titleCoins = titleCoins;
        mu.gridLife = gridLife;
        mu.gridItems = gridItems;
        mu.spriteItem = icon;
        mu.slider = slider.GetComponent<UIPanel>();
        mu.panelPause = pause.GetComponent<UIPanel>();
        mu.panelGoodJob = good.GetComponent<UIPanel>();
        mu.panelGameOver = over.GetComponent<UIPanel>();
        mu.panelFailChallenge = fail.GetComponent<UIPanel>();
        mu.panelSecondChance = second.GetComponent<UIPanel>();
        mu.btnShopChallenge = shopChallenge;
        mu.btnShopArcade = shopArcade;
        // gl and ga hold connect, achievements, leaderboards, quests and gift at 0 to 4.
        mu.labelConnectGooglePlus = gl[0];
        mu.labelAchievements = gl[1];
        mu.labelLeaderboards = gl[2];
        mu.labelQuest = gl[3];
        mu.labelGift = gl[4];
        mu.gpgsButton = gpgs;
        mu.labelConnectGooglePlusArcade = ga[0];
        mu.labelAchievementsArcade = ga[1];
        mu.labelLeaderboardsArcade = ga[2];
        mu.labelQuestArcade = ga[3];
        mu.labelGiftArcade = ga[4];
        mu.gpgsButtonArcade = gpgsArcade;

        var mg = game.AddComponent<ManagerGame>();
        mg.item = item;
        mg.extra = ball;
        mg.player = player;
        mg.saver = saver;
        mg.coin = coin;
        mg.brick = brick;
        mg.boom = boom;
        mg.bullet = bullet;
        mg.wallLeft = walls[0];
        mg.wallRight = walls[1];
        mg.materials = Materials("brick0", "brick1", "brick2", "brick3", "brick_grey");
        // An empty object at the origin for the bricks to hang from.
        mg.level = Obj("Level");
        mg.limitArcade = limit;
        mg.labelCoin = labelCoin;
    }
}
