/*
 * Reads and writes items of an ini file ("[section]" lines followed by "key=value" lines) in plain
 * managed code, in the manner of the Windows profile calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Utils
{
    public static class IniFileManager
    {
        /// <summary>
        /// Replaces the content of value with the item's value, or with defaultValue when the file,
        /// the section or the key is missing, cut to size - 1 characters.
        /// </summary>
        public static void ReadIniItem(string section, string key, string defaultValue, StringBuilder value, int size, string path)
        {
            string result = defaultValue;
            if (File.Exists(path))
            {
                string[] lines = File.ReadAllLines(path);
                int keyLine = FindKey(lines, FindSection(lines, section), key);
                if (keyLine >= 0)
                {
                    result = lines[keyLine].Substring(lines[keyLine].IndexOf('=') + 1).Trim();
                }
            }
            value.Clear();
            value.Append(result.Length < size ? result : result.Substring(0, Math.Max(size - 1, 0)));
        }

        /// <summary>
        /// Sets the item's value, adding the key, and the section when it is missing; every other
        /// line of the file stays as it was.
        /// </summary>
        public static void WriteIniItem(string section, string key, string value, string path)
        {
            List<string> lines = new List<string>(File.Exists(path) ? File.ReadAllLines(path) : new string[0]);
            string item = key + "=" + value;
            int sectionLine = FindSection(lines, section);
            int keyLine = FindKey(lines, sectionLine, key);
            if (keyLine >= 0)
            {
                lines[keyLine] = item;
            }
            else if (sectionLine >= 0)
            {
                lines.Insert(sectionLine + 1, item);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(item);
            }
            File.WriteAllLines(path, lines);
        }

        /// <summary>
        /// Index of the "[section]" line, or -1.
        /// </summary>
        private static int FindSection(IList<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; ++i)
            {
                if (string.Equals(lines[i].Trim(), "[" + section + "]", StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Index of the key's line inside the section that starts at sectionLine, or -1.
        /// </summary>
        private static int FindKey(IList<string> lines, int sectionLine, string key)
        {
            if (sectionLine < 0)
            {
                return -1;
            }
            for (int i = sectionLine + 1; i < lines.Count && !lines[i].Trim().StartsWith("["); ++i)
            {
                int eq = lines[i].IndexOf('=');
                if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
