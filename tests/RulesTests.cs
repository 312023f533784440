// The rules the jobs rest on: progress, stars, level files, the shop's counts and steps, bonus timing and icons,
// the arcade lines, the object pool, texts, the cloud merge and the quest label.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;
using Quest = AndroidPlugin.GameServices.Quests.Quest;

public class RulesTests
{
    [Fact]
    public void ProgressWrapsBetweenPacksReplayStepsBackAndTheLastPackEndsTheGame()
    {
        // Level 19 of pack 0 is "1 - 20", the last of the pack, with 25 bricks.
        using var p = new Play(Prefs(Progress(pack: 0, level: 19)));
        Assert.Contains("\"1 - 20\"", p.OpenLevel(1, 20));
        Assert.Equal(25, Bricks.Length);
        p.BreakAll();
        // Clearing it moves progress to (1, 0), the first level of the next pack, so a pack holds
        // 20 levels.
        Assert.Equal((1, 0), (V.getMaxPack(), V.getMaxLevel()));
        // Replay opens the same level with all 25 bricks again; Next after clearing it a second
        // time opens "2 - 1" with 30 bricks.
        p.Run("click BtnReset");
        Assert.Contains("\"1 - 20\"", p.Line("panel Panel_Hud", 30));
        Assert.Equal(25, Bricks.Length);
        p.BreakAll();
        p.Run("click BtnNext");
        Assert.Contains("\"2 - 1\"", p.Line("panel Panel_Hud", 30));
        Assert.Equal(30, Bricks.Length);

        // A second game in its own folder starts at "3 - 20"; clearing it and pressing Next
        // returns to the menu, where the mode panel says all levels are cleared, so there are
        // three packs.
        using var last = new Play(Prefs(Progress(pack: 2, level: 19)));
        last.OpenLevel(3, 20);
        last.BreakAll();
        last.Run("click BtnNext", "wait 30");
        Assert.Equal("scene: SceneMenu", last.Line("scene"));
        last.Run("click BtnPlay");
        Assert.Contains("[BtnChallenge \"Challenge\"] \"All levels cleared!\"", last.Line("panel PanelMode"));
    }

