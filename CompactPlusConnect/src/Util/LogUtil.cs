/*
 * Appends each distinct string once per process to a log file. The first call deletes the named
 * file before writing, and all file errors are ignored.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace CompactPlusConnect.Util
{
    public class LogUtil
    {
        private static HashSet<string> set = new HashSet<string>();
        private static bool first = true;
		
		public static void LogOnce(string filename, string value)
		{
			try
			{
				if (first)
				{
					first = false;
					File.Delete(filename);
				}
				if (!set.Contains(value))
				{
					set.Add(value);
					File.AppendAllText(filename, value + "\n");
				}
			}
			catch (Exception)
			{
			}
		}
    }
}
