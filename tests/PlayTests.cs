// Playing: a won level, lost lives, the second chance, arcade, bonuses, coins and pause.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static Play;

public class PlayTests
{
    [Fact]
    public void LevelIsWon()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // Level 1-1 has 10 bricks in one row at 13.8; the third argument compares to 3 decimals,
        // so float rounding in 15.8 - 2 does not matter.
        Assert.Equal(10, Bricks.Length);
        Assert.All(Bricks, b => Assert.Equal(15.8f - 2, b.transform.position.y, 3));
        p.Run("tap", "wait 5");
        Assert.DoesNotContain("on the paddle", p.Line("ball"));
        // Rally plays until the level ends; 100 points are 10 bricks at 10 each, as the shoot
        // test's 20 points for two bricks also shows.
        p.Rally(() => !G.isPlaying);
        Assert.Equal(100, G.var_score);
        string s = p.Show(250);
        // Stars are the lives left, capped at 3: three lives give " * * *" and one life " *", each
        // star adding a space and an asterisk to the panel line.
        int stars = Math.Min(G.var_life, 3);
        Assert.Contains("panel PanelGoodJob: \"Good job!\"" + string.Concat(Enumerable.Repeat(" *", stars)) + " [BtnNext \"Next\"] [BtnReset \"Replay\"] [BtnMenuGoodJob \"Menu\"]", s);
        // getStars and getMaxLevel count from zero, so (0, 0) is level 1-1, and max level 1 is "1
        // - 2", which Next opens.
        Assert.Equal(stars, V.getStars(0, 0));
        Assert.Equal(1, V.getMaxLevel());
        p.Run("click BtnNext");
        Assert.Contains("\"1 - 2\"", p.Line("panel Panel_Hud", 30));
        Assert.Equal("bricks: 5", p.Line("bricks"));
        // Start reruns the game on the same data folder, so the mode panel showing "1 - 2" proves
        // the progress was saved.
        p.Start();
        Assert.Contains("\"1 - 2\"", p.Run("click BtnPlay", "show"));
    }

    [Fact]
    public void LivesRunOutAndTheFailPanelShows()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // LoseBall launches the ball, drags the paddle to screen x 700, waits until a life is gone
        // (up to 600 frames), then waits 25 frames for the panels.
        p.LoseBall();
        Assert.Equal("lives: 2", p.Line("lives"));
        // Each life is an active icon under gridLife, so two icons must be left after one ball is
        // lost from three lives.
        Assert.Equal(2, ManagerUI.Instance.gridLife.transform.Cast<Transform>().Count(t => t.gameObject.activeSelf));
        // Line matches by prefix, so it finds a line only when a new ball rests at 0.0, -14.5, the
        // start spot on the paddle.
        Assert.EndsWith("on the paddle", p.Line("ball: 0.0 -14.5"));
        p.LoseBall();
        p.LoseBall();
        // The third lost ball ends play from three lives; the achievement is checked in the
        // services' log.
        Assert.False(G.isPlaying);
        Assert.Contains("[gpgs] achievement unlocked achievement7", p.Log);
        Assert.Equal("panel PanelSecondChance: \"Watch a video to go on with one life?\" [BtnAdsYes \"Yes\"] [BtnAdsNo \"No\"]", p.Line("panel PanelSecondChance"));
        p.Run("click BtnAdsNo");
        // Refusing the second chance leads, after 30 frames, to the fail panel with a banner; its
        // Shop button opens the shop with the current coin count first.
        Assert.StartsWith("panel PanelFailChallenge: \"Level failed\" [BtnResetChallenge \"Retry\"] [BtnShop \"Shop\"] [BtnMenu \"Menu\"]", p.Line("panel PanelFailChallenge", 30));
        Assert.Equal("banners: 1", p.Line("banners"));
        p.Run("click BtnShop");
        Assert.StartsWith("panel PanelShop: \"" + V.getCoins() + "\" \"Enlarge\"", p.Line("panel PanelShop", 30));
    }

    [Fact]
    public void SecondChanceYesGoesOnWithOneLife()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        for (int i = 0; i < 3; i++)
            p.LoseBall();
        p.Run("click BtnAdsYes", "wait 30");
        // Yes plays a rewarded video, which the ads service logs as finished, and play goes on
        // unpaused with one life and a ball on the paddle.
        Assert.Contains("[ads] video rewardedVideoZone: finished", p.Log);
        Assert.True(G.isPlaying && !G.pause);
        Assert.Equal("lives: 1", p.Line("lives"));
        Assert.EndsWith("on the paddle", p.Line("ball: 0.0 -14.5"));
        Assert.DoesNotContain("PanelSecondChance", p.Show());
        p.LoseBall();
        // unityAdsRetrys counts the chances used; after one use, losing that last life offers the
        // second chance again.
        Assert.Equal(1, G.unityAdsRetrys);
        Assert.Contains("PanelSecondChance", p.Show());
    }

    [Fact]
    public void ArcadeGameOverKeepsANewBestAndNotALowerScore()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnArcade", "wait 30");
        Assert.Contains("\"Arcade\"", p.Line("panel Panel_Hud"));
        // Arcade rows start above 12.5; lineCameDown is true once any brick is below 12.5, that
        // is, once a new row has pushed the field down.
        Func<bool> lineCameDown = () => Bricks.Any(b => b.transform.position.y < 12.5f);
        Assert.False(lineCameDown());
        p.Rally(() => G.var_score >= 100 && lineCameDown());
        Assert.True(G.var_score >= 100 && lineCameDown());
        // Arcade lives are not fixed here, so balls are lost until play stops rather than a set
        // number of times.
        while (G.isPlaying)
            p.LoseBall();
        int score = G.var_score;
        p.Run("click BtnAdsNo");
        // A score above the saved best shows "New best score!" and a Share button, and
        // getBestScoreArcade takes the score at once.
        Assert.StartsWith("panel PanelGameOver: \"Game over\" \"" + score + "\" \"New best score!\" [BtnShare \"Share\"] [BtnRetryArcade \"Retry\"] [BtnMenu \"Menu\"]", p.Line("panel PanelGameOver", 30));
        Assert.Equal(score, V.getBestScoreArcade());
        p.Run("click BtnShare");
        Assert.Contains("[share] I scored " + score + " points in arcade mode.", p.Log);
        p.Run("click BtnRetryArcade", "wait 30");
        Assert.True(G.isPlaying);
        Assert.Equal("score: 0", p.Line("score"));
        // After Retry, three lost balls end a game with fewer points; the panel then shows the
        // kept best and a Shop button instead.
        for (int i = 0; i < 3; i++)
            p.LoseBall();
        p.Run("click BtnAdsNo");
        Assert.True(G.var_score < score);
        Assert.Contains("\"" + G.var_score + "\" \"Best score : " + score + "\" [BtnShop \"Shop\"]", p.Line("panel PanelGameOver", 30));
        Assert.Equal(score, V.getBestScoreArcade());
        p.Run("key escape", "wait 30");
        Assert.Equal("scene: SceneMenu", p.Line("scene"));
        // After a restart, the mode panel still shows the higher score, so the lower one never
        // replaced it on disk.
        p.Start();
        Assert.Contains("\"Best score : " + score + "\"", p.Run("click BtnPlay", "show"));
    }

    [Fact]
    public void BonusesAndMalusesActAndTheirIconsGoWhenTheyEnd()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // Drop places an item over the paddle at y -11 and waits 30 frames; HUD icons appear in
        // the order caught.
        p.Drop(ManagerItems.types.BONUS_ENLARGE);
        p.Drop(ManagerItems.types.MALUS_INVERSE);
        Assert.Equal("bonus: blank_enlarge blank_inverse", p.Line("bonus"));
        // Enlarge takes the paddle from its normal width of 6 to 9, compared to 2 decimals.
        Assert.Equal(9, G.player.width, 2);
        Assert.True(G.player.inversed);
        p.Drop(ManagerItems.types.MALUS_RENFORCE);
        // After MALUS_RENFORCE, every brick of level 1-1 has life 1.
        Assert.All(Bricks, b => Assert.Equal(1, b.GetComponent<Brick>().life));
        p.Drop(ManagerItems.types.BONUS_MULTIBALL);
        Assert.Equal(2, G.var_balls);
        p.Drop(ManagerItems.types.BONUS_SAVER);
        Assert.True(G.saver.activeSelf);
        // After 300 frames, every timed effect has ended: no icons, width back to 6, controls no
        // longer inverted.
        p.Run("wait 300");
        Assert.Equal("bonus: none", p.Line("bonus"));
        Assert.Equal(6, G.player.width, 2);
        Assert.False(G.player.inversed);
    }

    [Fact]
    public void CaughtCoinIsSaved()
    {
        using var p = new Play();
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // Drop(null) takes a coin from the coin pool; the HUD shows "+1", and a restart shows the
        // coin was saved.
        p.Drop(null);
        Assert.Equal("coins: 1", p.Line("coins"));
        Assert.Contains("\"+1\"", p.Line("panel Panel_Hud"));
        p.Start();
        Assert.Equal(1, V.getCoins());
    }

    [Fact]
    public void PauseAndResume()
    {
        using var p = new Play();
        // A second click on BtnPause 5 frames after the first leaves play running, as the ball
        // moving over the next 5 frames shows.
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30", "tap", "wait 10", "click BtnPause", "wait 5", "click BtnPause", "wait 25");
        Assert.NotEqual(p.Line("ball"), p.Line("ball", 5));
        p.Run("click BtnPause");
        Assert.Equal("panel PanelPause: \"Pause\" [BtnResume \"Resume\"] [BtnResetChallenge \"Restart\"] [BtnMenu \"Menu\"]", p.Line("panel PanelPause", 25));
        Assert.Equal("music: MusicPause", p.Line("music"));
        Assert.Equal("banners: 1", p.Line("banners"));
        string ball = p.Line("ball");
        // While paused, the ball stays in the same place over 60 frames, and the pause music and a
        // banner are on.
        Assert.Equal(ball, p.Line("ball", 60));
        p.Run("click BtnResume");
        Assert.DoesNotContain("PanelPause", p.Show(25));
        Assert.Equal("music: MusicIngame", p.Line("music"));
        Assert.Equal("banners: none", p.Line("banners"));
        // Resume restores the game music, removes the banner and sets the ball moving again.
        Assert.NotEqual(ball, p.Line("ball", 5));
        // The host's pause command saves the snapshot at least once; resume then opens the pause
        // panel and saves nothing more, so the count is unchanged.
        p.Run("pause");
        int saves = Regex.Matches(p.Log, "snapshot SNAPSHOT saved").Count;
        Assert.True(saves > 0);
        p.Run("resume");
        Assert.Contains("PanelPause", p.Show(25));
        Assert.Equal(saves, Regex.Matches(p.Log, "snapshot SNAPSHOT saved").Count);
        ball = p.Line("ball");
        // Escape on the pause panel resumes play.
        p.Run("key escape");
        Assert.DoesNotContain("PanelPause", p.Show(25));
        Assert.NotEqual(ball, p.Line("ball", 5));
        // Escape pressed once and then held for 30 frames must leave the game paused, so a held
        // key counts as one press.
        Input.FeedKeyDown(KeyCode.Escape);
        for (int i = 0; i < 30; i++, Input.FeedKeyHeld(KeyCode.Escape))
            p.Run("wait 1");
        Assert.True(G.pause);
        p.Run("click BtnResetChallenge", "wait 30");
        // Restart gives a fresh 1-1: score 0, 10 bricks and the ball on the paddle.
        Assert.True(G.isPlaying && !G.pause && G.var_score == 0);
        Assert.Equal("bricks: 10", p.Line("bricks"));
        Assert.EndsWith("on the paddle", p.Line("ball"));
    }
}
