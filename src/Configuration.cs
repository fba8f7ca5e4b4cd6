using System.Collections.Generic;
using System.IO;

namespace AlvoDor
{
    /// <summary>
    /// Package's settings, kept as name=value lines in a plain file under
    /// Package.ApplicationDirectory, so a value set in one run of the program is read by the next.
    /// </summary>
    public static class Configuration
    {
        private static string SettingsFile
        {
            // The path is joined with a backslash, as the tests' own settings paths are.
            get { return Package.ApplicationDirectory + "\\settings.txt"; }
        }

        public static bool IsOpenPlotter()
        {
            // A missing entry counts as true; a stored value other than True or False, in any
            // case, makes bool.Parse throw.
            return bool.Parse(Get("OpenPlotter", bool.TrueString));
        }

        public static void SetOpenPlotter(bool openPlotter)
        {
            Set("OpenPlotter", openPlotter.ToString());
        }

        public static bool IsShowRaw()
        {
            return bool.Parse(Get("ShowRaw", bool.FalseString));
        }

        public static void SetShowRaw(bool showRaw)
        {
            Set("ShowRaw", showRaw.ToString());
        }

        // With no engine saved, the caller's default is returned.
        public static string GetEngine(string defaultEngine)
        {
            return Get("Engine", defaultEngine);
        }

        public static void SetEngine(string engine)
        {
            Set("Engine", engine);
        }

        private static Dictionary<string, string> Read()
        {
            var settings = new Dictionary<string, string>();
            if (File.Exists(SettingsFile))
            {
                foreach (string line in File.ReadAllLines(SettingsFile))
                {
                    int split = line.IndexOf('=');
                    // A line with no '=' or an empty name is skipped. The value keeps any later
                    // '=' characters, and if a name repeats, the last line wins.
                    if (split > 0)
                        settings[line.Substring(0, split)] = line.Substring(split + 1);
                }
            }
            return settings;
        }

        private static string Get(string name, string defaultValue)
        {
            string value;
            // The file is read again on every call, so a value written by Set is seen at once.
            return Read().TryGetValue(name, out value) ? value : defaultValue;
        }

        private static void Set(string name, string value)
        {
            // Set rewrites the whole file from what Read kept, so skipped lines are lost.
            var settings = Read();
            settings[name] = value;
            var lines = new List<string>();
            foreach (var setting in settings)
                lines.Add(setting.Key + "=" + setting.Value);
            // WriteAllLines does not create folders, so the folder must exist first.
            Directory.CreateDirectory(Package.ApplicationDirectory);
            File.WriteAllLines(SettingsFile, lines);
        }
    }
}
