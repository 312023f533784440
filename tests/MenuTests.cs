// The menu: home, mode, packs and levels, the loading screen, tips, about and the quit dialog.
using System.Linq;
using Xunit;
using static Play;

public class MenuTests
{
    [Fact]
    public void MenuOpensWithItsMusic()
    {
        // No files are passed, so the game starts on an empty data folder with no saved progress,
        // the state the other menu tests compare against.
        using var p = new Play();
        // Show runs "wait 0" and then "show", so these checks read the first screen dump; Contains
        // finds each line anywhere in it, whatever the order.
        string s = p.Show();
        Assert.Contains("scene: SceneMenu", s);
        Assert.Contains("panel PanelHome: [Logo \"Breakout\"] [BtnPlay \"Play\"] [BtnShop \"Shop\"] [BtnMoreGames \"More games\"]", s);
        Assert.Contains("music: MusicMenu", s);
        Assert.Contains("banners: none", s);
    }

    [Fact]
    public void PlayShowsProgressAndArcadeBest()
    {
        // The saved record counts from zero and the mode panel from one, so pack 1 and level 2
        // show as "2 - 3"; the arcade best of 120 is printed unchanged.
        using var p = new Play(Prefs(Progress(pack: 1, level: 2, best: 120)));
        p.Run("click BtnPlay");
        Assert.Equal("panel PanelMode: [BtnChallenge \"Challenge\"] \"2 - 3\" [BtnArcade \"Arcade\"] \"Best score : 120\" [BtnTips \"Tips\"] [BtnBack \"Back\"]", p.Line("panel PanelMode"));
        Assert.Equal("banners: 0", p.Line("banners"));
    }

    [Fact]
    public void ChallengeOnAFirstStartOpensLevelOne()
    {
        using var p = new Play();
        // With no saved progress, Challenge skips the packs and levels screens; the 30 frames let
        // the level load before the HUD and ball are read.
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        Assert.Equal("panel Panel_Hud: \"Score\" \"0\" \"0\" \"1 - 1\" [BtnPause \"Pause\"]", p.Line("panel Panel_Hud"));
        Assert.Equal("ball: 0.0 -14.5 (screen x 360.0) on the paddle", p.Line("ball"));
    }

    [Fact]
    public void ChallengeOpensAPackAndALevelAndRefusesLockedOnes()
    {
        using var p = new Play(Prefs(Progress(pack: 1, level: 2)));
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        // Line waits 30 frames, then returns the first dump line that starts with the prefix; with
        // maxPack 1, pack 1 is clear, pack 2 current and pack 3 locked.
        Assert.Equal("panel PanelPacks: [BtnBack \"Back\"] [Pack 1 clear] [Pack 2 current] [Pack 3 locked]", p.Line("panel PanelPacks", 30));
        p.Run("click Pack 3");
        Assert.Equal("panel Popup: \"Pack locked\"", p.Line("panel Popup", 60));
        Assert.Contains("panel PanelPacks", p.Show());
        // Level buttons are named by two-digit numbers, as in Play.OpenLevel; with maxLevel 2,
        // level 03 is current and 04 is still locked.
        p.Run("wait 200", "click Pack 2", "wait 30", "click 04");
        Assert.Equal("panel Popup: \"Level locked\"", p.Line("panel Popup", 60));
        Assert.Contains("[02 clear] [03 current] [04 locked]", p.Line("panel PanelLevels"));
        p.Run("click 03", "wait 30");
        Assert.Contains("\"2 - 3\"", p.Line("panel Panel_Hud"));
    }

