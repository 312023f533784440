// The shop, the settings and the remove-ads purchase.
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;
using static Play;

public class ShopSettingsTests
{
    [Fact]
    public void ShopBuysAnUpgradeWithCoinsAndRefusesOneWhenShort()
    {
        // A later start, signed out of Play Games, whose cloud save holds the coins before the purchase.
        using var p = new Play(("prefs.txt", JsonSerializer.Serialize(new { progress = Progress(coins: 25), gpgslogin = "1" })), ("snapshot-SNAPSHOT.bin", Progress(coins: 25)));
        p.Run("click BtnShop");
        // With 25 coins the Enlarge upgrade costs 10 and lengthens the effect from 5s to 6s;
        // buying it leaves 15 coins, moves the times to 6s and 7s and raises the next price to 20.
        Assert.StartsWith("panel PanelShop: \"25\" \"Enlarge\" \"5s\" \"6s\" [CartoucheEnlarge/Button \"10\"]", p.Line("panel PanelShop", 30));
        p.Run("click CartoucheEnlarge/Button");
        string bought = p.Line("panel PanelShop");
        Assert.StartsWith("panel PanelShop: \"15\" \"Enlarge\" \"6s\" \"7s\" [CartoucheEnlarge/Button \"20\"]", bought);
        // 15 coins are short of the 20 needed, so the panel must stay exactly as it was after the
        // first purchase.
        p.Run("click CartoucheEnlarge/Button");
        Assert.Equal(bought, p.Line("panel PanelShop"));
        p.Run("click BtnBack", "click BtnPlay");
        Assert.Equal(15, V.getCoins());
        p.Start();
        // After the restart both the spent coins and upgrade level 1 are read back from storage.
        Assert.Equal((15, 1), (V.getCoins(), V.shop_enlarge));
    }

    /// <summary>
    /// True while any sound-effect AudioSource is playing.
    /// </summary>
    static bool Effects => ManagerSounds.Instance.effect.Any(a => a.isPlaying);

    [Fact]
    public void SettingsTogglesAreSavedAndShown()
    {
        using var p = new Play();
        p.Run("click BtnSettings");
        Assert.StartsWith("panel PanelSettings: [BtnVibration on \"Vibration\"] [BtnMusic on \"Music\"] [BtnSound on \"Sound\"]", p.Line("panel PanelSettings"));
        // All three switches are turned off; the music stops at once and stays off after the
        // restart, which shows the settings were saved.
        p.Run("click BtnVibration", "click BtnMusic", "click BtnSound");
        Assert.Equal("music: none", p.Line("music"));
        p.Start();
        Assert.Equal("music: none", p.Line("music"));
        p.Run("click BtnSettings");
        Assert.StartsWith("panel PanelSettings: [BtnVibration off \"Vibration\"] [BtnMusic off \"Music\"] [BtnSound off \"Sound\"]", p.Line("panel PanelSettings"));
        p.Run("click BtnBack", "click BtnPlay", "click BtnChallenge", "wait 30");
        // Losing a ball with every switch off must neither log a vibration nor play any effect.
        p.LoseBall();
        Assert.Equal("lives: 2", p.Line("lives"));
        Assert.DoesNotContain("[vibrate]", p.Log);
        Assert.Equal("music: none", p.Line("music"));
        Assert.False(Effects);
        p.Start();
        // Turning all three back on restarts the menu music and the effects, and a lost ball
        // vibrates again.
        p.Run("click BtnSettings", "click BtnMusic", "click BtnVibration", "click BtnSound", "click BtnBack");
        Assert.Equal("music: MusicMenu", p.Line("music"));
        Assert.True(Effects);
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30");
        p.LoseBall();
        Assert.Contains("[vibrate]", p.Log);
    }

    [Fact]
    public void RemoveAdsAnsweredUnpaidLeavesTheAds()
    {
        using var p = new Play();
        p.Run("click BtnSettings", "click BtnRemoveAds");
        // A purchase answered as not paid leaves killPub false and the button still offering
        // removal.
        Assert.Matches(@"\[billing\] purchaseItem \S+: not paid", p.Log);
        Assert.False(V.isKillPub());
        Assert.Contains("[BtnRemoveAds \"Remove ads\"]", p.Line("panel PanelSettings"));
        Assert.Equal("banners: 0", p.Line("banners"));
        p.Start();
        p.Run("click BtnPlay");
        Assert.Equal("banners: 0", p.Line("banners"));

        // A save that already has killPub set still shows no banners once a game begins.
        using var saved = new Play(("prefs.txt", "{\"killPub\":\"1\"}"));
        saved.Run("click BtnPlay");
        Assert.Equal("banners: 0", saved.Line("banners", 25));
    }
}
