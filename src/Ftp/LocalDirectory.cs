/*
 * Pairs a name with a string-keyed map of LocalFile entries that starts empty; unlike Name, Files
 * can be reassigned.
 */
using System.Collections.Generic;

namespace AlvoDor.Ftp {
    public class LocalDirectory {
        public readonly string Name;
        public Dictionary<string, LocalFile> Files;

        public LocalDirectory(string name) {
            this.Name  = name;
            this.Files = new Dictionary<string, LocalFile>();
        }
    }
}
