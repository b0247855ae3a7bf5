using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using Common;

namespace JalraDex
{
	/// <summary>
	/// The game's web services. A reply is a first line "OK" or "Error NNN: reason", then a row per
	/// line (level 2) with its fields split by '|' (level 1).
	/// </summary>
	public static class WebServices
	{
		/// <summary>Whether the server answered the last request.</summary>
		public static bool isOnline_cached;
		static string user = "", name = "";
		static int slot;

		public static string endpoint { get { return "http://" + RPG.Constants.current_endpoint + "/"; } }
		public static string changelog_api { get { return endpoint + "changelog"; } }

		public static bool IsSuccess(string result)
		{
			return result != null && (result == "OK" || result.StartsWith("OK\n"));
		}

		/// <summary>The account that the requests speak for, and its game slot.</summary>
		public static void setup_blob(string username, string displayname, int slot_id)
		{
			user = username ?? "";
			name = displayname ?? "";
			slot = slot_id;
		}

		/// <summary>Asks the server whether it is there; the answer sets isOnline_cached.</summary>
		public static void check_online()
		{
			SmartRequest.GET(endpoint + "ping", new GetParams { { "user", user }, { "slot", slot } }, r => { }, 5);
		}
	}

	public static class WebConstants
	{
		public static string[] level_2_split(string text) { return text.Split('\n'); }
		public static string[] level_1_split(string text) { return text.Split('|'); }
	}

	/// <summary>The query of a GET request.</summary>
	public class GetParams : Dictionary<string, object>
	{
		public string query
		{
			get { return string.Join("&", this.Select(p => Uri.EscapeDataString(p.Key) + "=" + Uri.EscapeDataString(Convert.ToString(p.Value) ?? ""))); }
		}
	}

	/// <summary>
	/// GET requests sent through Common.RequestInfo. The answers are handed to their callbacks on the
	/// game's thread, from Dispatch; a request that fails gives the text of its WebException.
	/// </summary>
	public static class SmartRequest
	{
		static ConcurrentQueue<Action> answers = new ConcurrentQueue<Action>();
		static int next_id;

		public static void GET(string url, GetParams query, Action<string> callback, int timeoutInSecs = 10, bool compression = true)
		{
			var request = WebRequest.CreateHttp(query == null || query.Count == 0 ? url : url + "?" + query.query);
			if (compression)
				request.AutomaticDecompression = DecompressionMethods.GZip;
			var info = new RequestInfo(request, ++next_id);
			info.timeout = timeoutInSecs > 0 ? timeoutInSecs * 1000 : timeoutInSecs;
			try
			{
				info.BeginGetResponse(ar =>
				{
					string result;
					try
					{
						using (var response = info.request.EndGetResponse(ar))
						using (var reader = new StreamReader(response.GetResponseStream()))
							result = reader.ReadToEnd();
						WebServices.isOnline_cached = true;
					}
					catch (WebException e)
					{
						WebServices.isOnline_cached = false;
						result = e.ToString();
					}
					answers.Enqueue(() => callback(result));
				}, null);
			}
			catch (WebException e)
			{
				WebServices.isOnline_cached = false;
				answers.Enqueue(() => callback(e.ToString()));
			}
		}

		/// <summary>Runs the callbacks of the answers that came; the game calls it each frame.</summary>
		public static void Dispatch()
		{
			while (answers.TryDequeue(out Action answer))
				answer();
		}
	}
}
