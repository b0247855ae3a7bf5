// Stand-in for the game's web server: a small HTTP server on 127.0.0.1 that answers the game's web client
// (change log, accounts, friends, messages, leaderboard, feedback) from the state it keeps in memory and from
// changelog.txt. Start: dotnet run --project stubs/Server [port] (8080 by default).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace ServerStandIn
{
	public class GameServer
	{
		class Account
		{
			public string User, Pass, Name;
			public HashSet<string> Friends = new HashSet<string>();
			public HashSet<string> Incoming = new HashSet<string>();
			public HashSet<string> Outgoing = new HashSet<string>();
			public HashSet<string> Locked = new HashSet<string>();
			public List<KeyValuePair<string, string>> Messages = new List<KeyValuePair<string, string>>();
		}

		class Feedback
		{
			public int Id;
			public long Time;
			public string Author, Text;
			public HashSet<string> Likers = new HashSet<string>();
		}

		readonly HttpListener listener = new HttpListener();
		readonly object sync = new object();
		readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
		readonly List<Feedback> feedbacks = new List<Feedback>();
		long clock;

		static readonly HashSet<string> Authenticated = new HashSet<string> { "/user_login", "/pass_change", "/friends_list", "/friends_send",
			"/friends_accept", "/friends_decline", "/friends_lock", "/friends_unlock", "/friends_remove", "/friends_delete_request",
			"/message_send", "/feedback_new", "/feedback_like" };

		static void Main(string[] args)
		{
			int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
			Start(port);
			Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/");
			Thread.Sleep(Timeout.Infinite);
		}

		public static GameServer Start(int port)
		{
			GameServer server = new GameServer();
			server.listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			server.listener.Start();
			new Thread(server.Loop) { IsBackground = true }.Start();
			return server;
		}

		public void Stop()
		{
			lock (sync)
			{
				listener.Close();
			}
		}

		void Loop()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return;
				}
				string reply;
				lock (sync)
				{
					try
					{
						reply = Handle(context.Request.RawUrl);
					}
					catch (Exception e)
					{
						reply = "Error 500: " + Clean(e.Message);
					}
				}
				try
				{
					byte[] body = Encoding.UTF8.GetBytes(reply);
					context.Response.StatusCode = 200;
					context.Response.ContentType = "text/plain; charset=utf-8";
					context.Response.ContentLength64 = body.Length;
					context.Response.OutputStream.Write(body, 0, body.Length);
					context.Response.Close();
				}
				catch (Exception)
				{
				}
			}
		}

		static string Clean(string value)
		{
			return value.Replace('|', ' ').Replace('\n', ' ');
		}

		static Dictionary<string, string> ParseQuery(string query)
		{
			Dictionary<string, string> result = new Dictionary<string, string>();
			foreach (string pair in query.Split('&', StringSplitOptions.RemoveEmptyEntries))
			{
				int eq = pair.IndexOf('=');
				string key = eq < 0 ? pair : pair.Substring(0, eq);
				string value = eq < 0 ? "" : pair.Substring(eq + 1);
				result[Uri.UnescapeDataString(key.Replace('+', ' '))] = Uri.UnescapeDataString(value.Replace('+', ' '));
			}
			return result;
		}

		static string Ok(IEnumerable<string> rows)
		{
			StringBuilder text = new StringBuilder("OK");
			foreach (string row in rows)
			{
				text.Append('\n').Append(row);
			}
			return text.ToString();
		}

		int Points(Account account)
		{
			return 10 * account.Friends.Count + feedbacks.Where(f => f.Author == account.User).Sum(f => f.Likers.Count(l => l != account.User));
		}

		int Rank(Account account)
		{
			return 1 + Points(account) / 10;
		}

		string Handle(string rawUrl)
		{
			int mark = rawUrl.IndexOf('?');
			string path = Uri.UnescapeDataString(mark < 0 ? rawUrl : rawUrl.Substring(0, mark));
			Dictionary<string, string> q = ParseQuery(mark < 0 ? "" : rawUrl.Substring(mark + 1));
			Func<string, string> arg = key => q.TryGetValue(key, out string value) ? value : "";
			Func<string, int> num = key => int.TryParse(arg(key), out int value) ? value : 0;
			string user = arg("user"), name = arg("name");
			accounts.TryGetValue(user, out Account me);
			bool valid = me != null && me.Pass == arg("pass");
			accounts.TryGetValue(name, out Account other);

			switch (path)
			{
				case "/ping":
					return "OK";
				case "/changelog":
					return Changelog(Math.Max(0, num("page")), num("lang"), long.TryParse(arg("time"), out long time) ? time : 0);
				case "/user_register":
					if (user == "" || arg("pass") == "")
						return "Error 400: Empty username or password";
					if (me != null)
						return "Error 409: Username already taken";
					accounts[user] = new Account { User = user, Pass = arg("pass"), Name = arg("name") == "" ? user : arg("name") };
					return "OK";
				case "/pass_reset":
					return me == null ? "Error 404: Unknown user" : "OK";
				case "/leaderboard":
					return Ok(accounts.Values.OrderByDescending(Points).ThenBy(a => a.User, StringComparer.Ordinal)
						.Select((a, i) => (i + 1) + "|" + Clean(a.Name) + "|" + Points(a)).Skip(Math.Max(0, num("start"))).Take(Math.Max(0, num("count"))));
				case "/feedback_list":
					return FeedbackList(num("sort"), Math.Max(0, num("page")), valid ? user : null);
			}
			if (!Authenticated.Contains(path))
				return "Error 404: Unknown request";
			if (!valid)
				return "Error 401: Username or password invalid";

			switch (path)
			{
				case "/user_login":
					return "OK\n" + Clean(me.Name) + "|" + Rank(me);
				case "/pass_change":
					if (arg("new") == "")
						return "Error 400: Empty password";
					me.Pass = arg("new");
					return "OK";
				case "/friends_list":
					return Ok(new[] { Rank(me).ToString() }
						.Concat(Rows(me.Friends, 0)).Concat(Rows(me.Incoming, 1)).Concat(Rows(me.Outgoing, 2)));
				case "/friends_send":
					if (other == null)
						return "Error 404: Unknown user";
					if (other == me)
						return "Error 400: Cannot befriend yourself";
					if (other.Locked.Contains(user))
						return "Error 403: Request refused";
					if (me.Friends.Contains(name) || me.Outgoing.Contains(name))
						return "Error 409: Already requested";
					if (me.Incoming.Contains(name))
						return Befriend(me, other);
					me.Outgoing.Add(name);
					other.Incoming.Add(user);
					return "OK";
				case "/friends_accept":
					if (other == null || !me.Incoming.Contains(name))
						return "Error 404: No such request";
					return Befriend(me, other);
				case "/friends_decline":
					if (other == null || !me.Incoming.Contains(name))
						return "Error 404: No such request";
					me.Incoming.Remove(name);
					other.Outgoing.Remove(user);
					return "OK";
				case "/friends_lock":
					if (other == null)
						return "Error 404: Unknown user";
					me.Incoming.Remove(name);
					other.Outgoing.Remove(user);
					me.Locked.Add(name);
					return "OK";
				case "/friends_unlock":
					return me.Locked.Remove(name) ? "OK" : "Error 404: User not locked";
				case "/friends_remove":
					if (other == null || !me.Friends.Contains(name))
						return "Error 404: Not a friend";
					me.Friends.Remove(name);
					other.Friends.Remove(user);
					return "OK";
				case "/friends_delete_request":
					if (other == null || !me.Outgoing.Contains(name))
						return "Error 404: No such request";
					me.Outgoing.Remove(name);
					other.Incoming.Remove(user);
					return "OK";
				case "/message_send":
					if (other == null || !me.Friends.Contains(name))
						return "Error 403: Not a friend";
					if (arg("text") == "")
						return "Error 400: Empty message";
					other.Messages.Add(new KeyValuePair<string, string>(user, arg("text")));
					return "OK";
				case "/feedback_new":
					if (arg("text") == "")
						return "Error 400: Empty feedback";
					feedbacks.Add(new Feedback { Id = feedbacks.Count + 1, Author = user, Text = arg("text"), Time = ++clock });
					return "OK";
				case "/feedback_like":
					Feedback feedback = feedbacks.FirstOrDefault(f => f.Id.ToString() == arg("id"));
					if (feedback == null)
						return "Error 404: Unknown feedback";
					if (feedback.Author == user)
						return "Error 403: Own feedback";
					return feedback.Likers.Add(user) ? "OK" : "Error 409: Already liked";
			}
			return "Error 404: Unknown request";
		}

		IEnumerable<string> Rows(HashSet<string> names, int type)
		{
			return names.OrderBy(n => n, StringComparer.Ordinal).Select(n => Clean(n) + "|" + type + "|" + Rank(accounts[n]));
		}

		string Befriend(Account me, Account other)
		{
			me.Incoming.Remove(other.User);
			me.Outgoing.Remove(other.User);
			other.Incoming.Remove(me.User);
			other.Outgoing.Remove(me.User);
			me.Friends.Add(other.User);
			other.Friends.Add(me.User);
			return "OK";
		}

		string FeedbackList(int sort, int page, string asker)
		{
			IEnumerable<Feedback> newest = feedbacks.OrderByDescending(f => f.Time);
			if (sort == 1)
				newest = feedbacks.OrderBy(f => accounts[f.Author].Name, StringComparer.Ordinal).ThenByDescending(f => f.Time);
			else if (sort == 2)
				newest = feedbacks.OrderByDescending(f => f.Likers.Count).ThenByDescending(f => f.Time);
			return Ok(newest.Skip(page * 10).Take(10).Select(f => f.Id + "|" + f.Likers.Count(l => l != asker) + "|"
				+ (asker != null && f.Likers.Contains(asker) ? 1 : 0) + "|" + Clean(accounts[f.Author].Name) + "|" + Clean(f.Text)));
		}

		string Changelog(int page, int lang, long time)
		{
			List<KeyValuePair<long, string>> notes = new List<KeyValuePair<long, string>>();
			foreach (string line in File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "changelog.txt")))
			{
				string[] parts = line.Split('|', 3);
				if (line.StartsWith("#") || parts.Length < 3 || !long.TryParse(parts[0], out long stamp) || parts[1].Trim() != lang.ToString())
					continue;
				notes.Add(new KeyValuePair<long, string>(stamp, parts[2]));
			}
			long newest = notes.Count > 0 ? notes.Max(n => n.Key) : time;
			return Ok(new[] { newest.ToString() }.Concat(notes.Where(n => n.Key > time).OrderByDescending(n => n.Key)
				.Skip(page * 5).Take(5).Select(n => n.Key + "|" + Clean(n.Value))));
		}
	}
}
