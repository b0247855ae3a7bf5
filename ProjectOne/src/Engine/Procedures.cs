using System;
using System.Collections.Generic;
using System.Linq;
using JalraDex;

namespace ProjectOne
{
	/// <summary>What a procedure was given, asked and answered; its callback reads it.</summary>
	class ProcedureData : Dictionary<string, object>
	{
	}

	/// <summary>
	/// A request to the game's server with the texts it asks the player first. The callback gets
	/// whether it worked and input_data, where "result" is the server's reply.
	/// </summary>
	class Procedure
	{
		public delegate void Callback(bool success, ProcedureData data);

		public ProcedureData input_data = new ProcedureData();
		Action<Procedure> body;
		Callback callback;

		public Procedure(Action<Procedure> body, Callback callback)
		{
			this.body = body;
			this.callback = callback;
		}

		public void run() { body(this); }

		public void finish(bool success)
		{
			callback?.Invoke(success, input_data);
		}

		public string text(string key) { return input_data[key].ToString(); }

		/// <summary>Asks the player a text kept under key; an empty one or a cancel fails.</summary>
		public void ask(string key, string title, Action next)
		{
			Globals.textInput_window.Ask(title, answer =>
			{
				if (string.IsNullOrEmpty(answer))
				{
					input_data["nullString"] = true;
					finish(false);
					return;
				}
				input_data[key] = answer;
				next();
			});
		}

		/// <summary>Sends the request; a success hands the reply's rows on, else the procedure fails.</summary>
		public void request(string api, GetParams query, Action<string[]> next)
		{
			SmartRequest.GET(WebServices.endpoint + api, query, result =>
			{
				input_data["result"] = result;
				if (WebServices.IsSuccess(result))
					next(WebConstants.level_2_split(result));
				else
					finish(false);
			});
		}
	}

	/// <summary>The procedures of the social menu.</summary>
	static class ProcFactory
	{
		/// <summary>The party kept for a new game plus.</summary>
		public class PlusMode_Data
		{
			public List<Game_Actor> party;

			public void Save() { party = Globals.game_party.members.ToList(); }
		}

		/// <summary>The query with the played account's name and password.</summary>
		static GetParams signed(GetParams query)
		{
			query["user"] = Preferences.username;
			query["pass"] = Preferences.instance.account.password;
			return query;
		}

		static Procedure on_name(string api, string name, Procedure.Callback callback)
		{
			return new Procedure(p => p.request(api, signed(new GetParams { { "name", name } }), r => p.finish(true)), callback);
		}

		/// <summary>Signs in with the name and password; on success the played account takes them.</summary>
		static void login(Procedure p, string user, string pass)
		{
			p.request("user_login", new GetParams { { "user", user }, { "pass", pass } }, r =>
			{
				string[] f = WebConstants.level_1_split(r[1]);
				var a = Preferences.instance.account;
				a.username = user;
				a.password = pass;
				a.displayname = f[0];
				SocialUtilities.Rank = int.Parse(f[1]);
				AccountUtilities.switch_to(a);
				p.finish(true);
			});
		}

		public static Procedure Friends_Accetta_Proc(string name, Procedure.Callback callback) { return on_name("friends_accept", name, callback); }
		public static Procedure Friends_declina_Proc(string name, Procedure.Callback callback) { return on_name("friends_decline", name, callback); }
		public static Procedure User_refuseAndLockInReq_Proc(string name, Procedure.Callback callback) { return on_name("friends_lock", name, callback); }
		public static Procedure Friends_Remove_Proc(string name, Procedure.Callback callback) { return on_name("friends_remove", name, callback); }
		public static Procedure Friends_DeleteRequest_Proc(string name, Procedure.Callback callback) { return on_name("friends_delete_request", name, callback); }

		public static Procedure Friends_Send_Request_Proc(Procedure.Callback callback)
		{
			return new Procedure(p => p.ask("name", Vocab.soc_fri_send_new_request,
				() => p.request("friends_send", signed(new GetParams { { "name", p.text("name") } }), r => p.finish(true))), callback);
		}

		public static Procedure Friends_UnlockUser_Proc(Procedure.Callback callback)
		{
			return new Procedure(p => p.ask("name", Vocab.soc_fri_unban_user,
				() => p.request("friends_unlock", signed(new GetParams { { "name", p.text("name") } }), r => p.finish(true))), callback);
		}

		public static Procedure sendMessageFriend(string name, Procedure.Callback callback)
		{
			return new Procedure(p => p.ask("text", Vocab.sendMessage,
				() => p.request("message_send", signed(new GetParams { { "name", name }, { "text", p.text("text") } }), r => p.finish(true))), callback);
		}

		/// <summary>The friends and requests, each "name|type|rank", after the player's own rank.</summary>
		public static Procedure Friends_Total_List_Proc(Procedure.Callback callback)
		{
			return new Procedure(p => p.request("friends_list", signed(new GetParams()), r =>
			{
				SocialUtilities.Rank = int.Parse(r[1]);
				SocialUtilities.friendsList = r.Skip(2).Select(row => WebConstants.level_1_split(row)).Select(f => new FriendConnection
				{
					name = f[0],
					type = (FriendConnection.ConnectionType)int.Parse(f[1]),
					rank = int.Parse(f[2])
				}).ToList();
				p.finish(true);
			}), callback);
		}

