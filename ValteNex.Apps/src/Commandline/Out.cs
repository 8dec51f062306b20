/*
 * Writes to the console only when a message's level is at or below one shared static verbose
 * level, which starts at 1 and applies to every caller.
 */
using System;
using System.Data.SqlClient;

namespace ValteNex.Apps.Commandline
{
    public static class Out
    {
        private static int verboseLevel = 1;

        public static void SetVerboseLevel(int verboseLevel)
        {
            Out.verboseLevel = verboseLevel;
        }

        public static void WriteLine(string text, int verboseLevel)
        {
            // With the level at 1, messages at 0 or 1 print and messages at 2 are skipped.
            if (Out.verboseLevel < verboseLevel) return;

            System.Console.WriteLine(text);
        }

        public static void Write(string text, int verboseLevel)
        {
            if (Out.verboseLevel < verboseLevel) return;

            System.Console.Write(text);
        }
    }
}
