/*
 * Appends lines to a daily text log in the application's data folder, each with a timestamp and a
 * level. Every public method goes through Write. Under one lock, Write creates the folder if
 * needed, renames a file from an earlier day by its last-write date, and appends the line with any
 * exception text. IO and access errors are dropped rather than passed to callers.
 */
using System;
using System.IO;
using System.Text;

namespace Galbenia.Logging
{
    /// <summary>
    /// The framework's text log: data/GalbeniaLog.txt of the web application. The file of an
    /// earlier day is kept as GalbeniaLog.txt.yyyyMMdd.
    /// </summary>
    public static class Log
    {
        /// <summary>
        /// Makes writers in this process take turns, so renaming and appending do not interleave.
        /// </summary>
        static readonly object sync = new object();

        static string FileName
        {
            get { return Path.Combine(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"), "GalbeniaLog.txt"); }
        }

        static void Write(string level, string message, Exception ex)
        {
            lock (sync)
            {
                try
                {
                    string file = FileName;
                    Directory.CreateDirectory(Path.GetDirectoryName(file));
                    // Renaming happens on the first write of a new day; e.g. a file last written
                    // the day before becomes GalbeniaLog.txt plus that date, and the new line
                    // starts a fresh file.
                    if (File.Exists(file) && File.GetLastWriteTime(file).Date != DateTime.Now.Date)
                    {
                        string old = file + "." + File.GetLastWriteTime(file).ToString("yyyyMMdd");
                        // If a file for that date already exists, nothing is moved and new lines
                        // keep going to the current file.
                        if (!File.Exists(old)) File.Move(file, old);
                    }
                    StringBuilder line = new StringBuilder();
                    line.Append(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff")).Append(' ').Append(level).Append(' ').Append(message);
                    // An exception goes on its own line after the message, in its ToString form.
                    if (ex != null) line.AppendLine().Append(ex);
                    File.AppendAllText(file, line.AppendLine().ToString(), Encoding.UTF8);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }
            }
        }

        public static void Debug(string message)
        {
            Write("DEBUG", message, null);
        }

        public static void Info(string message)
        {
            Write("INFO", message, null);
        }

        public static void Warn(string message)
        {
            Write("WARN", message, null);
        }

        public static void Error(string message)
        {
            Write("ERROR", message, null);
        }

        public static void Error(string message, Exception ex)
        {
            Write("ERROR", message, ex);
        }
    }
}
