/*
 * The game's debug console. trace, warning and error print one line each to standard output,
 * prefixed with the time of day while traceTimeStamp is on. A scene controller registers the
 * handler of typed commands with setExecuteCommandCallback; executeCommand takes the line a user
 * types, splits it into words and hands them to that handler (first word = command). DEBUG and
 * visible are the console's switches as the game sets them; output is printed either way.
 */
using System;
using System.Globalization;
using System.Linq;

namespace branoren
{
	public class MyConsole
	{
		private static Action<string[]> _executeCommandCallback;

		public static readonly MyConsole instance = new MyConsole();

		public static bool traceTimeStamp = true;
		public static bool DEBUG = false;
		public static bool visible = false;

		protected MyConsole()
		{
		}

		public static void trace(params object[] args)
		{
			print(string.Empty, args);
		}

		public static void warning(params object[] args)
		{
			print("WARNING: ", args);
		}

		public static void error(params object[] args)
		{
			print("ERROR: ", args);
		}

		public static void setExecuteCommandCallback(Action<string[]> callback)
		{
			_executeCommandCallback = callback;
		}

		/// <summary>
		/// Runs a typed command line: splits it on white space and passes the words to the
		/// registered handler. A blank line does nothing.
		/// </summary>
		public void executeCommand(string line)
		{
			string[] words = (line ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) return;

			if (_executeCommandCallback == null)
			{
				warning("No command handler for \"" + words[0] + "\"");
				return;
			}
			_executeCommandCallback(words);
		}

		/// <summary>
		/// Standard output cannot be wiped, so clearing marks where the console was emptied.
		/// </summary>
		public void clear()
		{
			print(string.Empty, new object[] { "--- console cleared ---" });
		}

		private static void print(string prefix, object[] args)
		{
			string text = args == null ? "null" : string.Join(" ", args.Select(a => a == null ? "null" : a.ToString()));
			if (traceTimeStamp)
			{
				prefix = "[" + DateTime.Now.ToString("HH:mm:ss.fff", CultureInfo.InvariantCulture) + "] " + prefix;
			}
			System.Console.Out.WriteLine(prefix + text);
		}
	}
}
