using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalraDex;

namespace ProjectOne
{
	/// <summary>A note of the change log: when it was written and its text.</summary>
	class Game_ChangeLog
	{
		public DateTime time;
		public string content;
	}

	class FriendConnection
	{
		public enum ConnectionType
		{
			Friendship,
			IncomingRequest,
			OutgoingRequest
		}

		public string name;
		public ConnectionType type;
		public int rank;
	}

	class Feedback
	{
		public int id, like_num;
		public bool liked;
		public string testo;
	}

	/// <summary>A row of the leaderboard.</summary>
	class Item_Classifica
	{
		public int posizione, punti;
		public string display_name;

		/// <summary>The rows "position|name|points" of a reply; none when it failed.</summary>
		public static List<Item_Classifica> GeneraClassifica(string result)
		{
			var list = new List<Item_Classifica>();
			if (!WebServices.IsSuccess(result)) return list;
			foreach (string row in WebConstants.level_2_split(result).Skip(1))
			{
				string[] f = WebConstants.level_1_split(row);
				list.Add(new Item_Classifica { posizione = int.Parse(f[0]), display_name = f[1], punti = int.Parse(f[2]) });
			}
			return list;
		}
	}

	/// <summary>The player's data kept on the server: friends, requests and rank.</summary>
	class Net_PublicData
	{
		public void refresh_net_data(Action done)
		{
			ProcFactory.Friends_Total_List_Proc((success, data) =>
			{
				if (success) done();
				else SocialUtilities.ShowConnectionError(3);
			}).run();
		}
	}

	/// <summary>The game's online state and what the server last told of the player.</summary>
	static partial class SocialUtilities
	{
		public static List<Game_ChangeLog> changeLogList;
		public static List<FriendConnection> friendsList = new List<FriendConnection>();
		public static List<Item_Classifica> classifica = new List<Item_Classifica>();
		public static List<Feedback> feedbackList = new List<Feedback>();
		public static int Rank;
		public static string opponentName;
		public static bool waitingWeb;

		/// <summary>Whether the server answered last; if not, says so and asks it again.</summary>
		public static bool connesso()
		{
			if (!WebServices.isOnline_cached)
			{
				WebServices.check_online();
				ShowConnectionError(0);
			}
			return WebServices.isOnline_cached;
		}

		/// <summary>Stays until the answer replaces or closes it.</summary>
		public static void ShowOperationInProgress()
		{
			ShowMessage(Vocab.operation_in_progress, 0, CloseMode.AutoClose);
		}

		public static void ShowConnectionError(int code)
		{
			ShowErrorMessage(string.Format(Vocab.net_connection_error, code));
		}

		public static void ShowErrorMessage(string text)
		{
			waitingWeb = false;
			ShowMessage(text);
		}

		public static void clearAccountNetData()
		{
			friendsList.Clear();
			classifica.Clear();
			feedbackList.Clear();
			Rank = 0;
		}

		public static void request_classifica(int start, int count, Action<string> callback)
		{
			SmartRequest.GET(WebServices.endpoint + "leaderboard", new GetParams { { "start", start }, { "count", count } }, callback);
		}

		/// <summary>The notes "unixtime|text" after the reply's first two lines.</summary>
		public static List<Game_ChangeLog> changelog_Traduction(string result)
		{
			return WebConstants.level_2_split(result).Skip(2).Select(row => WebConstants.level_1_split(row)).Select(f => new Game_ChangeLog
			{
				time = DateTimeOffset.FromUnixTimeSeconds(long.Parse(f[0])).LocalDateTime,
				content = f[1]
			}).ToList();
		}
	}

	/// <summary>The local accounts, each with its Options_N.rvdata.</summary>
	static class AccountUtilities
	{
		public const int MAXUSERS = 4, MAXSLOTS = 3;
		/// <summary>Set when accounts change; the menu then shows its rows again.</summary>
		public static bool request_global_refresh;

		static string file_name(int account_number) { return string.Format("Options_{0}.rvdata", account_number); }

