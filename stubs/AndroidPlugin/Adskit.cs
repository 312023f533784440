// Stand-in for the studio Android plug-in's ad kit: keeps the banners added and which are shown; interstitials close at once.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AndroidPlugin
{
	public static class Adskit
	{
		public static bool UseHeader;
		static readonly List<string> banners = new List<string>();
		static readonly List<string> interstitials = new List<string>();
		static readonly SortedSet<int> shown = new SortedSet<int>();

		public static IReadOnlyCollection<int> ShownBanners => shown;

		static Adskit()
		{
			Engine.Resetting += () => { UseHeader = false; banners.Clear(); interstitials.Clear(); shown.Clear(); };
		}

		public static void addAdView(string adKey, AdProvider provider, AdType adType, AdPos adPos)
		{
			banners.Add(adKey + " " + provider + " " + adType + " " + adPos);
			Console.WriteLine("[ads] addAdView " + (banners.Count - 1) + ": " + banners[banners.Count - 1]);
		}

		public static void showAds(int index)
		{
			shown.Add(index);
			Console.WriteLine("[ads] showAds " + index + (index < banners.Count ? " (" + banners[index] + ")" : ""));
		}

		public static void hideAds(int index)
		{
			shown.Remove(index);
			Console.WriteLine("[ads] hideAds " + index);
		}

		public static void addInterstitialAd(string adUnitId)
		{
			interstitials.Add(adUnitId);
			Console.WriteLine("[ads] addInterstitialAd " + (interstitials.Count - 1) + ": " + adUnitId);
		}

		public static void preloadInterstitialAd(int index)
		{
			Console.WriteLine("[ads] preloadInterstitialAd " + index);
			Core.Handler?.Adskit_onInterstitialAdLoaded(index);
		}

		public static void showInterstitialAd(int index)
		{
			Console.WriteLine("[ads] showInterstitialAd " + index + " (closed)");
			Core.Handler?.Adskit_onInterstitialAdClosed(index);
		}
	}
}
