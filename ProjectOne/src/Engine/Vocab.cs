/*
 * Fills the static word fields that windows and messages draw, by reading data files through
 * DataFile.Load. Load reads the English file first and then, for any other language whose file
 * exists, reads that language's file. Until Load has run, every field is null, and
 * Window_Base.draw_text_now draws nothing for null text. Load also clears the cached achievement
 * descriptions and passes the language code on to GcmService.
 */
using System.IO;
using RPG;

namespace ProjectOne
{
	/// <summary>
	/// The game's words, read from Data/Vocab.en.txt and then from the chosen language's file.
	/// </summary>
	static class Vocab
	{
		/// <summary>
		/// Single words and labels, each set from the data file by DataFile.Load; a word that no
		/// file sets stays null.
		/// </summary>
		public static string options, credits, opt_touchScale, opt_touchOpacity, opt_performances, opt_menu_background,
			opt_lighting, opt_tile_buffering, opt_advanced, notifications, silent_mode, language, opt_reset,
			sync_achievements, completion, journal, achievements, achi_synced, crowd_translation, crowd_translation_info,
			control_center, developer_switches, battle_tester, game_log, on, off, click_to_start, emerge,
			level_a, hp_a, mp_a,
			mm_social, soc_manage_account, soc_manage_game, soc_change_account, soc_friends, feedback, soc_register,
			soc_link_to_account, soc_recover_password, soc_refresh, soc_friend_list, soc_fri_send_new_request,
			soc_fri_INCOMING_REQUESTS, soc_fri_FRIEND_LIST, soc_fri_REQUESTS_SENT, soc_fri_accept, soc_fri_refuse,
			soc_fri_refuse_ban, soc_fri_challenge, soc_fri_remove, soc_fri_unban_user, sendMessage, cancel,
			soc_account_create_plus, soc_message, soc_message_create, soc_message_pattern, soc_message_sentence1,
			soc_message_sentence2, soc_message_sentence3, soc_manage_messages, account_recover, account_create,
			account_login, account_delete, account_label, guest, ShopCancel, crea_feedback, likeit, likenum, prevPage,
			nextPage, classificUpdateTerminated, networkSuccess, networkFail, failRequest, feedbackFail, mailSent,
			newPassOk, registrationSuccess, duplicate, username_or_password_invalid_message, accountTextNull,
			operation_in_progress, net_connection_error, username_prompt, password_prompt, net_no_changelog_to_show,
			net_unable_to_download_changelog, leaderboard;
		/// <summary>
		/// Words that come as lists, such as option names and credit lines, set by DataFile.Load in
		/// the same way.
		/// </summary>
		public static string[] options_names, input_options, soc_report_problem, opt_forceIntegrityCheck, achi_descr,
			credits_text, language_names, language_codes, soc_chat, account_options, deleteConfirm, feedbackArray;

		public static void Load(string language)
		{
			// The English file is read on every call, even when another language is chosen, so it
			// is read before the chosen file.
			DataFile.Load(typeof(Vocab), Path.Combine(Globals.data_folder, "Vocab.en.txt"));
			string path = Path.Combine(Globals.data_folder, "Vocab." + language + ".txt");
			// For "en" the English file is not read a second time, and a language with no file
			// leaves the fields as the English read set them.
			if (language != "en" && File.Exists(path))
				DataFile.Load(typeof(Vocab), path);
			// Empties TextCache.achi_Desc after the words are reloaded, so that nothing in it is
			// kept across a change of language.
			TextCache.achi_Desc.Clear();
			// GcmService gets the requested code even when no file for it was found.
			GcmService.language = language;
		}
	}
}