		public static AccountData readPreferences(BinaryReader br)
		{
			var a = new AccountData(br.ReadInt32());
			a.slot_id = br.ReadInt32();
			a.username = br.ReadString();
			a.displayname = br.ReadString();
			a.password = br.ReadString();
			return a;
		}

		public static void writePreferences(AccountData a)
		{
			using (var bw = new BinaryWriter(FileTools.OpenStreamWrite(file_name(a.account_number), FileMode.Create)))
			{
				bw.Write(a.account_number);
				bw.Write(a.slot_id);
				bw.Write(a.username ?? "");
				bw.Write(a.displayname ?? "");
				bw.Write(a.password ?? "");
			}
		}

		public static AccountData load(int account_number)
		{
			if (!FileTools.FileExists(file_name(account_number))) return new AccountData(account_number);
			using (BinaryReader br = FileTools.Saves.OpenStreamBinaryRead(file_name(account_number)))
				return readPreferences(br);
		}

		/// <summary>Plays the given account; the one played before was kept at each change.</summary>
		public static void switch_to(AccountData a)
		{
			Preferences.instance.account = a;
			Preferences.Save();
			WebServices.setup_blob(a.username, a.displayname, a.slot_id);
		}

		public static void delete_account(int account_number)
		{
			foreach (string f in new[] { file_name(account_number) }.Concat(Enumerable.Range(0, MAXSLOTS).Select(i => LoadSaveUtilities.slot_file(account_number, i))))
				if (FileTools.FileExists(f))
					FileTools.Saves.DeleteFile(f);
		}
	}

	/// <summary>The game slots of the played account: the party, saved in Save_A_S.rvdata.</summary>
	static class LoadSaveUtilities
	{
		public static string slot_file(int account_number, int slot) { return string.Format("Save_{0}_{1}.rvdata", account_number, slot); }

		static string played_file { get { return slot_file(Preferences.account_number, Preferences.instance.account.slot_id); } }

		public static void save_temp()
		{
			using (var bw = new BinaryWriter(FileTools.OpenStreamWrite(played_file, FileMode.Create)))
			{
				bw.Write(Globals.game_party.members.Count);
				foreach (Game_Actor m in Globals.game_party.members)
				{
					bw.Write(m.actor_id);
					bw.Write(m.level);
					bw.Write(m.hp);
					bw.Write(m.mp);
				}
			}
		}

		/// <summary>The played slot's party, or a new game's where it has no save.</summary>
		public static void load_party()
		{
			Globals.game_party = new Game_Party();
			if (!FileTools.FileExists(played_file)) return;
			Globals.game_party.members.Clear();
			using (BinaryReader br = FileTools.Saves.OpenStreamBinaryRead(played_file))
				for (int n = br.ReadInt32(); n > 0; n--)
				{
					int id = br.ReadInt32();
					Globals.game_party.members.Add(new Game_Actor(Globals.data_actors.First(a => a.id == id))
						{ level = br.ReadInt32(), hp = br.ReadInt32(), mp = br.ReadInt32() });
				}
		}

		public static void load_game_slot(int slot)
		{
			save_temp();
			Preferences.instance.account.slot_id = slot;
			Preferences.Save();
			onSlotChanged(false);
		}

		public static void delete_game_slot(int slot)
		{
			string f = slot_file(Preferences.account_number, slot);
			if (FileTools.FileExists(f))
				FileTools.Saves.DeleteFile(f);
		}

		/// <summary>Goes on with the played account and slot; with refresh, its server data is fetched again.</summary>
		public static void onSlotChanged(bool refresh)
		{
			load_party();
			var a = Preferences.instance.account;
			WebServices.setup_blob(a.username, a.displayname, a.slot_id);
			Globals.offlineScheduler.Start();
			SocialUtilities.TerminateMessage();
			AccountUtilities.request_global_refresh = true;
			if (refresh)
				Globals.net_publicData.refresh_net_data(() => AccountUtilities.request_global_refresh = true);
		}
	}

	static class Scene_File
	{
		public static bool save_exists(int slot)
		{
			return FileTools.FileExists(LoadSaveUtilities.slot_file(Preferences.account_number, slot));
		}
	}
}
