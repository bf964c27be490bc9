/*
 * Scans the phone's application install and data folders through WP7RootToolsSDK and builds one
 * applicationData per install subfolder. Load stores both folder listings in fields; then, for
 * each install subfolder, AddApplication finds the install and data entries with that name and
 * constructs the entry. ApplicationAdded is raised for each entry built successfully.
 * LanguageManager has to be set before Load, since every entry receives it.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using WP7RootToolsSDK;
using appSiege;

namespace appSeige
{
    public class applicationList
    {
        public List<applicationData> applications = new List<applicationData>();

        public delegate void dApplicationAdded(applicationData data);

        public event dApplicationAdded ApplicationAdded;

        private List<FileSystemEntry> DataFolders;
        private List<FileSystemEntry> InstallFolders;

        public applicationList()
        {
        }

        /// <summary>
        /// Names match case-insensitively, and when several entries match, the last one wins. data
        /// stays null when no data folder has the name. If the constructor throws, the result is
        /// null and Load skips it.
        /// </summary>
        private applicationData AddApplication(string entryguid)
        {
            FileSystemEntry install = null;
            FileSystemEntry data = null;

            foreach (FileSystemEntry entry in InstallFolders)
            {
                if (entry.Name.ToLower() == entryguid.ToLower())
                {
                    install = entry;
                }
            }

            foreach (FileSystemEntry entry in DataFolders)
            {
                if (entry.Name.ToLower() == entryguid.ToLower())
                {
                    data = entry;
                }
            }

            try
            {
                return new applicationData(entryguid, install, data, LanguageManager);
            }
            catch (Exception)
            {
                return null;
            }
        }

        public langMan LanguageManager { get; set; }

        internal void Load()
        {
            // Both listings are stored before the loop because AddApplication searches them.
            Folder fldr = FileSystem.GetFolder(@"\Applications\Data\");
            DataFolders = fldr.GetSubItems();

            fldr = FileSystem.GetFolder(@"\Applications\Install");
            InstallFolders = fldr.GetSubItems();

            foreach (FileSystemEntry entry in InstallFolders)
            {
                // Files in the install folder are ignored; only folders become applications.
                if (entry.IsFolder)
                {
                    applicationData data = AddApplication(entry.Name);
                    if (data != null)
                    {
                        applications.Add(data);
                        if (ApplicationAdded != null)
                            ApplicationAdded(data);
                    }
                }
            }

            // An entry for My Documents\Zune is appended last without raising ApplicationAdded, so
            // listeners see it only through the list itself.
            applications.Add(new specialApplicationData(@"My Documents\Zune", LanguageManager));
        }
    }
}
