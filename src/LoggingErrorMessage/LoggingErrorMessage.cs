/*
 * Writes error messages to a log file for each day, creating the folder first so the append has a
 * directory to write into.
 */
using System;
using System.IO;

namespace LoggingErrorMessage
{
    public class LoggingErrorMessage
    {
        // Appends one dated line to ErrorLog_yyyyMMdd.txt in folder
        public static void WriteErrorLog(string folder, string page, string function, string message)
        {
            Directory.CreateDirectory(folder);
            // The file name carries today's date, so each day starts a new file. Fields are joined
            // by single spaces.
            File.AppendAllText(Path.Combine(folder, "ErrorLog_" + DateTime.Now.ToString("yyyyMMdd") + ".txt"),
                DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + page + " " + function + " " + message + Environment.NewLine);
        }
    }
}
