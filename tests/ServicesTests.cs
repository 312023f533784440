// The services: Play Games (sign-in, snapshot, quests, gifts), the app of the day, JSON and the billing answers.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;
using static Play;

public class ServicesTests
{
    /// <summary>
    /// Looks up the named object in the scene and returns its UITexture's main texture; if no
    /// object has that name, Find returns null and the test fails with a NullReferenceException.
    /// </summary>
    static Texture Texture(string button) => GameObject.Find(button).GetComponent<UITexture>().mainTexture;

    [Fact]
    public void PlayGamesConnectDisconnectAndASnapshotMerged()
    {
        // The seeded snapshot holds pack 1, level 3 and 40 coins, so the tuple check below proves
        // that signing in merged the cloud progress into the local values.
        using var p = new Play(("snapshot-SNAPSHOT.bin", Progress(pack: 1, level: 3, coins: 40)));
        Assert.Contains("[gpgs] signIn: signed in", p.Log);
        Assert.Equal((1, 3, 40), (V.getMaxPack(), V.getMaxLevel(), V.getCoins()));
        Assert.Equal("gpgs_on", Texture("GPGSButton").name);
        p.Run("click GPGSButton");
        // While signed in, the connect button of the dialog reads Disconnect and achievements are
        // offered beside it.
        Assert.StartsWith("panel GPGSDialog: [BtnConnect \"Disconnect\"] [BtnAchievements \"Achievements\"]", p.Line("panel GPGSDialog", 30));
        p.Run("click BtnConnect");
        Assert.Contains("[gpgs] signOut", p.Log);
        Assert.StartsWith("panel GPGSDialog: [BtnConnect \"Connect\"]", p.Line("panel GPGSDialog"));
        Assert.Equal("gpgs_off", Texture("GPGSButton").name);
        // After sign-out the achievements label is greyed, and it turns black again once the
        // player reconnects.
        Assert.Equal(Color.gray, ManagerMenu.Instance.labelAchievements.color);
        p.Run("click BtnConnect");
        Assert.StartsWith("panel GPGSDialog: [BtnConnect \"Disconnect\"]", p.Line("panel GPGSDialog"));
        Assert.Equal(Color.black, ManagerMenu.Instance.labelAchievements.color);
        // SendMessage invokes authenticationFailedEvent on the dialog's components with an empty
        // string, and the dialog is expected to close without a click.
        GameObject.Find("GPGSDialog").SendMessage("authenticationFailedEvent", "");
        Assert.DoesNotContain("GPGSDialog", p.Show());
        p.Run("click GPGSButton");
        Assert.Contains("panel GPGSDialog", p.Show(30));
        p.Run("click BtnClose");
        Assert.DoesNotContain("GPGSDialog", p.Show(30));
        // A pending gift is written before the restart, so the next start must both keep the
        // merged progress and announce the gift with a popup and a home-screen gift button.
        File.WriteAllText(p.Data("gifts.json"), "[\"money\"]");
        p.Start();
        Assert.Equal((1, 3, 40), (V.getMaxPack(), V.getMaxLevel(), V.getCoins()));
        Assert.Contains("[gpgs] reconnected: signed in", p.Log);
        Assert.Equal("panel Popup: \"You received a gift from a friend !\"", p.Line("panel Popup", 30));
        Assert.Contains("[BtnGift", p.Line("panel PanelHome"));
        Assert.Equal("gpgs_on", Texture("GPGSButton").name);
        // Signing out through the dialog and restarting leaves the button off, so the sign-out
        // outlasts a start instead of reconnecting automatically.
        p.Run("click GPGSButton", "wait 30", "click BtnConnect");
        p.Start();
        Assert.Equal("gpgs_off", Texture("GPGSButton").name);
    }

    /// <summary>
    /// A single accepted quest whose milestone counts event_bricks with a target of 1 and a reward
    /// of 25, so one event completes it and claiming it pays 25 coins.
    /// </summary>
    const string Quest = "[{\"id\":\"q1\",\"name\":\"Bricks\",\"state\":\"STATE_ACCEPTED\",\"endTimeStamp\":4102444800000,"
        + "\"currentMilestone\":{\"milestoneId\":\"m1\",\"eventId\":\"event_bricks\",\"state\":\"STATE_NOT_COMPLETED\",\"reward\":\"25\",\"targetProgress\":1}}]";

    [Fact]
    public void QuestLabelAndReward()
    {
        using var p = new Play(("quests.json", Quest));
        // The home button shows the remaining whole days until endTimeStamp, so only a digit run
        // is matched, not a fixed count.
        Assert.Matches("\\[BtnQuest \"\\d+ days before end of quest / 'Bricks'\"\\]", p.Line("panel PanelHome"));
        p.Run("click BtnQuest");
        Assert.Contains("[gpgs]   'Bricks' STATE_ACCEPTED", p.Log);
        // A challenge round raises event_bricks, which reaches the target of 1, completes the
        // quest and claims its reward.
        p.Run("click BtnPlay", "click BtnChallenge", "wait 30", "tap", "wait 60");
        Assert.Contains("[gpgs] quest 'Bricks' completed", p.Log);
        Assert.Contains("[gpgs] quest q1 reward claimed", p.Log);
        Assert.Equal("coins: 25", p.Line("coins"));
        // The claimed state is written back to the quest file, so after the restart the coins stay
        // at 25 and no quest button is offered.
        Assert.Contains("STATE_CLAIMED", File.ReadAllText(p.Data("quests.json")));
        p.Start();
        Assert.Equal(25, V.getCoins());
        Assert.DoesNotContain("BtnQuest", p.Show());
    }

