/*
 * Reads and writes key values in an INI file, keeping no state between calls except the file name.
 * Each public call reads the whole file into a list of lines, finds the section and key by a
 * linear scan, edits the list, and writes every line back in the system default encoding. A
 * section runs from its bracketed header line up to the next header line. A key line is any line
 * with text before its first '='. A key above the first header is never found.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ServerCommonLibrary.Common
{
    /// <summary>
    /// Reads and writes one INI file ([Section] lines, Key=Value lines); section and key names
    /// match without regard to case. A write creates the file, the section or the key as needed.
    /// </summary>
    public class IniHelper
    {
        private readonly string FFileName;

        public IniHelper(string AFileName)
        {
            FFileName = AFileName;
        }

        public string ReadString(string ASection, string AKey, string ADefault)
        {
            List<string> lines = ReadLines();
            // FindKey gives -1 both for a missing section and for a missing key, so either case
            // returns ADefault.
            int index = FindKey(lines, ASection, AKey);
            if (index < 0)
                return ADefault;
            string line = lines[index];
            // The value is everything after the first '=', trimmed, so "Path = C:\a=b" yields
            // "C:\a=b".
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public void WriteString(string ASection, string AKey, string AValue)
        {
            List<string> lines = ReadLines();
            string entry = AKey + "=" + AValue;
            int index = FindKey(lines, ASection, AKey);
            // The whole line is replaced, so the key's former spacing is lost and the key takes
            // the caller's casing.
            if (index >= 0)
                lines[index] = entry;
            else
            {
                int section = FindSection(lines, ASection);
                if (section < 0)
                {
                    // A missing section is added at the end of the file, with the key as its only
                    // line.
                    lines.Add("[" + ASection + "]");
                    lines.Add(entry);
                }
                else
                {
                    // The key goes after the section's last line, before the next header: for
                    // ["[A]","x=1","[B]"], adding y to A inserts at index 2.
                    int end = section + 1;
                    while (end < lines.Count && !IsSection(lines[end]))
                        end++;
                    lines.Insert(end, entry);
                }
            }
            string dir = Path.GetDirectoryName(FFileName);
            if (!string.IsNullOrEmpty(dir))
                Directory.CreateDirectory(dir);
            File.WriteAllLines(FFileName, lines.ToArray(), Encoding.Default);
        }

        /// <summary>
        /// Removes the section and its keys; a missing section or file is left as it is.
        /// </summary>
        public void EraseSection(string ASection)
        {
            List<string> lines = ReadLines();
            int section = FindSection(lines, ASection);
            if (section < 0)
                return;
            // The removed range is the header plus every line up to the next header, blank lines
            // included.
            int end = section + 1;
            while (end < lines.Count && !IsSection(lines[end]))
                end++;
            lines.RemoveRange(section, end - section);
            File.WriteAllLines(FFileName, lines.ToArray(), Encoding.Default);
        }

        /// <summary>
        /// Every write goes to the file at once, so nothing is left to write here.
        /// </summary>
        public void UpdateFile()
        {
        }

        private List<string> ReadLines()
        {
            // A missing file counts as empty, so reads return the default and the first write
            // creates the file.
            return File.Exists(FFileName) ? new List<string>(File.ReadAllLines(FFileName, Encoding.Default)) : new List<string>();
        }

        private static bool IsSection(string ALine)
        {
            string line = ALine.Trim();
            return line.StartsWith("[") && line.EndsWith("]");
        }

        private static int FindSection(List<string> ALines, string ASection)
        {
            // The first matching header wins, so a repeated section further down is never read or
            // written.
            for (int i = 0; i < ALines.Count; i++)
                if (IsSection(ALines[i]) && string.Equals(ALines[i].Trim().Trim('[', ']').Trim(), ASection, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        private static int FindKey(List<string> ALines, string ASection, string AKey)
        {
            int section = FindSection(ALines, ASection);
            if (section < 0)
                return -1;
            for (int i = section + 1; i < ALines.Count && !IsSection(ALines[i]); i++)
            {
                // eq > 0 skips lines with no '=' and lines that start with '='.
                int eq = ALines[i].IndexOf('=');
                if (eq > 0 && string.Equals(ALines[i].Substring(0, eq).Trim(), AKey, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
