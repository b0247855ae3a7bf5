// Stand-ins for outside services the game calls: the crash and analytics service's integrity check
// (Insights) and the device's mail composer (ApplicationUtilities). No service is reached; each keeps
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

        public static void supportMail()
        {
            SupportMailsOpened++;
        }
    }
}
