/*
 * Describes one installed application for listing and size reporting, as a data-contract record
 * with an id, a display name, install and data byte totals, an icon and a checked flag. The
 * constructor keeps the language manager and calls Init. Init parses the id, reads a title from
 * the app manifest when no name is set yet, then walks the install and data folders recursively to
 * sum their file sizes. The derived class reuses Init for a plain folder, passing an empty id and
 * no install folder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Runtime.Serialization;
using WP7RootToolsSDK;
using System.IO;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using appSiege;

namespace appSeige
{
    [DataContract]
    public class applicationData
    {
        [DataMember]
        public Guid ApplicationId;

        [IgnoreDataMember]
        protected langMan languageManager;

        public string ApplicationGuid { get { return ApplicationId.ToString(); } }

        [DataMember]
        internal string _name = "";
        public string ApplicationName { get {
            if(_name.StartsWith("@") && _name.Contains(".dll"))
            {

                try{
                    if(_name.Contains("\""))
                        _name = _name.Substring(0,_name.IndexOf("\""));
                    return Applications.GetApplicationName(ApplicationId);
                }
                catch
                    {
                    return System.Net.HttpUtility.HtmlDecode(_name);
                    }
            }
            else
                return System.Net.HttpUtility.HtmlDecode(_name); 
        } set { _name = value; } }

        [DataMember]
        internal long _dataSize;
        public long DataSize { get { return _dataSize; } }
        public string DataSizeStr { get { if (languageManager != null) { return languageManager.Translate("RES_DATA_SIZE") + FormatSize(_dataSize); } return "Data size: " + FormatSize(_dataSize); } }
        [DataMember]
        internal long _installSize;
        public long InstallSize { get { return _installSize; } }
        public string InstallSizeStr { get { if (languageManager != null) { return languageManager.Translate("RES_INSTALL_SIZE") + FormatSize(_installSize); } return "Install size: " + FormatSize(_installSize); } }
        public long TotalSize {get { return _installSize + _dataSize;} }
        /// <summary>
        /// Rounds to whole megabytes with Math.Round's default to-even rule, e.g. 1,572,864 bytes
        /// is 1.5 MB and shows as 2.
        /// </summary>
        public double TotalSizeMB { get { return Math.Round((_installSize + _dataSize) / 1024.0 / 1024.0); } }
        [DataMember]
        public string Icon { get; set; }
        [DataMember]
        public bool IsChecked { get; set; }

        public static string FormatSize(long size)
        {
            // The division is done on longs before the cast, so the fraction is dropped first:
            // 1,500,000 bytes gives 1464, shown as "1,464 KB" with the current culture's
            // separator.
            double sizeKB = Math.Round((double)(size / 1024));
            return String.Format("{0:0,0}",sizeKB) + " KB";
        }

        [IgnoreDataMember]
        public List<FileSystemEntry> DataFolderEntries = new List<FileSystemEntry>();

        [IgnoreDataMember]
        public List<FileSystemEntry> InstallFolderEntries = new List<FileSystemEntry>();

        [IgnoreDataMember]
        private FileSystemEntry _install, _data;

        /// <summary>
        /// The derived class constructor chains to this one and then calls Init itself.
        /// </summary>
        public applicationData() { }

        public applicationData(string entryguid, FileSystemEntry install, FileSystemEntry data, langMan langManager)
        {
            languageManager = langManager;
            Init(entryguid, install, data);
        }

        protected void Init(string entryguid, FileSystemEntry install, FileSystemEntry data)
        {
            _install = install;
            _data = data;

            // If the id does not parse, ApplicationId is left as Guid.Empty and the name and sizes
            // are not touched.
            if (Guid.TryParse(entryguid,out ApplicationId))
            {
                // The derived class sets a name before calling Init, so it skips the manifest
                // read.
                if(ApplicationName == "")
                    GetNameForApp(install,entryguid);
                
                // The totals are added into the backing fields by ref, and a null folder adds
                // nothing.
                LoadFolder(install, ref InstallFolderEntries, ref _installSize);
                LoadFolder(data, ref DataFolderEntries, ref _dataSize);
            }
        }

        private void GetNameForApp(FileSystemEntry install, string productId)
        {
            byte[] manifestByte = FileSystem.ReadFile(PathCombine(install.Path, @"Install\WMAppManifest.xml"));
            string manifestContents = System.Text.Encoding.UTF8.GetString(manifestByte, 0, manifestByte.Length);

            // If neither of the first two characters is '<', the bytes are read again as UTF-16.
            if (manifestContents[0] != '<' && manifestContents[1] != '<')
                manifestContents = System.Text.Encoding.Unicode.GetString(manifestByte, 0, manifestByte.Length);

            // Takes the text after the first Title=" (7 characters), and the next step cuts it at
            // the following quote, e.g. Title="Maps" Author= gives Maps.
            ApplicationName = manifestContents.Substring(manifestContents.IndexOf("Title=\"") + 7);
            if(ApplicationName.Contains("\""))
                ApplicationName = ApplicationName.Substring(0, ApplicationName.IndexOf("\""));
        }

        private string PathCombine(string path1, string path2)
        {
            // A second path that starts with a backslash is returned unchanged; otherwise a single
            // separator is placed between the two parts.
            if(path2.StartsWith("\\"))
                return path2;
            else if (path1.EndsWith("\\"))
                return path1 + path2;
            else
                return path1 + "\\" + path2;
        }

        private void LoadFolder(FileSystemEntry baseFolder, ref List<FileSystemEntry> FolderEntries, ref long size)
        {
            if (baseFolder != null)
                DoOneFolder(baseFolder, ref FolderEntries, ref size);            
        }

        /// <summary>
        /// Walks the tree depth-first, adding each file's Size and recursing into each subfolder.
        /// </summary>
        private static void DoOneFolder(FileSystemEntry baseFolder, ref List<FileSystemEntry> FolderEntries, ref long size)
        {
            Folder folder = FileSystem.GetFolder(baseFolder.Path);

            List<FileSystemEntry> subItems = folder.GetSubItems();

            foreach (FileSystemEntry file in subItems)
            {
                if (file.IsFile)
                    size += ((WP7RootToolsSDK.File)file).Size;
                if (file.IsFolder)
                    DoOneFolder(file, ref FolderEntries, ref size);
            }
        }
    }

    [DataContract]
    public class specialApplicationData : applicationData
    {
        public specialApplicationData(string folder, langMan langManager)
        {
            languageManager = langManager;
            Folder f = FileSystem.GetFolder(folder);

            // Keeps everything after the first backslash, e.g. "\Temp" becomes "Temp".
            ApplicationName = folder.Substring(folder.IndexOf("\\")+1);

            // Counts only the given folder, as data, under an empty id.
            Init(Guid.Empty.ToString(),null,f);
        }
    }
}

namespace appSiege
{
    public enum SortingMethod
    {
        Asc,
        Desc
    }
}
