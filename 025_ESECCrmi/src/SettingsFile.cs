using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Xml;

using LandetroLogging;

namespace ESECCrmi
{
    /// <summary>
    /// One settings file: &lt;Settings&gt;&lt;Configuration section="..."&gt;&lt;Key&gt;value&lt;/Key&gt;...
    /// in the data folder (or an absolute path); Begin/Commit/Cancel lock the file across processes.
    /// </summary>
    public abstract class SettingsFile
    {
        #region Private Members

        private const int LockTimeoutMs = 15000;

        protected XmlDocument document;
        protected string section;
        private FileStream lockStream;

        /// <summary>
        /// The lock files held by this process.
        /// </summary>
        private static readonly HashSet<string> heldLocks = new HashSet<string>();

        #endregion

        #region Constructors

        protected SettingsFile(string fileName) : this(fileName, null)
        {
        }

        /// <param name="fileName">A name in the data folder, or an absolute path.</param>
        /// <param name="section">The Configuration section Get/SetProperty work on.</param>
        protected SettingsFile(string fileName, string section)
        {
            FileName = ResolvePath(Path.IsPathRooted(fileName) ? fileName : Path.Combine(CRMIIni.DataDir, fileName));
            this.section = section;
            Reload();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Full path of the file.
        /// </summary>
        public string FileName { get; private set; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Selects the section the properties are read from and written to.
        /// </summary>
        public void SetModule(string section)
        {
            this.section = section;
        }

        /// <summary>
        /// The value of a key of the current section, "" when missing.
        /// </summary>
        public string GetProperty(string key)
        {
            XmlElement node = FindKey(key);
            return node == null ? String.Empty : node.InnerText;
        }

        /// <summary>
        /// An attribute of a key of the current section, "" when missing.
        /// </summary>
        public string GetProperty(string key, string attribute)
        {
            XmlElement node = FindKey(key);
            return node == null ? String.Empty : node.GetAttribute(attribute);
        }

        /// <summary>
        /// The text of a key (multi-line texts).
        /// </summary>
        public string GetText(string key)
        {
            return GetProperty(key);
        }

        public void SetProperty(string key, string value)
        {
            XmlElement node = FindKey(key);
            if (node == null)
            {
                node = document.CreateElement(key);
                GetSection(true).AppendChild(node);
            }
            node.InnerText = value ?? String.Empty;
        }

        public bool PropertyExists(string key)
        {
            return FindKey(key) != null;
        }

        /// <summary>
        /// Starts a transaction: locks the file across processes and reloads it.
        /// </summary>
        public void Begin()
        {
            Begin(GetType().Name);
        }

        public void Begin(string callerTag)
        {
            if (lockStream == null)
                lockStream = AcquireLock(FileName, callerTag);
            Reload();
        }

        /// <summary>
        /// Writes the document and ends the transaction.
        /// </summary>
        public void Commit()
        {
            try
            {
                Save();
            }
            finally
            {
                ReleaseLock();
            }
        }

        /// <summary>
        /// Drops the changes and ends the transaction.
        /// </summary>
        public void Cancel()
        {
            ReleaseLock();
            Reload();
        }

        /// <summary>
        /// Writes the document in place (so that file watchers see a change).
        /// </summary>
        public virtual void Save()
        {
            string folder = Path.GetDirectoryName(FileName);
            if (!Directory.Exists(folder))
                Directory.CreateDirectory(folder);
            // a reader or writer of another thread may have it open for a moment: try again shortly
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    using (FileStream stream = new FileStream(FileName, FileMode.Create, FileAccess.Write, FileShare.Read))
                        document.Save(stream);
                    return;
                }
                catch (IOException)
                {
                    if (attempt == 20)
                        throw;
                    Thread.Sleep(50);
                }
            }
        }

