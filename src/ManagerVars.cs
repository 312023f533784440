/*
 * Keeps one scene-surviving copy of the player's state in step with PlayerPrefs and a Play Games
 * snapshot. Awake reads the settings and merges the stored record, and the methods here that
 * change recorded values then call save(), which rewrites the whole record under the "progress"
 * key. record() turns the state into text, and merge() folds such text back in, keeping the larger
 * of each local and incoming value. Uploads and event counts are sent only while signed in.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// The game's saved state, kept across scenes. Progress, stars, coins, shop levels and the best
/// arcade score are one "key=value" record, saved in PlayerPrefs and in the Play Games snapshot.
/// </summary>
public class ManagerVars : MonoBehaviour
{
	private const string SNAPSHOT = "SNAPSHOT";
	private const string EVENT_BRICKS = "event_bricks";
	private const string EVENT_SCORE = "event_score";
	private const string EVENT_STARS = "event_stars";
	private const string EVENT_LEVELS = "event_levels";
	/// <summary>
	/// In seconds, since it is compared with a difference of Unix times: 3600 means one hour
	/// between gifts.
	/// </summary>
	private const long GIFT_DELAY = 3600;
	/// <summary>
	/// record() and merge() pair KEYS[i] with the i-th value by position, so both value lists must
	/// keep this order.
	/// </summary>
	private static readonly string[] KEYS = { "maxPack", "maxLevel", "coins", "best", "enlarge", "fire", "glue", "life", "multiball", "saver", "shoot" };

	private static ManagerVars current;

	public int PACKS_COUNT = 3;
	public int LEVEL_PER_PACK = 20;

	public bool isArcade;
	public bool goShop;
	public bool goHome;
	public int current_pack;
	public int current_level;

	public bool vibrationEnabled;
	public bool musicEnabled;
	public bool soundEnabled;

	public int shop_enlarge;
	public int shop_fire;
	public int shop_glue;
	public int shop_life;
	public int shop_multiball;
	public int shop_saver;
	public int shop_shoot;

	public int best_score_arcade;
	public bool isOBRETIX;
	public bool isIDTGV;
	public bool newQuestShown;
	public Texture2D textureGift;

	private int maxPack;
	private int maxLevel;
	private int coins;
	private int[] stars;
	private bool killPub;
	private string secret;

	public static ManagerVars Instance
	{
		get { return current; }
	}

	void Awake()
	{
		// A later copy destroys itself, so Instance keeps the first one and its loaded state.
		if (current != null && current != this)
		{
			Destroy(gameObject);
			return;
		}
		current = this;
		DontDestroyOnLoad(gameObject);

		// Must run before merge(), which sizes its parsed stars by stars.Length (3 packs x 20
		// levels = 60).
		stars = new int[PACKS_COUNT * LEVEL_PER_PACK];
		vibrationEnabled = PlayerPrefs.GetInt("vibration", 1) == 1;
		musicEnabled = PlayerPrefs.GetInt("music", 1) == 1;
		soundEnabled = PlayerPrefs.GetInt("sound", 1) == 1;
		// On a first run the record is empty, so merge() fails on the missing keys and every value
		// stays at zero.
		merge(PlayerPrefs.GetString("progress", string.Empty));
	}

	#region Progress

	public int getCurrentPack()
	{
		return current_pack;
	}

	public void setCurrentPack(int pack)
	{
		current_pack = pack;
	}

	public int getMaxPack()
	{
		return maxPack;
	}

	public int getMaxLevel()
	{
		return maxLevel;
	}

	public int getStars(int pack, int level)
	{
		// Pack 1, level 4 is slot 1*20+4=24, and level must stay below LEVEL_PER_PACK.
		return stars[pack * LEVEL_PER_PACK + level];
	}

	/// <summary>
	/// Keeps the best stars; a won level unlocks the one after it.
	/// </summary>
	public void setStars(int pack, int level, int count)
	{
		int i = pack * LEVEL_PER_PACK + level;
		stars[i] = Math.Max(stars[i], count);
		// i+1 rolls into the next pack: pack 0, level 19 gives i=19, so this calls unlock(1, 0).
		unlock((i + 1) / LEVEL_PER_PACK, (i + 1) % LEVEL_PER_PACK);
		save();
	}

	/// <summary>
	/// After the last level of the last pack current_pack equals PACKS_COUNT.
	/// </summary>
	public void levelNext()
	{
		current_level++;
		if (current_level >= LEVEL_PER_PACK)
		{
			current_level = 0;
			current_pack++;
		}
		unlock(current_pack, current_level);
		save();
	}

	private void unlock(int pack, int level)
	{
		// Compares (pack, level) in order: with a max of (1, 5), unlock(1, 3) changes nothing and
		// unlock(2, 0) sets (2, 0).
		if (pack > maxPack || (pack == maxPack && level > maxLevel))
		{
			maxPack = pack;
			maxLevel = level;
		}
	}

	#endregion

	#region Coins and shop

	public int getCoins()
	{
		return coins;
	}

	public void setCoins(int value)
	{
		coins = value;
		save();
	}

	public void shopEnlarge()
	{
		shop_enlarge++;
		save();
	}

	public void shopFire()
	{
		shop_fire++;
		save();
	}

	public void shopGlue()
	{
		shop_glue++;
		save();
	}

	public void shopLife()
	{
		shop_life++;
		save();
	}

	public void shopMultiball()
	{
		shop_multiball++;
		save();
	}

	public void shopSaver()
	{
		shop_saver++;
		save();
	}

	public void shopShoot()
	{
		shop_shoot++;
		save();
	}

	#endregion

	#region Settings and purchase

	public bool isVibrationEnabled()
	{
		return vibrationEnabled;
	}

	public bool isMusicEnabled()
	{
		return musicEnabled;
	}

	public bool isSoundEnabled()
	{
		return soundEnabled;
	}

	public bool isKillPub()
	{
		return killPub;
	}

	/// <summary>
	/// Called only when the billing answers the remove-ads purchase as paid; no saved value lifts the ads.
	/// </summary>
	public void setKillPub()
	{
		killPub = true;
	}

	#endregion

	#region Arcade

	public int getBestScoreArcade()
	{
		return best_score_arcade;
	}

	public void setBestScoreArcade(int score)
	{
		if (score > best_score_arcade)
		{
			best_score_arcade = score;
			save();
		}
	}

	public void addCountArcade()
	{
		// This count and the score below use their own keys outside the record, so neither reaches
		// the snapshot or merge().
		PlayerPrefs.SetInt("countArcade", PlayerPrefs.GetInt("countArcade", 0) + 1);
	}

	public void setScore(int score)
	{
		PlayerPrefs.SetInt("score", score);
	}

	public void shareScoreArcade(int score)
	{
		PluginScript.Instance.share(TextManager.GetText("shareArcade").Replace("%1s", "" + score));
	}

	#endregion

	#region Play Games

	public void saveGPGSCloud()
	{
		if (AndroidPlugin.GameServices.isSignedIn())
		{
			AndroidPlugin.GameServices.Snapshots.save(SNAPSHOT, StrToByteArray(record()));
		}
	}

	public void loadGPGSCloud()
	{
		// The bytes are not returned here; they reach the EventHandler's
		// GameServices_onSnapshotLoaded.
		AndroidPlugin.GameServices.Snapshots.open(SNAPSHOT);
	}

	public void mergeDataAndroidCloud(byte[] data)
	{
		// Saves only when the record parsed fully; a null or malformed one changes nothing.
		if (data != null && merge(Encoding.UTF8.GetString(data)))
		{
			save();
		}
	}

	public void gpgs_incrementBricksDestroyed()
	{
		increment(EVENT_BRICKS, 1);
	}

	public void gpgs_incrementScore()
	{
		increment(EVENT_SCORE, 10);
	}

	public void gpgs_incrementStars(int count)
	{
		increment(EVENT_STARS, count);
	}

	public void gpgs_incrementLevels()
	{
		increment(EVENT_LEVELS, 1);
	}

	private void increment(string eventId, int steps)
	{
		if (AndroidPlugin.GameServices.isSignedIn())
		{
			AndroidPlugin.GameServices.Events.increment(eventId, steps);
		}
	}

	public void setSecret(string value)
	{
		secret = value;
	}

	public bool isPossibleToSendGift()
	{
		long last;
		// A missing or unreadable time allows a gift; otherwise last=1000 and now=4500 give 3500 <
		// 3600, so the result is false.
		return !long.TryParse(PlayerPrefs.GetString("lastRequest", string.Empty), out last)
			|| DateTimeOffset.UtcNow.ToUnixTimeSeconds() - last >= GIFT_DELAY;
	}

	public void setLastRequestTime()
	{
		PlayerPrefs.SetString("lastRequest", "" + DateTimeOffset.UtcNow.ToUnixTimeSeconds());
	}

	public static byte[] StrToByteArray(string str)
	{
		return Encoding.UTF8.GetBytes(str);
	}

	#endregion

	#region Record

	private void save()
	{
		PlayerPrefs.SetString("progress", record());
	}

	private string record()
	{
		int[] values = { maxPack, maxLevel, coins, best_score_arcade, shop_enlarge, shop_fire, shop_glue, shop_life, shop_multiball, shop_saver, shop_shoot };
		// Star counts are joined with no separator, and merge() reads back one character per
		// level, so they round-trip only as 0 to 9: counts 3, 2, 0 give "stars=320".
		StringBuilder text = new StringBuilder("stars=" + string.Concat(stars) + "\n");
		for (int i = 0; i < KEYS.Length; i++)
		{
			text.Append(KEYS[i] + "=" + values[i] + "\n");
		}
		return text.ToString();
	}

	/// <summary>
	/// Merges a record into the state: the further progress and the higher values win. A record
	/// with a missing or unreadable value changes nothing.
	/// </summary>
	private bool merge(string text)
	{
		// Each line splits at its first '='; lines without one or with an empty key are skipped,
		// and a repeated key keeps its last value.
		Dictionary<string, string> fields = new Dictionary<string, string>();
		foreach (string line in text.Split('\n'))
		{
			int eq = line.IndexOf('=');
			if (eq > 0)
			{
				fields[line.Substring(0, eq)] = line.Substring(eq + 1).Trim();
			}
		}
		int[] v = new int[KEYS.Length];
		int[] s = new int[stars.Length];
		// Everything is parsed before anything is applied, so a missing key or a bad number
		// returns false and leaves the state untouched.
		try
		{
			for (int i = 0; i < KEYS.Length; i++)
			{
				v[i] = int.Parse(fields[KEYS[i]]);
			}
			string digits = fields["stars"];
			// A short stars string leaves the later slots at 0, which the Math.Max below ignores;
			// extra digits are skipped.
			for (int i = 0; i < s.Length && i < digits.Length; i++)
			{
				s[i] = int.Parse(digits.Substring(i, 1));
			}
		}
		catch (Exception)
		{
			return false;
		}

		// unlock only moves progress forward; every other value and each star count keeps the
		// larger of local and incoming.
		unlock(v[0], v[1]);
		coins = Math.Max(coins, v[2]);
		best_score_arcade = Math.Max(best_score_arcade, v[3]);
		shop_enlarge = Math.Max(shop_enlarge, v[4]);
		shop_fire = Math.Max(shop_fire, v[5]);
		shop_glue = Math.Max(shop_glue, v[6]);
		shop_life = Math.Max(shop_life, v[7]);
		shop_multiball = Math.Max(shop_multiball, v[8]);
		shop_saver = Math.Max(shop_saver, v[9]);
		shop_shoot = Math.Max(shop_shoot, v[10]);
		for (int i = 0; i < s.Length; i++)
		{
			stars[i] = Math.Max(stars[i], s[i]);
		}
		return true;
	}

	#endregion
}
