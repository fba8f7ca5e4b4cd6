using System.Collections.Generic;
using System.IO;
using System;
using System.Windows.Forms;
using System.Xml.XPath;

namespace AlvoDor.Ftp
{
    /// <summary>
    /// Represents a virtual directory on a remote server
    /// </summary>
    internal class Directory
    {
        public string Path { get; set; }

        public Dictionary<string, File> Files { get; set; }

        public Directory()
        {
            Files = new Dictionary<string, File>();
        }
    }

    /// <summary>
    /// Represents a virtual file on a remote server
    /// </summary>
    public class File
    {
        // Full path of the file
        public readonly string Path;

        // Filename 
        public readonly string Name;

        // Is it a directory or a file?
        public readonly bool IsDir;

        // When was it modified last?
        public readonly DateTime Modified;

        // Linux-format permissions (rwxrwxrwx)
        public readonly string Permissions;

        /// <summary>
        /// Constructs a new object containing information about a remote file
        /// </summary>
        public File(string path, string name, bool dir, string mod, string perms)
        {
            // Every text argument must be present; a missing one throws before any field is set.
            if (path == null || name == null || mod == null || perms == null)
            {
                throw new ArgumentNullException("Invalid file");
            }
            Path = path;
            Name = name;
            IsDir = dir;
            // A date that does not parse is ignored and leaves Modified at DateTime.MinValue
            // instead of failing construction.
            DateTime.TryParse(mod, out Modified);
            Permissions = perms;
        }

        /// <summary>
        /// Compares files and directories based on their properties
        /// </summary>
        public override bool Equals(object obj)
        {
            if (this == obj)
            {
                return true;
            }
            if ((obj is File) == false)
            {
                return false;
            }
            File file = (File)obj;
            // Two files are equal only if name, path, kind, modification time and permissions all
            // match.
            return (Name.Equals(file.Name) && Path.Equals(file.Path)
                   && IsDir.Equals(file.IsDir) && Modified.Equals(file.Modified)
                   && Permissions.Equals(file.Permissions));
        }

        /// <summary>
        /// The hash comes from object identity, so two equal files can still hash differently when
        /// used as dictionary keys.
        /// </summary>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return Path + "/" + Name;
        }
    }
}
