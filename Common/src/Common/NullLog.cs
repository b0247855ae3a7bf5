/*
 * Log that discards every message: logging, flushing and file transfer all do nothing, and no file
 * manager is ever used.
 */
namespace Common
{
    public class NullLog : Log
    {
        public NullLog()
            : base(null, null, false, false, false)
        {
        }

        public override void log(string text, Category cat)
        {
        }

        public override void Flush()
        {
        }

        public override void transferDataToFile()
        {
        }
    }
}
