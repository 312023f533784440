// Stand-in for the studio Android plug-in's Play Games services: sign-in, achievements, leaderboards, snapshots, quests, events and gifts kept in the data folder; while signed out they answer nothing and change nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using UnityEngine;

namespace AndroidPlugin
{
	public static class GameServices
	{
		static bool signedIn;

		static GameServices()
		{
			Engine.Resetting += () => signedIn = false;
		}

		public static bool isSignedIn() { return signedIn; }

		// The sign-in lasts across starts until sign-out, kept in gpgs-signedin.txt.
		static string SignedInFile { get { return Core.FilePath("gpgs-signedin.txt"); } }

		/// <summary>
		/// Sign-in here succeeds at once every time, and nothing here calls
		/// GameServices_onSignInFailed; a Play Games sign-in can fail or be cancelled.
		/// </summary>
		public static void signIn()
		{
			signedIn = true;
			File.WriteAllText(SignedInFile, "");
			Console.WriteLine("[gpgs] signIn: signed in");
			SignedIn();
		}

		// A later start connects again by itself and is answered on the next frame.
		internal static void Reconnect()
		{
			if (signedIn || !File.Exists(SignedInFile)) return;
			signedIn = true;
			Engine.nextFrame += () =>
			{
				Console.WriteLine("[gpgs] reconnected: signed in");
				SignedIn();
			};
		}

		static void SignedIn()
		{
			Core.Handler?.GameServices_onSignInSucceeded();
			foreach (Requests.GameRequest r in Requests.Waiting())
				Core.Handler?.GameServices_onRequestReceived(r);
		}

		public static void signOut()
		{
			signedIn = false;
			File.Delete(SignedInFile);
			Console.WriteLine("[gpgs] signOut");
		}

		static bool Connected(string call)
		{
			if (!signedIn) Console.WriteLine("[gpgs] " + call + ": not signed in");
			return signedIn;
		}

		static readonly JsonSerializerOptions json = new JsonSerializerOptions
		{
			IncludeFields = true, PropertyNameCaseInsensitive = true, WriteIndented = true,
			Converters = { new JsonStringEnumConverter() }
		};

		static T Read<T>(string file) where T : new()
		{
			string path = Core.FilePath(file);
			return File.Exists(path) ? JsonSerializer.Deserialize<T>(File.ReadAllText(path), json) : new T();
		}

		static void Write<T>(string file, T value)
		{
			File.WriteAllText(Core.FilePath(file), JsonSerializer.Serialize(value, json));
		}

		public static class Achievements
		{
			/// <summary>
			/// Unlocks are held only in memory and are lost on Engine.Resetting, unlike Play Games,
			/// which keeps them for the account.
			/// </summary>
			static readonly SortedSet<string> unlocked = new SortedSet<string>();

			static Achievements()
			{
				Engine.Resetting += () => unlocked.Clear();
			}

			public static void unlock(string id)
			{
				if (!Connected("achievement " + id)) return;
				unlocked.Add(id);
				Console.WriteLine("[gpgs] achievement unlocked " + id);
			}

			public static void show()
			{
				if (!Connected("achievements")) return;
				Console.WriteLine("[gpgs] achievements: " + string.Join(", ", unlocked));
			}
		}

		public static class Leaderboards
		{
			/// <summary>
			/// Scores are held only in memory and are cleared on Engine.Resetting, unlike Play
			/// Games, which keeps them on its servers.
			/// </summary>
			static readonly SortedDictionary<string, int> best = new SortedDictionary<string, int>();

			static Leaderboards()
			{
				Engine.Resetting += () => best.Clear();
			}

			public static void submitScore(string id, int score)
			{
				if (!Connected("submitScore " + id)) return;
				if (!best.ContainsKey(id) || best[id] < score) best[id] = score;
				Console.WriteLine("[gpgs] submitScore " + id + " " + score);
			}

			public static void show(string id)
			{
				if (!Connected("leaderboard " + id)) return;
				Console.WriteLine("[gpgs] leaderboard " + id + ": " + (best.ContainsKey(id) ? best[id].ToString() : "no score"));
			}

			public static void showAll()
			{
				if (!Connected("leaderboards")) return;
				Console.WriteLine("[gpgs] leaderboards: " + string.Join(", ", best.Select(b => b.Key + " " + b.Value)));
			}
		}

		// The snapshot saved under NAME is kept in snapshot-NAME.bin.
		public static class Snapshots
		{
			public static void open(string name)
			{
				if (!Connected("snapshot " + name)) return;
				string path = Core.FilePath("snapshot-" + name + ".bin");
				byte[] data = File.Exists(path) ? File.ReadAllBytes(path) : new byte[0];
				Console.WriteLine("[gpgs] snapshot " + name + " loaded (" + data.Length + " bytes)");
				Core.Handler?.GameServices_onSnapshotLoaded(data);
			}

			public static void save(string name, byte[] data)
			{
				if (!Connected("snapshot " + name)) return;
				File.WriteAllBytes(Core.FilePath("snapshot-" + name + ".bin"), data);
				Console.WriteLine("[gpgs] snapshot " + name + " saved (" + data.Length + " bytes)");
			}
		}

		// The player's quests are kept in quests.json (a JSON array of Quest).
		public static class Quests
		{
			public enum Select { SELECT_ALL_QUESTS }

			public class Quest
			{
				public enum State { STATE_UPCOMING, STATE_OPEN, STATE_ACCEPTED, STATE_COMPLETED }

