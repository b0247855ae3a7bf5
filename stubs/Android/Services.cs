// Stand-ins for outside services the game calls: the crash and analytics service's integrity check
// (Insights) and the device's mail composer and browser (ApplicationUtilities). No service is reached; each keeps
// what it was asked, for a run or a test to read.
namespace ProjectOne
{
    public static class Insights
    {
        /// <summary>Whether a check of the game files was asked for.</summary>
        public static bool IntegrityCheckRequested;

        public static void ForceIntegrityCheck()
        {
            IntegrityCheckRequested = true;
        }
    }

    public static class ApplicationUtilities
    {
        /// <summary>How many times the mail to support was opened.</summary>
        public static int SupportMailsOpened;

        /// <summary>The pages the browser was asked to open.</summary>
        public static System.Collections.Generic.List<string> OpenedPages = new System.Collections.Generic.List<string>();

        public static void supportMail(string subject = null)
        {
            SupportMailsOpened++;
        }

        public static void open_http(string url)
        {
            OpenedPages.Add(url);
        }
    }
}
