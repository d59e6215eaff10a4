using System;
using System.IO;

namespace IANETExport
{
	/// <summary>
	/// The class is a utility class for printing messages for use by the IANETExport program.
	/// </summary>
	sealed class Logging
	{
		/// <summary>
		/// Computed once, from the executable name, when the class is first used.
		/// </summary>
		static string execName = new FileInfo(Environment.GetCommandLineArgs()[0]).Name;
		
        Logging()
		{
		}

		internal static void WriteError(string message)
		{
			Console.Error.WriteLine(execName + " " + Messages.Get("Logging.Error") + " " + message);
		}

		internal static void WriteWarning(string message)
		{
            // Warnings go to both standard output and standard error, while errors go to standard
            // error only.
            message = execName + " " + Messages.Get("Logging.Warning") + " " + message;
            Console.Out.WriteLine(message);
            Console.Error.WriteLine(message);
		}
	}
}