    [Fact]
    public void StarsAreKeptAtTheirBest()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // BreakAll breaks every brick that is not immortal, as a fireball would; winning with all
        // three lives gives 3 stars.
        p.BreakAll();
        Assert.Equal(3, V.getStars(0, 0));
        p.Run("click BtnReset", "wait 30");
        // Two lost balls leave one life, so the replay earns one star, yet the saved 3 stars of
        // level 1-1 stay.
        p.LoseBall();
        p.LoseBall();
        p.BreakAll();
        Assert.Contains("\"Good job!\" * [BtnNext", p.Line("panel PanelGoodJob"));
        Assert.Equal(3, V.getStars(0, 0));
        p.Run("click BtnMenuGoodJob", "wait 30", "click BtnPlay", "click BtnChallenge", "wait 30", "click Pack 1");
        // The levels screen shows a cleared level's saved stars after its number.
        Assert.Contains("[01 clear * * *] [02 current] [03 locked]", p.Line("panel PanelLevels", 30));
    }

    [Fact]
    public void LevelFileIsReadForPackAndLevel()
    {
        using var p = new Play(Prefs(Progress(pack: 2)));
        // OpenLevel counts from one, so this is pack 2, level 2: 30 bricks, and every brick with
        // life 1 is in the row at y 11.8.
        p.OpenLevel(2, 2);
        Assert.Equal(30, Bricks.Length);
        Assert.Equal(new[] { 11.8f }, Bricks.Where(b => b.GetComponent<Brick>().life == 1).Select(b => (float)Math.Round(b.transform.position.y, 1)).Distinct());
        p.Start();
        p.OpenLevel(3, 1);
        // Level 3-1 holds 2 immortal bricks drawn with the grey material; BreakAll leaves them
        // standing, yet the level still ends in Good job.
        var grey = Bricks.Where(b => b.GetComponent<Brick>().immortal).ToList();
        Assert.Equal(2, grey.Count);
        Assert.All(grey, b => Assert.Equal("brick_grey", b.GetComponent<Renderer>().material.name));
        p.BreakAll();
        Assert.Contains("panel PanelGoodJob", p.Show());
        p.Run("click BtnReset", "wait 30");
        // After a replay, the bricks idle in the pool and the bricks on the field add up to 50.
        Assert.Equal(50, G.spawnerBricks.objects.Count + Bricks.Length);
    }

    [Fact]
    public void ShopCountsAvailableUpgradesAndStopsAtTheLastStep()
    {
        using var p = new Play(Prefs(Progress(coins: 70)));
        // With 70 coins, the shop badge on home reads 7.
        Assert.Contains("[BtnShop \"Shop\" \"7\"]", p.Line("panel PanelHome"));
        // Three extra-life steps cost 60 coins in all, 70 down to 10; at step 3 the item shows MAX
        // and its button is gone, and the badge falls to 4.
        p.Run("click BtnShop", "wait 30", "click CartoucheLife/Button", "click CartoucheLife/Button", "click CartoucheLife/Button");
        Assert.Equal((10, 3), (V.getCoins(), V.shop_life));
        string shop = p.Line("panel PanelShop");
        Assert.Contains("\"Extra life\" \"MAX\" \"Multiball\"", shop);
        Assert.DoesNotContain("CartoucheLife/Button", shop);
        p.Run("click BtnBack");
        Assert.Contains("[BtnShop \"Shop\" \"4\"]", p.Line("panel PanelHome", 30));
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // Lives are 3 at start plus 3 bought, so 6.
        Assert.Equal("lives: 6", p.Line("lives"));
    }

    [Fact]
    public void ShopLevelsSetBonusesAndIconsGoInTheirOwnOrder()
    {
        // Shop levels in Progress order (enlarge fire glue life multiball saver shoot): glue 2,
        // life 1 and multiball 1; life 1 gives 4 lives.
        using var p = new Play(Prefs(Progress(shop: "0021100")));
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        Assert.Equal("lives: 4", p.Line("lives"));
        p.Drop(ManagerItems.types.BONUS_GLUE);
        p.Drop(ManagerItems.types.BONUS_FIRE);
        p.Drop(ManagerItems.types.BONUS_ENLARGE);
        // Icons lists the HUD icons in grid order: glue, fire and enlarge, the order they were
        // caught.
        Assert.Equal("blank_glue blank_fire blank_enlarge", Icons);
        // Fire turns every brick's collider into a trigger, and its end turns them back.
        Assert.True(G.isGlue && G.isFire && Bricks.All(b => b.GetComponent<Collider>().isTrigger));
        // Counting from the third drop: fire is gone by 260 frames, enlarge by 290, glue is still
        // on at 330 and gone by 350, so glue at shop level 2 outlasts enlarge at level 0.
        p.Run("wait 260");
        Assert.Equal("blank_glue blank_enlarge", Icons);
        Assert.False(G.isFire || Bricks.Any(b => b.GetComponent<Collider>().isTrigger));
        p.Run("wait 30");
        Assert.Equal("blank_glue", Icons);
        p.Run("wait 40");
        Assert.Equal("blank_glue", Icons);
        p.Run("wait 20");
        Assert.Equal("", Icons);
        Assert.False(G.isGlue);
        p.Drop(ManagerItems.types.BONUS_ENLARGE);
        // The check on Time.time proves the ball was lost within 4.5 seconds, so the lost ball,
        // not the timer, cleared the enlarge icon.
        float caught = Time.time;
        p.LoseBall();
        Assert.True(Time.time - caught < 4.5f);
        Assert.Equal("", Icons);
        p.Drop(ManagerItems.types.BONUS_MULTIBALL);
        // Multiball at shop level 1 gives 3 balls, where level 0 gives 2.
        Assert.Equal(3, G.var_balls);
    }

    // Sends the launched ball straight down at x from the paddle's centre; true when the paddle sends it back up.
    static bool Catches(Play p, float x)
    {
        // The Ball tag is on other objects too, so the first one with a Ball component is taken.
        GameObject ball = GameObject.FindGameObjectsWithTag("Ball").First(b => b.GetComponent<Ball>() != null);
        // The ball falls at 20 units a second from 4 above the paddle's rest height; after 30
        // frames, a y above -14.5 means the paddle sent it back up.
        ball.transform.position = new Vector3(G.player.transform.position.x + x, -10, -10);
        ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
        p.Run("wait 30");
        return ball.transform.position.y > -14.5f;
    }

    [Fact]
    public void EnlargedAndSmallPaddlesCatchWithinTheirDrawnWidth()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // Enlarged width 9 has a half width of 4.5, so 4.2 is inside and 5.2 outside; for the
        // small paddle the pair is 1.8 and 3.3.
        foreach (var (bonus, inside, outside) in new[] { (ManagerItems.types.BONUS_ENLARGE, 4.2f, 5.2f), (ManagerItems.types.MALUS_SMALL, 1.8f, 3.3f) })
        {
            p.Drop(bonus);
            // Tap launches the ball so it can be placed; the 120 frames let the bonus end before
            // the next one.
            p.Run("tap", "wait 1");
            Assert.True(Catches(p, inside));
            Assert.False(Catches(p, outside));
            p.Run("wait 120");
        }
        // Each of the two misses costs a life, so 3 - 2 = 1.
        Assert.Equal(1, G.var_life);
    }

    [Fact]
    public void ShootBulletsBreakBricks()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        p.Drop(ManagerItems.types.BONUS_SHOOT);
        // Escape pauses play 10 frames after the shoot bonus is caught, and the bullets keep their
        // heights over 30 frames.
        p.Run("wait 10", "key escape");
        string bullets = string.Join(" ", GameObject.FindGameObjectsWithTag("Bullet").Select(b => b.transform.position.y));
        p.Run("wait 30");
        Assert.Equal(bullets, string.Join(" ", GameObject.FindGameObjectsWithTag("Bullet").Select(b => b.transform.position.y)));
        p.Run("key escape", "wait 20");
        GameObject hit = null;
        // Each pass waits one frame until a bullet starts a brick disappearing, for at most 120
        // frames.
        for (int i = 0; i < 120 && hit == null; i++, p.Run("wait 1"))
            hit = Bricks.FirstOrDefault(b => b.GetComponent<Brick>().disappearing);
        // A brick that is still disappearing has not gone back into the brick pool.
        Assert.DoesNotContain(hit, G.spawnerBricks.objects);
        p.Run("wait 90");
        // Two bricks hit at 10 points each: score 20, and 10 - 2 = 8 bricks left.
        Assert.Equal((20, 8), (G.var_score, Bricks.Length));
    }

    [Fact]
    public void ArcadeLinesComeDownWarnAndEndTheGameAtTheBottom()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnArcade", "wait 30");
        float low = Bricks.Min(b => b.transform.position.y);
        // addLine moves every brick down by 1 and puts a new row at the top, y 15.8.
        G.addLine();
        Assert.Equal(low - 1, Bricks.Min(b => b.transform.position.y), 3);
        Assert.Contains(Bricks, b => Math.Abs(b.transform.position.y - 15.8f) < 0.01f);
        // Eight lines bring no warning; the ninth makes the walls and the arcade limit blink, and
        // alert music within 120 frames.
        for (int i = 1; i < 8; i++)
            G.addLine();
        Assert.False(G.wallLeft.blinking);
        G.addLine();
        Assert.True(G.wallLeft.blinking && G.limitArcade.GetComponent<Limit>().blinking);
        Assert.Equal("music: MusicAlert", p.Line("music", 120));
        // Clearing the bricks stops the blinking while play goes on.
        p.BreakAll(30);
        Assert.False(G.wallLeft.blinking);
        Assert.True(G.isPlaying);
        // Lines are added until play stops, at most 30; the lowest brick ends at 1.8, fourteen
        // steps below the top row (15.8 - 14 = 1.8).
        for (int i = 0; i < 30 && G.isPlaying; i++)
            G.addLine();
        Assert.Equal(1.8f, Bricks.Min(b => b.transform.position.y), 3);
        Assert.Contains("panel PanelSecondChance", p.Show(25));
    }

    [Fact]
    public void BallSentFromThePaddleIntoAWallItOverlapsComesBackIntoTheField()
    {
        using var p = new Play();
        // Drag 720 takes the paddle to the right edge; x 12.7 overlaps the wall at 12.5, the field
        // edge that Play.Fold also uses.
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30", "drag 720", "tap", "wait 1");
        GameObject ball = GameObject.FindGameObjectsWithTag("Ball").First(b => b.GetComponent<Ball>() != null);
        ball.transform.position = new Vector3(12.7f, -12, -10);
        ball.GetComponent<Rigidbody>().velocity = new Vector3(0, -20, 0);
        for (int i = 0; i < 120; i++)
        {
            p.Run("wait 1");
            // For 120 frames the ball must stay within -13 to 13, with no life lost.
            Assert.InRange(ball.transform.position.x, -13, 13);
        }
        Assert.Equal(3, G.var_life);
    }

    [Fact]
    public void SpawnerHandsOutEachCopyOnceAndANewOneWhenEmpty()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // A pool of its own with one preloaded coin: two dequeues give two different copies, and
        // the second comes out inactive.
        var pool = new Spawner { obj = G.coin, preloadNumber = 1 };
        pool.initialize();
        GameObject a = pool.dequeue(), b = pool.dequeue();
        Assert.NotSame(a, b);
        Assert.False(b.activeSelf);
        // a is enqueued twice and b is then destroyed: the next dequeue gives a only once, then a
        // new copy, since b is gone.
        pool.enqueue(a);
        pool.enqueue(a);
        pool.enqueue(b);
        UnityEngine.Object.DestroyImmediate(b);
        Assert.Same(a, pool.dequeue());
        GameObject c = pool.dequeue();
        Assert.True(c != null && c != a);
    }

    [Fact]
    public void TextFallsBackToItsKey()
    {
        Assert.Equal("Best score", TextManager.GetText("bestscore"));
        // A key with no text gives the key itself.
        Assert.Equal("no_such_text", TextManager.GetText("no_such_text"));
    }

    [Fact]
    public void CloudDataMergesTheFurtherProgressAndHigherValuesAndIgnoresABrokenRecord()
    {
        // The local record and the cloud snapshot are merged when the game starts: cloud progress
        // (1, 0) beats local (0, 5); coins 50 and best 80 are the higher; shop levels take each
        // item's higher (enlarge 1, fire 2); stars take each level's higher (max(3, 1) = 3 and
        // max(0, 2) = 2).
        using var p = new Play(Prefs(Progress(level: 5, coins: 50, best: 30, shop: "1000000", stars: "3")),
            ("snapshot-SNAPSHOT.bin", Progress(pack: 1, coins: 20, best: 80, shop: "0200000", stars: "12")));
        Assert.Equal((1, 0, 50, 80, 1, 2, 3, 2), (V.getMaxPack(), V.getMaxLevel(), V.getCoins(), V.getBestScoreArcade(), V.shop_enlarge, V.shop_fire, V.getStars(0, 0), V.getStars(0, 1)));
        // A snapshot with only coins and maxPack is loaded after the Play click, as the log after
        // the menu/play entry shows, but changes no value.
        File.WriteAllText(p.Data("snapshot-SNAPSHOT.bin"), "coins=999\nmaxPack=2\n");
        p.Run("click BtnPlay");
        Assert.Contains("[gpgs] snapshot SNAPSHOT loaded", p.Log.Split("[analytics] menu/play")[1]);
        Assert.Equal((1, 50), (V.getMaxPack(), V.getCoins()));
        // Passing through the shop writes the snapshot equal to the progress pref, holding the
        // merged values.
        p.Run("click BtnBack", "click BtnShop", "click BtnBack");
        string saved = File.ReadAllText(p.Data("snapshot-SNAPSHOT.bin"));
        Assert.Equal(PlayerPrefs.GetString("progress"), saved);
        Assert.Contains("maxPack=1\nmaxLevel=0\ncoins=50\nbest=80\n", saved);
    }

    [Fact]
    public void QuestLabelTellsTheTimeLeft()
    {
        // An upcoming quest ending in 2.5 days shows as "2 days"; a quests file also brings a
        // new-quests popup.
        using var p = new Play(("quests.json", "[{\"id\":\"q2\",\"name\":\"Later\",\"state\":\"STATE_UPCOMING\",\"endTimeStamp\":"
            + MenuHome.DateTimeToUnixTimestamp(DateTime.UtcNow.AddDays(2.5)) + "}]"));
        Assert.Contains("[BtnQuest \"2 days before end of quest / 'Later'\"]", p.Line("panel PanelHome"));
        Assert.Equal("panel Popup: \"New quests available\"", p.Line("panel Popup", 30));
        // Units round down to the largest whole unit, singular for 1: 36 hours gives 1 day, 3
        // hours 1 minute gives 3 hours, 90 seconds gives 1 minute and 30.5 seconds gives 30
        // seconds.
        foreach (var (left, label) in new[] { (36.0 * 3600, "1 day"), (3 * 3600 + 60, "3 hours"), (90, "1 minute"), (30.5, "30 seconds") })
        {
            // CurrentQuest is static; the Play constructor sets it to null so quests from earlier
            // tests do not carry over.
            MenuHome.CurrentQuest = new Quest { name = "Q", state = Quest.State.STATE_ACCEPTED, endTimeStamp = MenuHome.DateTimeToUnixTimestamp(DateTime.UtcNow.AddSeconds(left)) };
            Assert.Contains("[BtnQuest \"" + label + " before end of quest / 'Q'\"]", p.Line("panel PanelHome", 1));
        }
        // A quest that ended a second ago removes the button and clears CurrentQuest.
        MenuHome.CurrentQuest = new Quest { name = "Q", state = Quest.State.STATE_ACCEPTED, endTimeStamp = MenuHome.DateTimeToUnixTimestamp(DateTime.UtcNow.AddSeconds(-1)) };
        Assert.DoesNotContain("BtnQuest", p.Show(1));
        Assert.Null(MenuHome.CurrentQuest);
    }

    [Fact]
    public void PlayGamesLabelsInPlayFollowTheSignIn()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnArcade", "wait 30");
        var ui = ManagerUI.Instance;
        // Play Games is signed in at first, so both labels read Disconnect and the arcade button
        // uses the gpgs_on texture.
        Assert.Equal(("Disconnect", "Disconnect", "gpgs_on"), (ui.labelConnectGooglePlus.text, ui.labelConnectGooglePlusArcade.text, ui.gpgsButtonArcade.background.mainTexture.name));
        for (int i = 0; i < 3; i++)
            p.LoseBall();
        p.Run("click BtnAdsNo", "wait 30", "click GPGSButton", "wait 30");
        Assert.StartsWith("panel GPGSDialogArcade: [BtnConnect \"Disconnect\"]", p.Line("panel GPGSDialogArcade"));
        // Two gift clicks send one gift; the second brings the popup about the hourly limit.
        p.Run("click BtnSendGift", "click BtnSendGift");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Log, "gift sent"));
        Assert.Equal("panel Popup: \"You can only send a gift once every hour !\"", p.Line("panel Popup", 60));
        // Disconnecting sets both labels to Connect and the texture to gpgs_off, and greys the
        // gift label.
        p.Run("click BtnConnect");
        Assert.Equal(("Connect", "Connect", "gpgs_off"), (ui.labelConnectGooglePlus.text, ui.labelConnectGooglePlusArcade.text, ui.gpgsButtonArcade.background.mainTexture.name));
        Assert.Equal(Color.gray, ui.labelGiftArcade.color);
    }
}
