using System.IO;
using RPG;

namespace ProjectOne
{
	/// <summary>
	/// The game's words, read from Data/Vocab.en.txt and then from the chosen language's file.
	/// </summary>
	static class Vocab
	{
		public static string options, credits, opt_touchScale, opt_touchOpacity, opt_performances, opt_menu_background,
			opt_lighting, opt_tile_buffering, opt_advanced, notifications, silent_mode, language, opt_reset,
			sync_achievements, completion, journal, achievements, achi_synced, crowd_translation, crowd_translation_info,
			control_center, developer_switches, battle_tester, game_log, on, off, click_to_start, emerge,
			level_a, hp_a, mp_a;
		public static string[] options_names, input_options, soc_report_problem, opt_forceIntegrityCheck, achi_descr,
			credits_text, language_names, language_codes;

		public static void Load(string language)
		{
			DataFile.Load(typeof(Vocab), Path.Combine(Globals.data_folder, "Vocab.en.txt"));
			string path = Path.Combine(Globals.data_folder, "Vocab." + language + ".txt");
			if (language != "en" && File.Exists(path))
				DataFile.Load(typeof(Vocab), path);
			TextCache.achi_Desc.Clear();
			GcmService.language = language;
		}
	}
}
