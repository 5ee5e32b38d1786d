// Stand-in for Aspose.Email's PersonalStorage (paid licence, not used). It is not a real PST file:
// the store is one zip file at the given path. "store.name" holds the store's display name, each
// folder is a directory entry such as "Contacts/", a predefined folder holds a ".predefined" entry
// naming which one it is, and each added item is an Outlook .msg entry in its folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Aspose.Email.Mapi;

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion
    {
        Ansi,
        Unicode
    }

    public enum StandardIpmFolder
    {
        Inbox,
        Outbox,
        SentItems,
        Drafts,
        Appointments,
        Contacts,
        Journal
    }

    public class FolderInfo
    {
        private readonly ZipArchive zip;
        // The folder's entry name, such as "Contacts/". The root folder's is "".
        internal readonly string Path;

        internal FolderInfo(ZipArchive zip, string path)
        {
            this.zip = zip;
            Path = path;
        }

        public string DisplayName
        {
            get { return Path.TrimEnd('/').Split('/').Last(); }
        }

        public IEnumerable<FolderInfo> EnumerateFolders()
        {
            return zip.Entries.Where(e => IsChild(e.FullName) && e.FullName.EndsWith("/")).Select(e => new FolderInfo(zip, e.FullName)).ToList();
        }

        public FolderInfo AddSubFolder(string name)
        {
            zip.CreateEntry(Path + name + "/");
            return new FolderInfo(zip, Path + name + "/");
        }

        /// <summary>
        /// Adds the item as the folder's next numbered .msg entry, after any that are there.
        /// </summary>
        public void AddMapiMessageItem(MapiMessageItemBase item)
        {
            int count = zip.Entries.Count(e => IsChild(e.FullName) && e.FullName.EndsWith(".msg"));
            MemoryStream msg = new MemoryStream();
            item.SaveMsg(msg);
            using (Stream entry = zip.CreateEntry(Path + count + ".msg").Open())
            {
                msg.WriteTo(entry);
            }
        }

        // True for an entry directly inside this folder, whether a subfolder or an item.
        private bool IsChild(string name)
        {
            if (name.Length <= Path.Length || !name.StartsWith(Path))
            {
                return false;
            }
            int slash = name.IndexOf('/', Path.Length);
            return slash < 0 || slash == name.Length - 1;
        }
    }

    public class PersonalStorage : IDisposable
    {
        private readonly ZipArchive zip;

        private PersonalStorage(string path, FileMode mode)
        {
            zip = new ZipArchive(new FileStream(path, mode), ZipArchiveMode.Update);
            RootFolder = new FolderInfo(zip, "");
        }

        public static PersonalStorage Create(string path, FileFormatVersion version)
        {
            return new PersonalStorage(path, FileMode.CreateNew);
        }

        /// <summary>
        /// Opens an existing store. Items added to it go beside the ones it holds.
        /// </summary>
        public static PersonalStorage FromFile(string path, bool writable)
        {
            return new PersonalStorage(path, FileMode.Open);
        }

        public FolderInfo RootFolder { get; }

        // The store's own properties are kept on the storage itself.
        public PersonalStorage Store
        {
            get { return this; }
        }

        public void ChangeDisplayName(string name)
        {
            zip.GetEntry("store.name")?.Delete();
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry("store.name").Open()))
            {
                writer.Write(name);
            }
        }

        public FolderInfo CreatePredefinedFolder(string name, StandardIpmFolder type)
        {
            FolderInfo folder = RootFolder.AddSubFolder(name);
            using (StreamWriter writer = new StreamWriter(zip.CreateEntry(folder.Path + ".predefined").Open()))
            {
                writer.Write(type);
            }
            return folder;
        }

        /// <summary>
        /// Returns the predefined folder of that type, or null when the store has none.
        /// </summary>
        public FolderInfo GetPredefinedFolder(StandardIpmFolder type)
        {
            foreach (ZipArchiveEntry entry in zip.Entries.Where(e => e.FullName.EndsWith("/.predefined")).ToList())
            {
                using (StreamReader reader = new StreamReader(entry.Open()))
                {
                    if (reader.ReadToEnd() == type.ToString())
                    {
                        return new FolderInfo(zip, entry.FullName.Substring(0, entry.FullName.Length - ".predefined".Length));
                    }
                }
            }
            return null;
        }

        public void Dispose()
        {
            zip.Dispose();
        }
    }
}