		public static Procedure Feedback_new_Proc(Procedure.Callback callback)
		{
			return new Procedure(p => p.ask("text", Vocab.crea_feedback,
				() => p.request("feedback_new", signed(new GetParams { { "text", p.text("text") } }), r => p.finish(true))), callback);
		}

		public static Procedure Feedback_Like_Proc(int id, int app, Procedure.Callback callback)
		{
			return new Procedure(p => p.request("feedback_like", signed(new GetParams { { "id", id }, { "app", app } }), r => p.finish(true)), callback);
		}

		/// <summary>A page of feedback, "id|likes|liked|author|text"; page 0 replaces the list, later pages add to it.</summary>
		public static Procedure FeedBack_List_Proc(int sort, int page, Procedure.Callback callback)
		{
			return new Procedure(p => p.request("feedback_list", signed(new GetParams { { "sort", sort }, { "page", page } }), r =>
			{
				if (page == 0)
					SocialUtilities.feedbackList.Clear();
				foreach (string[] f in r.Skip(1).Select(row => WebConstants.level_1_split(row)))
					SocialUtilities.feedbackList.Add(new Feedback { id = int.Parse(f[0]), like_num = int.Parse(f[1]), liked = f[2] == "1", testo = f[4] });
				p.finish(true);
			}), callback);
		}

		public static Procedure User_passReset_Proc(Procedure.Callback callback)
		{
			return new Procedure(p => p.request("pass_reset", new GetParams { { "user", p.text("username") } }, r => p.finish(true)), callback);
		}

		public static Procedure User_passChange_Proc(Procedure.Callback callback)
		{
			return new Procedure(p => p.ask("new", Vocab.password_prompt, () => p.request("pass_change", signed(new GetParams { { "new", p.text("new") } }), r =>
			{
				Preferences.instance.account.password = p.text("new");
				Preferences.Save();
				p.finish(true);
			})), callback);
		}

		/// <summary>Plays the account; a registered one signs in again.</summary>
		public static Procedure User_ChangeAccount_Proc(int account_number, Procedure.Callback callback)
		{
			return new Procedure(p =>
			{
				AccountData a = AccountUtilities.load(account_number);
				AccountUtilities.switch_to(a);
				if (string.IsNullOrEmpty(a.username))
					p.finish(true);
				else
					login(p, a.username, a.password);
			}, callback);
		}

		public static Procedure User_Create_Proc(int account_number, Procedure.Callback callback)
		{
			return new Procedure(p =>
			{
				AccountUtilities.switch_to(new AccountData(account_number));
				p.finish(true);
			}, callback);
		}

		/// <summary>A new account whose first slot starts with the kept party.</summary>
		public static Procedure User_Create_NGP_Proc(PlusMode_Data data, int account_number, Procedure.Callback callback)
		{
			return new Procedure(p =>
			{
				AccountUtilities.switch_to(new AccountData(account_number));
				Globals.game_party.members = data.party;
				LoadSaveUtilities.save_temp();
				LoadSaveUtilities.onSlotChanged(false);
				p.finish(true);
			}, callback);
		}

		/// <summary>
		/// Plays the account "account_number" of input_data and signs it in with the name and
		/// password the player gives; a name in names is refused as a duplicate.
		/// </summary>
		public static Procedure User_RecoverAccount_Proc(Procedure.Callback callback, List<string> names)
		{
			return new Procedure(p =>
			{
				int n = (int)p.input_data["account_number"];
				if (n != Preferences.account_number)
					AccountUtilities.switch_to(new AccountData(n));
				p.ask("user", Vocab.username_prompt, () =>
				{
					if (names.Contains(p.text("user")))
					{
						p.input_data["nomeDuplicato"] = true;
						p.finish(false);
						return;
					}
					p.ask("pass", Vocab.password_prompt, () => login(p, p.text("user"), p.text("pass")));
				});
			}, callback);
		}

		public static Procedure User_RegisterAccount_Proc(int step, Procedure.Callback callback)
		{
			return User_RegisterAccount_Proc_NoBrowser(step, new List<string>(), callback);
		}

		/// <summary>Registers the played account under a name and password the player gives; a name in locked is refused.</summary>
		public static Procedure User_RegisterAccount_Proc_NoBrowser(int step, List<string> locked, Procedure.Callback callback)
		{
			return new Procedure(p => p.ask("user", Vocab.username_prompt, () =>
			{
				if (locked.Contains(p.text("user")))
				{
					p.input_data["error"] = Vocab.duplicate;
					p.finish(false);
					return;
				}
				p.ask("pass", Vocab.password_prompt, () =>
					p.request("user_register", new GetParams { { "user", p.text("user") }, { "pass", p.text("pass") }, { "name", p.text("user") } },
						r => login(p, p.text("user"), p.text("pass"))));
			}), callback);
		}
	}
}
