/*
 * Fetches the list of updates for a product from an update server, then downloads, verifies,
 * unpacks and runs a chosen one and records it in an install history. GetUpdates reads an XML
 * manifest from Config.Url in debug mode, or else calls GetUpdatesComplicated, whose POST is
 * answered by a redirect to the manifest's folder. PopulateFromXml turns each Update element into
 * an object holding that folder for Download. Execute calls Deploy, which downloads if this
 * instance has not, checks the SHA-1 checksum, extracts and returns the folder in Target. Failures
 * travel as merged OperationStatus reasons, not thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Security.Permissions;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using ESECCrmi.Settings;
using LandetroLogging;
using Ionic.Zip;
using UpdateTool.Models;

namespace UpdateTool
{
    /// <summary>
    /// One manifest entry plus the operations to fetch and install it; instances built by
    /// PopulateFromXml carry the server folder in UpdateUrl, which Download needs to form the
    /// archive address.
    /// </summary>
    [Serializable]
    public class Update
    {
        /// <summary>
        /// Static, so one slot is shared by all instances; CancelGetUpdates aborts whatever thread
        /// it holds and does nothing while it is null.
        /// </summary>
        [NonSerialized]
        private static Thread getUpdatesThread;

        /// <summary>
        /// Set by Download after the archive has been written, so a later Deploy on the same
        /// instance reuses the file in the folder instead of fetching it again; a fresh Update from
        /// a new listing starts with it false and always downloads.
        /// </summary>
        private bool downloaded;

        public Update()
        { }

        /// <summary>
        /// Fills the manifest fields directly; Checksum, Optional, OptOut and UpdateUrl keep their
        /// defaults, and because UpdateUrl has a private setter only PopulateFromXml gives it a
        /// value, which Download and Deploy rely on.
        /// </summary>
        [CLSCompliant(false)]
        public Update(string productName, string updateName, string patchNumber, string updateFileName, DateTime updateDate,
            uint updateSize, string updateDescription, RestartTypes restartType) : this()
        {
            ProductName = productName;
            UpdateName = updateName;
            PatchNumber = patchNumber;
            UpdateFileName = updateFileName;
            UpdateDate = updateDate;
            UpdateSize = updateSize;
            UpdateDescription = updateDescription;
            RestartType = restartType;
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>The name of the product.</value>
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the name of the update.
        /// </summary>
        /// <value>The name of the update.</value>
        public string UpdateName { get; set; }

        /// <summary>
        /// Gets or sets the patch number.
        /// </summary>
        /// <value>The patch number.</value>
        public string PatchNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the update file.
        /// </summary>
        /// <value>The name of the update file.</value>
        public string UpdateFileName { get; set; }

        /// <summary>
        /// Gets or sets the update date.
        /// </summary>
        /// <value>The update date.</value>
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the size of the update.
        /// </summary>
        /// <value>The size of the update.</value>
        [CLSCompliant(false)]
        public uint UpdateSize { get; set; }

        /// <summary>
        /// Gets or sets the update description.
        /// </summary>
        /// <value>The update description.</value>
        public string UpdateDescription { get; set; }

        /// <summary>
        /// Gets or sets the type of the restart.
        /// </summary>
        /// <value>The type of the restart.</value>
        public RestartTypes RestartType { get; set; }

        /// <summary>
        /// Hex SHA-1 digest of the archive as listed in the manifest; Deploy compares it
        /// case-insensitively with the uppercase hex computed from the downloaded file, so either
        /// letter case in the manifest matches.
        /// </summary>
        public string Checksum { get; set; }

        /// <summary>
        /// True only when the manifest marks the update optional; a missing attribute means false,
        /// and a value that is not a boolean makes PopulateFromXml fail the entry.
        /// </summary>
        public bool Optional { get; set; }

        /// <summary>
        /// For a mandatory update PopulateFromXml forces this to true; for an optional one it takes
        /// the parsed attribute, true when unparsable and false when absent. The list adapter
        /// checks a row when this is true or the update is mandatory.
        /// </summary>
        public bool OptOut { get; set; }

        /// <summary>
        /// Gets or sets the update URL.
        /// </summary>
        /// <value>The update URL.</value>
        public Uri UpdateUrl { get; private set; }

        /// <summary>
        /// Gets or sets the update errors.
        /// </summary>
        /// <value>The update errors.</value>
        public string UpdateErrors { get; set; }

        /// <summary>
        /// Returns the listing in status.Updates; only entries whose PopulateFromXml succeeded are
        /// added, while the reasons of failed entries are merged, so one bad entry marks the whole
        /// status unsuccessful without dropping the good ones.
        /// </summary>
        public static OperationStatus GetUpdates()
        {
            OperationStatus status = new OperationStatus();
            List<Update> updates;
            // Debug mode reads the manifest with a plain GET from Config.Url and matches
            // Config.ProductName; the normal path below uses the licence handshake and the
            // branding product code instead.
            if (Config.Debug)
            {
                Stream stream = null;
                try
                {
                    // The manifest URL itself becomes each update's UpdateUrl; Download in debug
                    // mode strips it back to its directory.
                    string url = Config.Url.ToString();
                    string productName = Config.ProductName;
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Config.Url);
                    request.Method = "GET";
                    // Error statuses arrive from GetResponse as a WebException and land in the
                    // outer catch, which records the exception but adds no reason text.
                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        stream = response.GetResponseStream();
                        Update update = null;
                        try
                        {
                            XmlDocument document = new XmlDocument();
                            // With no resolver the manifest loads without fetching external DTDs
                            // or entities.
                            document.XmlResolver = null;
                            document.Load(stream);
                            // Matches every Product element under the ProductUpdates root whose
                            // name attribute equals the product name; with no match the listing is
                            // simply empty.
                            XmlNodeList productNodeList = document.SelectNodes(string.Format(CultureInfo.CurrentCulture, "ProductUpdates/Product[@name=\"{0}\"]", productName));
                            foreach (XmlNode productNode in productNodeList)
                            {
                                XmlNodeList updateNodeList = productNode.SelectNodes("Update");
                                foreach (XmlNode updateNode in updateNodeList)
                                {
                                    OperationStatus updateStatus = PopulateFromXml(url, updateNode, productName, out update);
                                    if (updateStatus.Succeeded)
                                    {
                                        status.Updates.Add(update);
                                    }
                                    status.Merge(updateStatus);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // A manifest that cannot be loaded or walked marks the whole listing
                            // failed; updates added before the failure stay in status.Updates.
                            status.Succeeded = false;
                            status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Invalid XML [{0}] - {1}",
                                ex.GetType().Name, ex.Message));
                            status.Exception.Add(ex);
                        }
                    }
                    else
                    {
                        status.Succeeded = false;
                        status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Bad http response - {0}", response.StatusCode));
                    }
                }
                catch (Exception exception)
                {
                    status.Succeeded = false;
                    status.Exception.Add(exception);
                }
                finally
                {
                    // Only the response stream is disposed here; an error during disposal is
                    // swallowed so it cannot replace the status being returned.
                    if (stream != null)
                    {
                        try
                        {
                            stream.Dispose();
                        }
                            // ReSharper disable EmptyGeneralCatchClause
                        catch
                        {

                        }
                        // ReSharper restore EmptyGeneralCatchClause
                    }
                }

                return status;
            }
            // In normal mode the helper fills a separate list that is appended after the call, so
            // the good updates are returned even when the status reports a partial failure.
            status = GetUpdatesComplicated(out updates);
            status.Updates.AddRange(updates);
            return status;
        }

        /// <summary>
        /// Aborts the listing thread only if one is held and it has not already stopped.
        /// </summary>
        public static void CancelGetUpdates()
        {
            if (getUpdatesThread != null && getUpdatesThread.ThreadState != System.Threading.ThreadState.Stopped)
            {
                getUpdatesThread.Abort();
            }
        }

        /// <summary>
        /// Writes the archive to folder/UpdateFileName; the name goes through GetPathInFolder, so a
        /// manifest name that resolves outside folder throws IOException, which the inner catch
        /// reports as an IO Exception.
        /// </summary>
        public OperationStatus Download(string folder)
        {
            OperationStatus status = new OperationStatus();
            try
            {
                HttpWebRequest request = null;
                // In debug mode UpdateUrl is the manifest file, so its directory is rebuilt: a
                // manifest at .../dir/info.xml and file p.zip give .../dir/p.zip.
                // Path.GetDirectoryName returns backslashes on Windows, hence the Replace.
                if (Config.Debug)
                {
                    Uri updateUri = UpdateUrl;
                    string url = string.Format(CultureInfo.CurrentCulture, "{0}://{1}{2}", updateUri.Scheme,
                                               updateUri.Authority,
                                               Path.GetDirectoryName(updateUri.AbsolutePath).Replace('\\', '/'));
                    Uri fileUri = new Uri(string.Format(CultureInfo.CurrentCulture, "{0}/{1}", url, UpdateFileName));
                    request = (HttpWebRequest)WebRequest.Create(fileUri);
                }
                else
                {
                    // In normal mode UpdateUrl is the redirect folder, joined by plain
                    // concatenation, so it must end with a slash: a folder ending in /u/ and p.zip
                    // give .../u/p.zip.
                    Uri fileUri = new Uri(string.Format(CultureInfo.CurrentCulture, "{0}{1}", UpdateUrl, UpdateFileName));
                    request = (HttpWebRequest)WebRequest.Create(fileUri);
                }
                request.Method = "GET";
                string userName = "<user-name>";
                string password = "<password>";
                // The same fixed credentials are sent on every download request in both modes.
                request.Credentials = new NetworkCredential(userName, password);
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    Stream responseStream = response.GetResponseStream();
                    try
                    {
                        using (
                            FileStream outputStream = File.Open(GetPathInFolder(folder, UpdateFileName), FileMode.Create,
                                                                FileAccess.Write, FileShare.None))
                        {
                            // Read to the end: a reply without a content length gives -1.
                            responseStream.CopyTo(outputStream);
                            // Reached only after CopyTo returned, so a copy that throws leaves
                            // downloaded unchanged and the next Deploy tries the download again.
                            downloaded = status.Succeeded;
                            outputStream.Flush();
                        }
                    }
                    catch (Exception ex)
                    {
                        status.Succeeded = false;
                        status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "IO Exception [{0}] - {1}",
                                                        ex.GetType().Name, ex.Message));
                        status.Exception.Add(ex);
                    }
                    finally
                    {
                        // The response stream is closed even when the output file could not be
                        // created or written.
                        responseStream.Close();
                    }
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "HTTP {0} - {1}", response.StatusCode,
                                                    response.StatusDescription));
                }
                response.Close();
            }
            catch (Exception ex)
            {
                status.Succeeded = false;
                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}",
                                                ex.GetType().Name, ex.Message));
                status.Exception.Add(ex);
            }

            return status;
        }

        /// <summary>
        /// Makes sure the archive is present, verifies it and extracts it, returning the extraction
        /// folder in status.Target, or an empty Target on any failure. When Download runs here its
        /// reasons are merged, so a failed download stops before the file is opened.
        /// </summary>
        public OperationStatus Deploy(string folder)
        {
            OperationStatus status = new OperationStatus();

            try
            {
                if (!downloaded)
                {
                    status.Merge(Download(folder));
                }
                if (!status.Succeeded) // Check if download succeded
                {
                    LANDETROLog.LogError("Failed to download patch {0}.", UpdateFileName);
                    status.Target = string.Empty;
                    return status;
                }
                string archivePath = GetPathInFolder(folder, UpdateFileName);
                // FileMode.Open fails on a missing file, which the catch reports; the hash covers
                // the whole file because the stream is freshly opened at position zero.
                using (FileStream filestream = File.Open(archivePath, FileMode.Open))
                {
                    // Check Checksum
                    string checksum = GetChecksum(filestream);
                    // A null Checksum makes Equals throw, and the outer catch then reports the
                    // failure with an empty Target.
                    if (
                        !Checksum.Equals(checksum, StringComparison.CurrentCultureIgnoreCase)
                        )
                    {
                        LANDETROLog.LogError("Checksum verification failed");
                        status.Succeeded = false;
                        status.Reason.Add("Checksum failed.");
                    }
                }
                // Returning here means a mismatching archive is never unpacked.
                if (!status.Succeeded)
                {
                    status.Target = string.Empty;
                    return status; // Checksum failed
                }

                // Checksum ok so let's unzip
                using (ZipFile zipFile = new ZipFile(archivePath))
                {
                    status.Target = Path.Combine(folder, Path.GetFileNameWithoutExtension(UpdateFileName));
                    // Each entry is resolved against the target only to validate it: an entry such
                    // as ..\x resolves outside, GetPathInFolder throws and nothing is extracted,
                    // because the check finishes before ExtractAll starts.
                    foreach (ZipEntry entry in zipFile)
                    {
                        GetPathInFolder(status.Target, entry.FileName);
                    }
                    // Files left by an earlier extraction of the same archive are replaced without
                    // prompting.
                    zipFile.ExtractAll(status.Target, ExtractExistingFileAction.OverwriteSilently);
                }
            }
            catch (Exception ex)
            {
                status.Exception.Add(ex);
                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}", ex.GetType().Name,
                                                ex.Message));
                status.Succeeded = false;
                status.Target = string.Empty;
            }

            return status;
        }

        /// <summary>
        /// Appends one installed-update record, stamped with the local current time and marked not
        /// notified, and saves the history; any failure is returned in the status rather than
        /// thrown.
        /// </summary>
        public OperationStatus SaveToHistory()
        {
            OperationStatus status = new OperationStatus();
            try
            {
                ESECCrmi.UpdateHistory updateHistory = new ESECCrmi.UpdateHistory();
                ESECCrmi.UpdateHistoryEntry entry = new ESECCrmi.UpdateHistoryEntry();
                entry.DateInstalled = DateTime.Now;
                entry.DateReleased = UpdateDate;
                entry.Description = UpdateDescription;
                entry.Name = UpdateName;
                entry.Notified = false;
                entry.PatchNumber = PatchNumber;
                updateHistory.AddUpdateToHistory(entry);
                updateHistory.Save();
            }
            catch (Exception exception)
            {
                status.Exception.Add(exception);
                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}", exception.GetType().Name,
                                                exception.Message));
                status.Succeeded = false;
            }
            return status;
        }

        /// <summary>
        /// Under code access security, callers must hold unrestricted environment permission before
        /// this method runs.
        /// </summary>
        [EnvironmentPermission(SecurityAction.Demand, Unrestricted = true)]
        public OperationStatus Execute(string folder, string installer)
        {
            OperationStatus status = new OperationStatus();
            // Only the base name is kept, so setup, setup.exe and setup.bat all select a file
            // named setup.exe or setup.bat.
            installer = Path.GetFileNameWithoutExtension(installer);
            try
            {
                // Deploy downloads if needed, verifies and extracts; its Target is the folder
                // searched below.
                status.Merge(Deploy(folder));
                if (!status.Succeeded)
                {
                    return status;
                }
                string deploy = status.Target;
                // Only the top level of the extraction folder is searched; the first file in the
                // order GetFiles returns that matches either extension is run, and the loop stops
                // there.
                string[] files = Directory.GetFiles(deploy);
                bool executed = false;
                foreach (string file in files)
                {
                    if (string.Equals(Path.GetFileName(file), string.Format(CultureInfo.CurrentCulture, "{0}.exe", installer), StringComparison.OrdinalIgnoreCase) ||
                        string.Equals(Path.GetFileName(file), string.Format(CultureInfo.CurrentCulture, "{0}.bat", installer), StringComparison.OrdinalIgnoreCase))
                    {
                        using (Process process = new Process())
                        {
                            process.StartInfo.FileName = file;
                            process.StartInfo.WorkingDirectory = Path.GetDirectoryName(file);
                            // The installer is started with -install and no window, then polled
                            // every 100 ms until it exits; a non-zero exit code fails the status.
                            process.StartInfo.Arguments = "-install";
                            process.StartInfo.CreateNoWindow = true;
                            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                            process.Start();
                            while (!process.HasExited)
                            {
                                System.Threading.Thread.Sleep(100);
                            }
                            if (process.ExitCode != 0)
                            {
                                status.Reason.Add("Process returned an error code!");
                                status.Succeeded = false;
                            }

                        }
                        executed = true;
                        break;
                    }
                }
                // History is written whenever an installer was found and started, including when
                // it returned a non-zero exit code; when none was found nothing is recorded.
                if (!executed)
                {
                    status.Reason.Add("No executable found to execute!");
                    status.Succeeded = false;
                }
                else
                {
                    status.Merge(SaveToHistory());
                }
            }
            catch (Exception exception)
            {
                status.Exception.Add(exception);
                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}", exception.GetType().Name,
                                                exception.Message));
                status.Succeeded = false;
            }
            return status;
        }

        /// <summary>
        /// Product P, update U, patch 3 and description D give "P / U, 3 - D".
        /// </summary>
        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{0} / {1}, {2} - {3}", ProductName, UpdateName,
                                 PatchNumber,
                                 UpdateDescription);
        }

        /// <summary>
        /// SHA-1 over the rest of the stream, returned as 40 uppercase hex characters by GetHex.
        /// Disposing the reader also disposes the stream it wraps, so the caller's stream is closed
        /// afterwards.
        /// </summary>
        private static string GetChecksum(Stream stream)
        {
            using (BinaryReader binaryReader = new BinaryReader(stream))
            {
                using (SHA1CryptoServiceProvider provider = new SHA1CryptoServiceProvider())
                {
                    return GetHex(provider.ComputeHash(binaryReader.BaseStream));
                }
            }
        }

        private static string GetPathInFolder(string folder, string relativePath)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            string prefix = basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal)
                                ? basePath
                                : basePath + Path.DirectorySeparatorChar;
            if (!fullPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(fullPath, basePath, StringComparison.OrdinalIgnoreCase))
            {
                throw new IOException(string.Format(CultureInfo.CurrentCulture,
                                                    "Path '{0}' is outside of folder '{1}'.", relativePath, basePath));
            }
            return fullPath;
        }

        /// <summary>
        /// Two uppercase hex digits per byte, in order: bytes 0x0A and 0xFF give "0AFF".
        /// </summary>
        private static string GetHex(byte[] ba)
        {
            StringBuilder hex = new StringBuilder(ba.Length * 2);
            foreach (byte b in ba)
                hex.AppendFormat("{0:X2}", b);
            return hex.ToString();
        }

        /// <summary>
        /// Licence key sent as the license form field.
        /// </summary>
        private static string GetLicenseKey()
        {
            var license = new ESECCrmi.Licensing();
            return license.GetLicenseKey();
        }

        /// <summary>
        /// Wraps the configured UpdatesRelativePath in slashes, so a value updates becomes
        /// /updates/; the result fills the path form field.
        /// </summary>
        private static string GetUpdatesRelativePath()
        {
            var ms = new ESECCrmi.Settings.Miscellaneous();
            ms.SetModule("UpdateTool");
            return string.Format(CultureInfo.CurrentCulture, "/{0}/", ms.GetProperty("UpdatesRelativePath"));
        }

        /// <summary>
        /// Key setting of the UpdateTool module, which GetUpdatesComplicated appends to the server
        /// address to form the POST target.
        /// </summary>
        private static string GetKeyUrl()
        {
            var ms = new ESECCrmi.Settings.Miscellaneous();
            ms.SetModule("UpdateTool");
            return ms.GetProperty("Key");
        }

        /// <summary>
        /// Returns the mail property of the endpointsecurityadministrator account, or an empty
        /// string when that account is missing or cannot be selected; the value fills the email
        /// form field.
        /// </summary>
        private static string GetAdministratorEmail()
        {
            var users = new Users();
            string userName = users.UserExists("endpointsecurityadministrator", true);
            if (!string.IsNullOrEmpty(userName))
            {
                bool result = users.MoveToUser(userName, false);
                if (result)
                {
                    return users.GetUserProperty("General", "mail");
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Short product code, sent as prodcode in the POST.
        /// </summary>
        private static string GetProductCode()
        {
            var branding = new ESECCrmi.Branding();
            return branding.GetProperty("ProductNameExtraShort");
        }

        /// <summary>
        /// Builds the product name that the manifest lists: code X with major 5 and minor 1 gives
        /// X5.1. A missing major version becomes NA, giving XNA.1, while a missing minor is
        /// formatted as nothing after the dot.
        /// </summary>
        private static string GetProductCodeFull()
        {
            var branding = new ESECCrmi.Branding();
            string productCode = branding.GetProperty("ProductNameExtraShort");
            string productMajorVersion = branding.GetProperty("ProductMajorVer");
            string productMinorVersion = branding.GetProperty("ProductMinorVer");
            if (productMajorVersion == null)
            {
                productMajorVersion = "NA";
            }
            return string.Format(CultureInfo.CurrentCulture, "{0}{1}.{2}", productCode, productMajorVersion, productMinorVersion);
        }

        /// <summary>
        /// Major version only, sent as prodver.
        /// </summary>
        private static string GetProductVersionEx()
        {
            var branding = new ESECCrmi.Branding();
            return branding.GetProperty("ProductMajorVer");
        }

        /// <summary>
        /// Build value from the CRMIIni settings, sent as build.
        /// </summary>
        private static string GetBuildNumber()
        {
            var crmiIni = new ESECCrmi.CRMIIni();
            return crmiIni.GetProperty("Build");
        }

        /// <summary>
        /// Installation id stored under the Autocheck module, sent as installid.
        /// </summary>
        private static string GetInstallId()
        {
            var ms = new ESECCrmi.Settings.Miscellaneous();
            ms.SetModule("Autocheck");
            return ms.GetProperty("InstallationId");
        }

        /// <summary>
        /// Base address of the update server; GetUpdatesComplicated appends the Key setting to it
        /// without a separator.
        /// </summary>
        private static string GetUrl()
        {
            var ms = new ESECCrmi.Settings.Miscellaneous();
            ms.SetModule("UpdateTool");
            return ms.GetProperty("UpdateServer");
        }


        /// <summary>
        /// Two-step listing: a form POST identifies the installation, and the Location of a 302
        /// reply names the folder holding esecupdateinfo.xml, which is then fetched and parsed.
        /// That folder becomes each update's UpdateUrl. A 200 reply to the POST is reported as an
        /// expired licence and any other status as an HTTP error. Updates come back through the out
        /// list even when status reports a partial failure.
        /// </summary>
        private static OperationStatus GetUpdatesComplicated(out List<Update> updates)
        {
            OperationStatus status = new OperationStatus();
            Stream stream = null;
            updates = new List<Update>();
            HttpWebResponse response = null;
            try
            {
                string url = GetUrl();
                string productCode = GetProductCode();
                   // The form carries the licence key, updates path, administrator mail, product
                   // code, major version, build and installation id, each read from local settings
                   // as this line runs.
                   string postParameters =
                       string.Format(
                           CultureInfo.CurrentCulture,
                           "license={0}&path={1}&email={2}&prodcode={3}&prodver={4}&build={5}&installid={6}",
                           GetLicenseKey(),
                           GetUpdatesRelativePath(),
                           GetAdministratorEmail(),
                           productCode,
                           GetProductVersionEx(),
                           GetBuildNumber(),
                           GetInstallId());

                url = url + GetKeyUrl();

                string userName = "<user-name>";
                string password = "<password>";

                // First POST request
                HttpWebRequest request = (HttpWebRequest) WebRequest.Create(url);
                request.Method = "POST";
                request.Credentials = new NetworkCredential(userName, password);
                request.ContentType = "application/x-www-form-urlencoded";
                request.CachePolicy = new System.Net.Cache.RequestCachePolicy(
                    System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                request.KeepAlive = true;
                // Redirects are not followed so that the 302 reply reaches the code below and its
                // Location header can be read; caching is disabled so each check reaches the
                // server.
                request.AllowAutoRedirect = false;

                var requestStream = request.GetRequestStream();
                var writer = new StreamWriter(requestStream);
                writer.Write(postParameters);
                writer.Flush();
                // Closing the writer closes the request stream, which completes the body before
                // GetResponse is called.
                writer.Close();

                response = (HttpWebResponse)request.GetResponse();

                if (response.StatusCode == HttpStatusCode.Found)
                {

                    string destination = response.Headers["Location"];

                    // Second request
                    string url2 = destination + "esecupdateinfo.xml";
                    // The Location value is joined by plain concatenation, so it must end with a
                    // slash for the manifest name to land inside that folder.
                    request = (HttpWebRequest)WebRequest.Create(url2);
                    request.Method = "GET";
                    request.CachePolicy = new System.Net.Cache.RequestCachePolicy(
                    System.Net.Cache.RequestCacheLevel.NoCacheNoStore);
                    request.KeepAlive = true;
                    request.AllowAutoRedirect = false;
                    request.Credentials = new NetworkCredential(userName, password);

                    HttpWebResponse updateInfoResponse = (HttpWebResponse) request.GetResponse();

                    try
                    {
                        if (updateInfoResponse.StatusCode == HttpStatusCode.OK)
                        {
                            stream = updateInfoResponse.GetResponseStream();
                            Update update = null;
                            try
                            {
                                XmlDocument document = new XmlDocument();
                                document.XmlResolver = null;
                                document.Load(stream);
                                // The manifest is matched by the full code with version, not the
                                // short code sent in the POST.
                                productCode = GetProductCodeFull();
                                XmlNodeList productNodeList = document.SelectNodes(string.Format(CultureInfo.CurrentCulture, "ProductUpdates/Product[@name=\"{0}\"]", productCode));
                                foreach (XmlNode productNode in productNodeList)
                                {
                                    XmlNodeList updateNodeList = productNode.SelectNodes("Update");
                                    foreach (XmlNode updateNode in updateNodeList)
                                    {
                                        // The redirect folder, not the manifest URL, becomes
                                        // UpdateUrl, which is why Download's normal branch appends
                                        // the file name directly.
                                        OperationStatus updateStatus = PopulateFromXml(destination, updateNode, productCode,
                                                                                       out update);
                                        if (updateStatus.Succeeded)
                                        {
                                            updates.Add(update);
                                        }
                                        status.Merge(updateStatus);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                status.Succeeded = false;
                                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Invalid XML [{0}] - {1}",
                                    ex.GetType().Name, ex.Message));
                                status.Exception.Add(ex);
                            }
                        }
                        else
                        {
                            status.Succeeded = false;
                            status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "HTTP {0} - {1}", updateInfoResponse.StatusCode, updateInfoResponse.StatusDescription));
                        }
                    }
                    catch (Exception ex)
                    {
                        LANDETROLog.LogError(ex.Message);
                        status.Succeeded = false;
                        status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}",
                        ex.GetType().Name,
                        ex.Message));
                        status.Exception.Add(ex);

                    }
                    finally
                    {
                        // The manifest response and its stream are closed here; the first response
                        // is closed by the outer finally.
                        if (updateInfoResponse != null)
                        {
                            updateInfoResponse.Close();
                        }
                        if (stream != null)
                        {
                            stream.Close();
                        }
                    }
                }
                else
                {
                    // A 200 reply means the server answered instead of redirecting, which this
                    // code reports as an expired licence.
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        status.Succeeded = false;
                        status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "HTTP {0} (License Expired)- {1}",
                                                    response.StatusCode, response.StatusDescription));
                    }
                    else
                    {
                    status.Succeeded = false;
                        status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "HTTP {0} - {1}",
                                                    response.StatusCode, response.StatusDescription));
                    }
                    
                }
            }
            catch (Exception ex)
            {
                // Errors reading settings and WebExceptions from either request, including the
                // manifest request, land here; they are logged and recorded.
                LANDETROLog.LogError(ex.Message);
                status.Succeeded = false;
                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}",
                                                ex.GetType().Name,
                                                ex.Message));
                status.Exception.Add(ex);
            }
            finally
            {
                if (response != null)
                {
                    response.Close();
                }
            }
            return status;
        }

        /// <summary>
        /// Builds one Update from an Update element and checks its parts: name and patchNumber
        /// attributes, and UpdateFileName, UpdateDate, UpdateDescription, UpdateSize and Checksum
        /// elements. Each missing or malformed part adds its own reason and parsing continues, so
        /// one call reports every problem; the update returned then is partly filled and callers
        /// discard it. Only an exception, such as an invalid url in the Uri constructor, sets
        /// update to null.
        /// </summary>
        private static OperationStatus PopulateFromXml(string url, XmlNode updateNode, string productName, out Update update)
        {
            OperationStatus status = new OperationStatus();
            try
            {
                update = new Update();
                update.ProductName = productName;
                update.UpdateUrl = new Uri(url);
                XmlAttribute updateNameAttribute = updateNode.Attributes["name"];
                if (updateNameAttribute != null)
                {
                    update.UpdateName = updateNameAttribute.Value;
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add("Update name attribute not found in XML");
                }
                updateNameAttribute = updateNode.Attributes["patchNumber"];
                if (updateNameAttribute != null)
                {
                    update.PatchNumber = updateNameAttribute.Value;
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add("Update patch number attribute not found in XML");
                }
                updateNameAttribute = updateNode.Attributes["optional"];
                if (updateNameAttribute != null)
                {
                    bool optional = false;
                    if (bool.TryParse(updateNameAttribute.Value, out optional))
                    {
                        update.Optional = optional;
                    }
                    else
                    {
                        status.Succeeded = false;
                        status.Reason.Add("Update optional attribute value is not a valid bool");
                    }
                }
                else
                {
                    update.Optional = false;
                }

                updateNameAttribute = updateNode.Attributes["optout"];
                if (updateNameAttribute != null)
                {
                    bool optOut = false;
                    if (bool.TryParse(updateNameAttribute.Value, out optOut))
                    {
                        update.OptOut = optOut;
                    }
                    else
                    {
                        // An unparsable optout value counts as true, unlike optional, where a bad
                        // value fails the entry.
                        update.OptOut = true;
                    }
                }
                else
                {
                    update.OptOut = false;
                }

                XmlNode updateFileNameNode = updateNode.SelectSingleNode("UpdateFileName");
                if (updateFileNameNode != null)
                {
                    update.UpdateFileName = updateFileNameNode.InnerText;
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add("Update file name node not found in XML");
                }
                updateFileNameNode = updateNode.SelectSingleNode("UpdateDate");
                if (updateFileNameNode != null)
                {
                    try
                    {
                        // Parsed with en-US rules whatever the machine culture, so the manifest
                        // date format does not depend on the client.
                        update.UpdateDate = DateTime.Parse(updateFileNameNode.InnerText,
                                                           new CultureInfo("en-US", true));
                    }
                    catch (Exception)
                    {
                        status.Succeeded = false;
                        status.Reason.Add("Update date node was in invalid format!");
                    }
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add("Update date node not found in XML");
                }
                updateFileNameNode = updateNode.SelectSingleNode("UpdateDescription");
                if (updateFileNameNode != null)
                {
                    update.UpdateDescription = updateFileNameNode.InnerText;
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add("Update description node not found in XML");
                }
                updateFileNameNode = updateNode.SelectSingleNode("UpdateSize");
                if (updateFileNameNode != null)
                {
                    uint updateSize = 0;
                    // An UpdateSize that does not parse as an unsigned 32-bit number leaves the
                    // size at 0 and, unlike the other fields, does not fail the entry.
                    if (uint.TryParse(updateFileNameNode.InnerText, out updateSize))
                    {
                        update.UpdateSize = updateSize;
                    }
                }
                else
                {
                    status.Succeeded = false;
                    status.Reason.Add("Update size node not found in XML");
                }
                updateFileNameNode = updateNode.SelectSingleNode("RestartType");
                int restartTypeNodeEnumInt = 0;
                // A missing or non-numeric RestartType means RestartTypes.None; a number is cast
                // as it stands, so a value outside the named members is kept as that number.
                bool restartTypeNodeExists = updateFileNameNode != null && int.TryParse(updateFileNameNode.InnerText, out restartTypeNodeEnumInt);
                update.RestartType = restartTypeNodeExists ? (RestartTypes)restartTypeNodeEnumInt : RestartTypes.None;
                // Mandatory updates always end with OptOut true, overriding whatever the optout
                // attribute said.
                if (!update.Optional)
                {
                    update.OptOut = true;
                }

                updateFileNameNode = updateNode.SelectSingleNode("Checksum");
                if (updateFileNameNode != null)
                {
                    update.Checksum = updateFileNameNode.InnerText;
                }
                else
                {
                    update.Checksum = string.Empty;
                    status.Succeeded = false;
                    status.Reason.Add("Couldn't fetch checksum.");
                }
            }
            catch (Exception ex)
            {
                status.Succeeded = false;
                status.Reason.Add(string.Format(CultureInfo.CurrentCulture, "Exception [{0}] - {1}", ex.GetType().Name,
                                                ex.Message));
                status.Exception.Add(ex);
                update = null;
            }
            return status;
        }
    }

    /// <summary>
    /// Wraps an Update for a ListView; each item's Tag points back to the adapter so a selected row
    /// leads to its Update.
    /// </summary>
    public class UpdateListItemAdapter
    {
        public UpdateListItemAdapter(Update update)
        {
            AdaptedObject = update;
        }

        public Update AdaptedObject { get; private set; }

        public ListViewItem ToListViewItem()
        {
            if (this == null)
            {
                return new ListViewItem();
            }
            // Sizes below 1024 use the KB text and no decimals; larger ones use the MB text with
            // two decimals. The divisor comes from where M sits in the chosen unit text: at
            // position 0 it is 1*1023+1 = 1024, absent it is 0*1023+1 = 1. So 512 shows as 512
            // with a KB text holding no M, and 1536 as 1.50 with an MB text starting with M.
            string suffix = AdaptedObject.UpdateSize < 1024 ? Properties.Resources.KB : Properties.Resources.MB;
            string format = AdaptedObject.UpdateSize < 1024 ? string.Empty : "0.00";
            string size = string.Format(CultureInfo.CurrentCulture, "{0} {1}",
                                        ((double)AdaptedObject.UpdateSize/((((suffix.IndexOf('M') + 1)*1023) + 1))).ToString(
                                            format, CultureInfo.CurrentCulture),
                                        suffix);
            ListViewItem item = new ListViewItem(new string[]
                                                     {
                                                         AdaptedObject.UpdateName,
                                                         size,
                                                     });
            item.Tag = this;
            // Mandatory rows are always checked and greyed; optional rows start checked only when
            // OptOut is true.
            item.Checked = !AdaptedObject.Optional || AdaptedObject.OptOut;
            if (AdaptedObject.Optional == false)
            {
                item.ForeColor = System.Drawing.Color.Gray;
            }
            return item;
        }
    }
}
