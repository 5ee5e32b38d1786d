// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices, not served) and, behind it, for
// the Exchange / Office 365 server, which can't be had here. The mailbox lives on this machine under
// the folder that ExchangeService.Url names: one subfolder per mailbox ("default" when none is
// named), one subfolder per mail folder, with its folder class in "folder.class", and each saved item
// one text file of its properties.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Microsoft.Exchange.WebServices.Data
{
    public enum WellKnownFolderName
    {
        MsgFolderRoot,
        Inbox,
        Calendar,
        Contacts,
        Tasks
    }

    public class ExchangeService
    {
        internal const string ClassFile = "folder.class";

        public Uri Url { get; set; }

        public FindFoldersResults FindFolders(FolderId parentFolderId, FolderView view)
        {
            FindFoldersResults results = new FindFoldersResults();
            foreach (string path in Directory.GetDirectories(PathOf(parentFolderId)).OrderBy(p => p).Take(view.PageSize))
            {
                results.Add(Folder.Bind(this, new FolderId(parentFolderId, Path.GetFileName(path))));
            }
            return results;
        }

        /// <summary>
        /// The folder on this machine that holds the folder with that id.
        /// </summary>
        internal string PathOf(FolderId id)
        {
            if (Url == null)
            {
                throw new InvalidOperationException("The Url of the ExchangeService must be set before the server is called.");
            }
            return Path.Combine(Url.LocalPath, string.IsNullOrEmpty(id.Mailbox) ? "default" : id.Mailbox, id.FolderPath);
        }
    }

    public class FolderId
    {
        internal readonly string Mailbox;
        // The folder's path inside the mailbox, parts separated by "/". The root's is "".
        internal readonly string FolderPath;
        internal readonly WellKnownFolderName? WellKnownName;

        public FolderId(WellKnownFolderName folderName, string mailbox = null)
        {
            Mailbox = mailbox;
            WellKnownName = folderName;
            FolderPath = folderName == WellKnownFolderName.MsgFolderRoot ? "" : folderName.ToString();
        }

        internal FolderId(FolderId parent, string name)
        {
            Mailbox = parent.Mailbox;
            FolderPath = parent.FolderPath == "" ? name : parent.FolderPath + "/" + name;
        }
    }

    public class FolderView
    {
        public FolderView(int pageSize)
        {
            PageSize = pageSize;
        }

        public int PageSize { get; }
    }

    public class FindFoldersResults : List<Folder>
    {
    }

    public class Folder
    {
        private readonly ExchangeService service;

        public Folder(ExchangeService service)
        {
            this.service = service;
        }

        public FolderId Id { get; private set; }
        public string DisplayName { get; set; }
        public string FolderClass { get; set; }

        public static Folder Bind(ExchangeService service, WellKnownFolderName name)
        {
            return Bind(service, new FolderId(name));
        }

        /// <summary>
        /// A well-known folder is made when the mailbox lacks it. Any other folder must exist.
        /// </summary>
        public static Folder Bind(ExchangeService service, FolderId id)
        {
            string path = service.PathOf(id);
            string classFile = Path.Combine(path, ExchangeService.ClassFile);
            if (id.WellKnownName != null && !Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
                File.WriteAllText(classFile, WellKnownClass(id.WellKnownName.Value));
            }
            if (!Directory.Exists(path))
            {
                throw new DirectoryNotFoundException("The folder " + id.FolderPath + " does not exist in the mailbox.");
            }
            return new Folder(service)
            {
                Id = id,
                DisplayName = Path.GetFileName(path.TrimEnd('/')),
                FolderClass = File.Exists(classFile) ? File.ReadAllText(classFile) : ""
            };
        }

        private static string WellKnownClass(WellKnownFolderName name)
        {
            switch (name)
            {
                case WellKnownFolderName.Contacts: return "IPF.Contact";
                case WellKnownFolderName.Calendar: return "IPF.Appointment";
                case WellKnownFolderName.Tasks: return "IPF.Task";
                case WellKnownFolderName.Inbox: return "IPF.Note";
                default: return "";
            }
        }

        /// <summary>
        /// Makes this folder as a child of the parent folder.
        /// </summary>
        public void Save(FolderId parentFolderId)
        {
            FolderId id = new FolderId(parentFolderId, DisplayName);
            string path = service.PathOf(id);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, ExchangeService.ClassFile), FolderClass ?? "");
            Id = id;
        }
    }
}
