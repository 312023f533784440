// Stand-in for the studio Android plug-in (core, callbacks, billing, analytics, cross-promotion): prints each call, answers through the EventHandler.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Quest = AndroidPlugin.GameServices.Quests.Quest;
using GameRequest = AndroidPlugin.GameServices.Requests.GameRequest;

namespace AndroidPlugin
{
	public static class Core
	{
		public static bool DEBUG;
		// An Amazon device when set (by a test); a start clears it.
		public static bool Amazon;
		internal static EventHandler Handler;

		static Core()
		{
			Engine.Resetting += () => { Handler = null; Amazon = false; };
		}

		public static void Initialize(EventHandler handler)
		{
			Handler = handler;
			GameServices.Reconnect();
		}

		public static bool IsAmazon() { return Amazon; }

		public static bool HasFacebookApp() { return false; }

		public static void share(string text, string subject, string title, string url)
		{
			Console.WriteLine("[share] " + text + " | " + subject + " | " + title + " | " + url);
		}

		public static void showGooglePlayGamePage()
		{
			Console.WriteLine("[promo] showGooglePlayGamePage");
		}

		internal static string FilePath(string name)
		{
			Directory.CreateDirectory(Engine.DataPath);
			return Path.Combine(Engine.DataPath, name);
		}
	}

	public class EventHandler
	{
		public virtual void Mmusia_AppOfTheDayReady(string key) { }
		public virtual void GameServices_onSignInFailed() { }
		public virtual void GameServices_onSignInSucceeded() { }
		public virtual void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData) { }
		public virtual void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data) { }
		public virtual void Adskit_onInterstitialAdLoaded(int i) { }
		public virtual void Adskit_onInterstitialAdClosed(int param) { }
		public virtual void GameServices_onSnapshotLoaded(byte[] data) { }
		public virtual void GameServices_onQuestsLoaded(int statusCode, List<Quest> data) { }
		public virtual void GameServices_onQuestCompleted(Quest quest) { }
		public virtual void GameServices_onQuestsClicked(Quest quest) { }
		public virtual void GameServices_onRequestReceived(GameRequest request) { }
		public virtual void GameServices_onRequestUpdated(List<GameRequest> requests) { }
		public virtual void GameServices_onRequestSent(int result) { }
	}

	public static class Inapp
	{
		// Every purchase comes back unpaid, by message to the PluginScript object as the native plug-in answers.
		public static void purchaseItem(string sku, string developerPayload)
		{
			Console.WriteLine("[billing] purchaseItem " + sku + ": not paid");
			GameObject.Find("PluginScript")?.SendMessage("transactionNok", (int)InAppType.NON_CONSUMABLE + "/" + sku, SendMessageOptions.DontRequireReceiver);
		}
	}

	public static class Analytics
	{
		public static void trackAndDispatch(string page)
		{
			Console.WriteLine("[analytics] " + page);
		}
	}

	public static class Mmusia
	{
		public static void showMoreGames() { Console.WriteLine("[promo] showMoreGames"); }
		public static void showOtherGames() { Console.WriteLine("[promo] showOtherGames"); }
		public static void showNews() { Console.WriteLine("[promo] showNews"); }
		public static void startAsk4Rate() { Console.WriteLine("[promo] startAsk4Rate"); }
		public static void showAsk4Rate() { Console.WriteLine("[promo] showAsk4Rate"); }

		// appofday.txt: one line "name§iconUrl§id§clickUrl".
		public static void sendAppOfTheDay()
		{
			string path = Core.FilePath("appofday.txt");
			string app = File.Exists(path) ? File.ReadAllText(path).Trim() : "";
			if (app == "") app = "NOAPPOFDAY";
			Console.WriteLine("[promo] sendAppOfTheDay: " + app);
			Core.Handler?.Mmusia_AppOfTheDayReady(app);
		}

		public static void logAppOfDayClick(string idAppOfDay)
		{
			Console.WriteLine("[promo] logAppOfDayClick " + idAppOfDay);
		}
	}
}