				public string id, name, description;
				public State state;
				public long startTimeStamp, endTimeStamp, acceptedTimeStamp;
				public bool isEndingSoon;
				public int type;
				public Milestone currentMilestone = new Milestone();
			}

			public class Milestone
			{
				public enum State { STATE_NOT_STARTED, STATE_NOT_COMPLETED, STATE_COMPLETED_NOT_CLAIMED, STATE_CLAIMED }

				public string milestoneId, eventId;
				public State state;
				[JsonIgnore] public byte[] reward = new byte[0];
				public long currentProgress, targetProgress;

				[JsonInclude, JsonPropertyName("reward")]
				string rewardText { get => Encoding.UTF8.GetString(reward); set => reward = Encoding.UTF8.GetBytes(value); }
			}

			internal static List<Quest> Stored() { return Read<List<Quest>>("quests.json"); }

			internal static void Store(List<Quest> quests) { Write("quests.json", quests); }

			static bool Unclaimed(Quest q)
			{
				return q.state == Quest.State.STATE_COMPLETED && q.currentMilestone.state == Milestone.State.STATE_COMPLETED_NOT_CLAIMED;
			}

			public static void load(Select select)
			{
				if (!Connected("quests")) return;
				List<Quest> quests = Stored();
				Console.WriteLine("[gpgs] quests loaded: " + quests.Count);
				Core.Handler?.GameServices_onQuestsLoaded(0, quests);
				foreach (Quest q in quests.Where(Unclaimed).ToList())
					Core.Handler?.GameServices_onQuestCompleted(q);
			}

			public static void claim(string questId, string milestoneId)
			{
				if (!Connected("quest " + questId)) return;
				List<Quest> quests = Stored();
				foreach (Quest q in quests.Where(q => q.id == questId && q.currentMilestone.milestoneId == milestoneId))
					q.currentMilestone.state = Milestone.State.STATE_CLAIMED;
				Store(quests);
				Console.WriteLine("[gpgs] quest " + questId + " reward claimed");
			}

			public static void show(Select select)
			{
				if (!Connected("quests")) return;
				List<Quest> quests = Stored();
				Console.WriteLine("[gpgs] quests: " + quests.Count);
				foreach (Quest q in quests)
				{
					Milestone m = q.currentMilestone;
					Console.WriteLine("[gpgs]   '" + q.name + "' " + q.state + " - " + q.description + " - " + m.eventId + " " + m.currentProgress + "/" + m.targetProgress
						+ ", reward " + Encoding.UTF8.GetString(m.reward) + " coins " + m.state + ", ends " + DateTimeOffset.FromUnixTimeMilliseconds(q.endTimeStamp).ToString("yyyy-MM-dd HH:mm") + " UTC");
				}
			}
		}

		public static class Events
		{
			// Counts towards the accepted quests whose milestone follows this event; completes them at the target.
			public static void increment(string eventId, int steps)
			{
				// Quest progress is counted here on the device from quests.json; in Play Games the
				// server counts events toward quests.
				if (!Connected("event " + eventId)) return;
				Console.WriteLine("[gpgs] event " + eventId + " +" + steps);
				List<Quests.Quest> quests = Quests.Stored();
				List<Quests.Quest> done = new List<Quests.Quest>();
				foreach (Quests.Quest q in quests.Where(q => q.state == Quests.Quest.State.STATE_ACCEPTED && q.currentMilestone.eventId == eventId))
				{
					Quests.Milestone m = q.currentMilestone;
					m.currentProgress = Math.Min(m.currentProgress + steps, m.targetProgress);
					if (m.currentProgress < m.targetProgress) continue;
					q.state = Quests.Quest.State.STATE_COMPLETED;
					m.state = Quests.Milestone.State.STATE_COMPLETED_NOT_CLAIMED;
					done.Add(q);
				}
				Quests.Store(quests);
				foreach (Quests.Quest q in done)
				{
					Console.WriteLine("[gpgs] quest '" + q.name + "' completed");
					Core.Handler?.GameServices_onQuestCompleted(q);
				}
			}
		}

		// Gifts waiting for the player are kept in gifts.json (a JSON array of payload strings, e.g. ["money"]).
		public static class Requests
		{
			public enum Type { GIFT = 1, QUEST_GIFT = 2 }

			public class GameRequest
			{
				public bool mine;
				public byte[] data;
			}

			internal static List<GameRequest> Waiting()
			{
				return Read<List<string>>("gifts.json").Select(s => new GameRequest { data = Encoding.UTF8.GetBytes(s) }).ToList();
			}

			/// <summary>
			/// Reports success at once with no recipient chosen and nothing delivered; Play Games
			/// opens a screen to pick the players to send to.
			/// </summary>
			public static void showSend(Type type, byte[] data, int requestLifetimeDays, byte[] icon, string description)
			{
				if (!Connected("gift")) return;
				Console.WriteLine("[gpgs] gift sent: " + description + " (" + Encoding.UTF8.GetString(data) + ", " + requestLifetimeDays + " days)");
				Core.Handler?.GameServices_onRequestSent(0);
			}

			public static void showInbox()
			{
				if (!Connected("inbox")) return;
				List<GameRequest> gifts = Waiting();
				// Accepts and removes every waiting gift without showing an inbox, whereas Play
				// Games lets the player choose in its inbox screen.
				File.Delete(Core.FilePath("gifts.json"));
				Console.WriteLine("[gpgs] inbox: " + gifts.Count + " gift(s) accepted");
				Core.Handler?.GameServices_onRequestUpdated(gifts);
			}
		}
	}
}
