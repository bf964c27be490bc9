// Stand-in for WP7RootToolsSDK, the rooted phone's native access library, which no registry serves.
// It serves the phone's file system from the folder of this machine that PHONE_ROOT names,
// with only the members that the app's logic calls.
using System;
using System.Collections.Generic;
using System.IO;

namespace WP7RootToolsSDK
{
    public class FileSystemEntry
    {
        public string Name { get; internal set; }
        public string Path { get; internal set; }
        public bool IsFile { get { return this is File; } }
        public bool IsFolder { get { return this is Folder; } }
    }

    public class File : FileSystemEntry
    {
        public long Size { get; internal set; }
    }

    public class Folder : FileSystemEntry
    {
        public List<FileSystemEntry> GetSubItems()
        {
            List<FileSystemEntry> items = new List<FileSystemEntry>();
            foreach (string local in Directory.GetFileSystemEntries(FileSystem.LocalPath(Path)))
            {
                string name = System.IO.Path.GetFileName(local);
                string path = Path.TrimEnd('\\') + "\\" + name;
                if (Directory.Exists(local))
                    items.Add(new Folder { Name = name, Path = path });
                else
                    items.Add(new File { Name = name, Path = path, Size = new FileInfo(local).Length });
            }
            return items;
        }
    }

    public static class FileSystem
    {
        // Phone paths use backslashes, with or without a leading or trailing one.
        internal static string LocalPath(string path)
        {
            return System.IO.Path.Combine(System.Environment.GetEnvironmentVariable("PHONE_ROOT"), path.Trim('\\').Replace('\\', '/'));
        }

        public static Folder GetFolder(string path)
        {
            if (!Directory.Exists(LocalPath(path)))
                throw new DirectoryNotFoundException(path);
            return new Folder { Name = System.IO.Path.GetFileName(path.TrimEnd('\\')), Path = path };
        }

        public static byte[] ReadFile(string path)
        {
            return System.IO.File.ReadAllBytes(LocalPath(path));
        }
    }

    public static class Environment
    {
        public static bool HasRootAccess()
        {
            string root = System.Environment.GetEnvironmentVariable("PHONE_ROOT");
            return !string.IsNullOrEmpty(root) && Directory.Exists(root);
        }
    }

    public static class Applications
    {
        // The stand-in phone keeps no table of apps' display names.
        public static string GetApplicationName(Guid productId)
        {
            throw new NotSupportedException("no display names on the stand-in phone");
        }
    }
}