    [Fact]
    public void GiftSentOnceAnHourAndAReceivedOnePaid()
    {
        // Two gifts arrive, but the coins end at 10, so only the money gift pays and the other is
        // accepted without a reward.
        using var p = new Play(("gifts.json", "[\"money\",\"hello\"]"));
        Assert.Equal("panel Popup: \"You received a gift from a friend !\"", p.Line("panel Popup", 30));
        p.Run("click BtnGift");
        Assert.Contains("[gpgs] inbox: 2 gift(s) accepted", p.Log);
        Assert.Equal(10, V.getCoins());
        // Once accepted, the inbox file is deleted so the gifts cannot be paid twice.
        Assert.False(File.Exists(p.Data("gifts.json")));
        // The second send comes straight after the first, so just one send is logged and the
        // once-an-hour popup appears instead.
        p.Run("click GPGSButton", "wait 30", "click BtnSendGift", "click BtnSendGift");
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(p.Log, "gift sent: Hey ! Here are 10 coins for you, enjoy ! \\(money"));
        Assert.Equal("panel Popup: \"You can only send a gift once every hour !\"", p.Line("panel Popup", 330));
    }

    [Fact]
    public void AppOfTheDayShownAndOpened()
    {
        // The fields are split on §: name, icon URL with {dir} filled in, promotion id 42 and the
        // link; the icon is loaded later, so its texture is null at first and set only after
        // waiting.
        using var p = new Play(("appofday.txt", "Puzzle§file://{dir}/icon.png§42§https://example.com/puzzle"), ("icon.png", "icon"));
        Assert.Null(Texture("NGUIButtonAppOfTheDayIOS"));
        p.Run("wait 60");
        Assert.NotNull(Texture("NGUIButtonAppOfTheDayIOS"));
        p.Run("click NGUIButtonAppOfTheDayIOS");
        Assert.Contains("[promo] logAppOfDayClick 42\n[url] https://example.com/puzzle", p.Log);

        // When the icon file is missing, the button is there at start and gone after the wait, so
        // a failed load hides it.
        using var missing = new Play(("appofday.txt", "Puzzle§file://{dir}/none.png§42§https://example.com/puzzle"));
        Assert.Contains("NGUIButtonAppOfTheDayIOS", missing.Show());
        Assert.DoesNotContain("NGUIButtonAppOfTheDayIOS", missing.Show(60));
    }

    [Fact]
    public void MiniJsonRoundTripAndBillingAnswers()
    {
        // Numbers are doubles because the parser turns JSON numbers back into doubles, as the 1.0
        // in the array list check also shows.
        var table = new Hashtable { ["name"] = "Bricks", ["level"] = 3.5, ["on"] = true, ["list"] = new ArrayList { 1.0, "a" } };
        Hashtable back = table.toJson().hashtableFromJson();
        Assert.Equal(table.Count, back.Count);
        foreach (DictionaryEntry e in table)
            Assert.Equal(e.Value, back[e.Key]);
        Assert.Equal("b", new Dictionary<string, string> { ["a"] = "b" }.toJson().hashtableFromJson()["a"]);
        Assert.Equal(new ArrayList { 1.0, "a" }, "[1,\"a\"]".arrayListFromJson());
        // A JSON array or unfinished text is not an object, so hashtableFromJson yields null
        // rather than throwing.
        Assert.Null("[1]".hashtableFromJson());
        Assert.Null("{".hashtableFromJson());

        using var p = new Play();
        var answers = new List<string>();
        PluginScript.Instance.InAppTransaction += (buy, type, id) => answers.Add(buy + " " + type + " " + id);
        PluginScript.Instance.InAppPrice += (id, price) => answers.Add(id + " " + price);
        GameObject plugin = GameObject.Find("PluginScript");
        // Each payload is a flag and an id joined by a slash: 1 gives True and 0 gives False, and
        // the id sets the type, non-consumable for removeads and consumable for coins.
        plugin.SendMessage("transactionOk", "1/removeads");
        plugin.SendMessage("transactionNok", "0/coins");
        // A price for an id not in the in-app list adds no answer, so only three entries are
        // expected and the removeads price is stored on its list entry.
        plugin.SendMessage("retrievePrice", "other/5");
        plugin.SendMessage("retrievePrice", "removeads/1.99");
        Assert.Equal(new[] { "True NON_CONSUMABLE removeads", "False CONSUMABLE coins", "removeads 1.99" }, answers);
        Assert.Equal("1.99", PluginScript.Instance.listInApp[0].price);
    }
}