        /// <summary>
        /// Re-reads the file; a missing or unreadable file gives an empty document.
        /// </summary>
        public virtual void Reload()
        {
            XmlDocument doc = new XmlDocument();
            // a writer in another thread or process may be rewriting the file in place: try again shortly
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    if (File.Exists(FileName))
                        using (FileStream stream = new FileStream(FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            doc.Load(stream);
                    break;
                }
                catch (Exception ex)
                {
                    doc = new XmlDocument();
                    if (attempt == 5)
                    {
                        LANDETROLog.LogError("Failed to read {0}: {1}", FileName, ex.Message);
                        break;
                    }
                    Thread.Sleep(50);
                }
            }
            if (doc.DocumentElement == null)
                doc.AppendChild(doc.CreateElement(RootName));
            document = doc;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Name of the root element of a new document.
        /// </summary>
        protected virtual string RootName
        {
            get { return "Settings"; }
        }

        /// <summary>
        /// The Configuration element of the current section (the root when there is no section).
        /// </summary>
        protected XmlElement GetSection(bool create)
        {
            XmlElement root = document.DocumentElement;
            if (section == null)
                return root;
            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element != null && element.Name == "Configuration" &&
                    String.Equals(element.GetAttribute("section"), section, StringComparison.OrdinalIgnoreCase))
                    return element;
            }
            if (!create)
                return null;
            XmlElement created = document.CreateElement("Configuration");
            created.SetAttribute("section", section);
            root.AppendChild(created);
            return created;
        }

        /// <summary>
        /// The first child element of a parent whose name matches, ignoring case.
        /// </summary>
        protected static XmlElement FindChild(XmlNode parent, string name)
        {
            if (name == null)
                return null;
            List<XmlElement> children = StoreXml.Children(parent, name);
            return children.Count == 0 ? null : children[0];
        }

        /// <summary>
        /// The next sibling element with the same name (ignoring case), null at the end.
        /// </summary>
        protected static XmlElement FindNextSibling(XmlElement element)
        {
            return StoreXml.NextSibling(element);
        }

        /// <summary>
        /// The text of a child element of a parent (name ignoring case), "" when missing.
        /// </summary>
        protected static string GetChildText(XmlNode parent, string name)
        {
            XmlElement child = FindChild(parent, name);
            return child == null ? String.Empty : child.InnerText;
        }

        #endregion

        #region Private Methods

        private XmlElement FindKey(string key)
        {
            return FindChild(GetSection(false), key);
        }

        /// <summary>
        /// The existing file whose name matches ignoring case, else the path as given.
        /// </summary>
        internal static string ResolvePath(string path)
        {
            try
            {
                string folder = Path.GetDirectoryName(path);
                if (File.Exists(path) || !Directory.Exists(folder))
                    return path;
                string name = Path.GetFileName(path);
                foreach (string file in Directory.GetFiles(folder))
                    if (String.Equals(Path.GetFileName(file), name, StringComparison.OrdinalIgnoreCase))
                        return file;
            }
            catch (Exception)
            {
            }
            return path;
        }

        /// <summary>
        /// Takes the lock of a file: first among the threads of this process (the lock files held
        /// here), then among processes with a record lock on &lt;file&gt;.lock (a sharing mode alone
        /// does not reach other processes under Mono); after the time-out the caller goes on without it.
        /// </summary>
        private static FileStream AcquireLock(string fileName, string callerTag)
        {
            string lockFile = fileName + ".lock";
            DateTime until = DateTime.Now.AddMilliseconds(LockTimeoutMs);
            lock (heldLocks)
            {
                while (heldLocks.Contains(lockFile))
                {
                    TimeSpan left = until - DateTime.Now;
                    if (left <= TimeSpan.Zero)
                        return LockTimedOut(lockFile, callerTag);
                    Monitor.Wait(heldLocks, left);
                }
                heldLocks.Add(lockFile);
            }
            while (true)
            {
                FileStream stream = null;
                try
                {
                    string folder = Path.GetDirectoryName(lockFile);
                    if (!Directory.Exists(folder))
                        Directory.CreateDirectory(folder);
                    stream = new FileStream(lockFile, FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
                    stream.Lock(0, 1);
                    return stream;
                }
                catch (IOException)
                {
                    if (stream != null)
                        stream.Dispose();
                    if (DateTime.Now > until)
                    {
                        ReleaseHeldLock(lockFile);
                        return LockTimedOut(lockFile, callerTag);
                    }
                    Thread.Sleep(20);
                }
            }
        }

        private static FileStream LockTimedOut(string lockFile, string callerTag)
        {
            LANDETROLog.LogWarning("{0}: {1} stayed locked, going on without the lock", callerTag, lockFile);
            return null;
        }

        private static void ReleaseHeldLock(string lockFile)
        {
            lock (heldLocks)
            {
                heldLocks.Remove(lockFile);
                Monitor.PulseAll(heldLocks);
            }
        }

        private void ReleaseLock()
        {
            if (lockStream != null)
            {
                lockStream.Dispose();
                lockStream = null;
                ReleaseHeldLock(FileName + ".lock");
            }
        }

        #endregion
    }
}
