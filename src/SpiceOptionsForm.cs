using System.Collections.Generic;
using System.IO;

namespace AlvoDor
{
    /// <summary>
    /// The SPICE option lines that the user keeps in a plain text file under
    /// Package.ApplicationDirectory, one a line, and the netlist copies that carry them.
    /// </summary>
    public static class SpiceOptionsForm
    {
        private static string OptionsFile
        {
            get { return Package.ApplicationDirectory + "\\spiceoptions.txt"; }
        }

        public static bool UsingOptions()
        {
            return File.Exists(OptionsFile) && File.ReadAllText(OptionsFile).Trim().Length > 0;
        }

        /// <summary>
        /// Writes a copy of the netlist with the option lines ahead of its .end (at its end when it
        /// has none) and returns the copy's path.
        /// </summary>
        public static string SetOptions(string netlist)
        {
            var lines = new List<string>(File.ReadAllLines(netlist));
            int end = lines.FindLastIndex(line => line.Trim().ToLower() == ".end");
            lines.InsertRange(end < 0 ? lines.Count : end, File.ReadAllLines(OptionsFile));
            string copy = netlist + ".options";
            File.WriteAllLines(copy, lines);
            return copy;
        }
    }
}
