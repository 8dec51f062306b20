/*
 * Writes an exception's message and stack trace, or plain text, to standard output through the
 * console.
 */
using System;

namespace ValteNex.Apps.Commandline
{
	public class Err
	{
		public static void WriteLine(Exception ex)
		{
			Console.WriteLine(ex.Message);
			Console.WriteLine(ex.StackTrace);
		}

		public static void WriteLine(string text)
		{
			Console.WriteLine(text);
		}

		public static void Write(string text)
		{
			Console.Write(text);
		}
	}
}
