/*
 * Log that keeps each message's plain text in a private list, with no category or time, and never
 * writes a file, because flushing does nothing.
 */
using System.Collections.Generic;
using System.Security.Cryptography;

namespace Common
{
    public class MemoryLog : Log
    {
        List<string> fullFile = new List<string>();

        public MemoryLog()
            : base(null, null, false, false, false)
        {
        }

        public override void log(string text, Category cat)
        {
            fullFile.Add(text);
        }

        public override void Flush()
        {
        }

        public override void transferDataToFile()
        {
        }
    }
}
