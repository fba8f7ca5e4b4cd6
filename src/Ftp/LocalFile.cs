/*
 * Holds an entry name and whether that entry is a directory; neither can change after
 * construction.
 */
namespace AlvoDor.Ftp {
    public class LocalFile {
        public readonly string Name;
        public readonly bool   IsDir;

        public LocalFile(string name, bool isDir) {
            this.Name  = name;
            this.IsDir = isDir;
        }
    }
}