    [Fact]
    public void LoadingScreenShowsATipAndGoesOn()
    {
        using var p = new Play();
        // Run returns the output of all its commands together, so "show" here captures the loading
        // scene before any frame has passed.
        string s = p.Run("click BtnPlay", "click BtnArcade", "show");
        Assert.Contains("scene: SceneLoading", s);
        // Any one of the ten tips, tip0 to tip9, may be on the loading panel, so the check accepts
        // each of them.
        Assert.Contains(Enumerable.Range(0, 10), i => s.Contains("panel PanelLoading: \"Loading...\" \"" + TextManager.GetText("tip" + i) + "\""));
        // After 28 frames the loading scene is still up, and 2 frames later the arcade HUD shows,
        // so loading ends between frame 29 and frame 30.
        Assert.Equal("scene: SceneLoading", p.Line("scene", 28));
        Assert.Contains("\"Arcade\"", p.Line("panel Panel_Hud", 2));
    }

    [Fact]
    public void AboutTipsQuitDialogAndBack()
    {
        using var p = new Play();
        p.Run("click BtnSettings", "click BtnAbout");
        Assert.StartsWith("panel Popup: \"Breakout version 1.0.10<br /><br />Break every brick", p.Line("panel Popup", 60));
        p.Run("click BtnBack", "click BtnPlay", "click BtnTips");
        string tips = p.Line("panel PanelTips");
        Assert.Contains("\"" + TextManager.GetText("tip0") + "\"", tips);
        Assert.Contains("[BtnBack \"Back\"]", tips);
        p.Run("click BtnBack");
        Assert.Contains("panel PanelMode", p.Show());
        // Escape steps back one screen: from the mode panel to home, and from home to the quit
        // dialog, which also brings a banner.
        p.Run("key escape");
        Assert.Contains("panel PanelHome", p.Show());
        p.Run("key escape");
        Assert.Equal("panel PanelQuit: \"Quit the game?\" [BtnQuitYes \"Yes\"] [BtnQuitNo \"No\"] [BtnMoreGamesQuit \"More games\"]", p.Line("panel PanelQuit"));
        Assert.Equal("banners: 1", p.Line("banners"));
        p.Run("click BtnMoreGamesQuit");
        // Log holds what the services printed to the console, so the promo call is checked there
        // rather than on screen.
        Assert.Contains("[promo] showOtherGames", p.Log);
        p.Run("click BtnQuitNo");
        Assert.Contains("panel PanelHome", p.Show());
        p.Run("key escape", "click BtnQuitYes");
        // Running holds what Game.Run returned for the last command, which is false once the game
        // has quit.
        Assert.False(p.Running);
    }

    [Fact]
    public void StoreBuildOnAnAmazonDeviceGoesBackToTheMenu()
    {
        using var p = new Play();
        (V.isOBRETIX, AndroidPlugin.Core.Amazon) = (true, true);
        p.Run("click BtnPlay", "click BtnArcade", "wait 30", "click BtnPause", "wait 25", "click BtnMenu", "wait 30", "click BtnPlay", "key escape");
        Assert.Equal("panel PanelHome: [Logo \"Breakout\"] [BtnPlay \"Play\"] [BtnShop \"Shop\"] [BtnSettings \"Settings\"]", p.Line("panel PanelHome"));
    }

    [Fact]
    public void MistypedCommandsAreAnsweredAndTheGameGoesOn()
    {
        using var p = new Play();
        // Each bad command gets a one-line answer through Run's writer, and the game stays running
        // on home: wait needs a count of zero or more, drag needs a number of pixels, and click
        // finds only buttons on screen, so BtnArcade, which is on the mode panel, is refused.
        Assert.StartsWith("unknown command 'jump'; commands:", p.Run("jump"));
        Assert.Equal("no button 'BtnNope' on screen\n", p.Run("click BtnNope"));
        Assert.Equal("no button 'BtnArcade' on screen\n", p.Run("click BtnArcade"));
        Assert.Equal("unknown key 'enter' (only escape)\n", p.Run("key enter"));
        Assert.Equal("usage: wait N (frames)\n", p.Run("wait -1"));
        Assert.Equal("usage: drag X (screen pixels)\n", p.Run("drag left"));
        Assert.True(p.Running);
        Assert.Contains("panel PanelHome", p.Show());
        p.Run("quit");
        Assert.False(p.Running);
    }
}
