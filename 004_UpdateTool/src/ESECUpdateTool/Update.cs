/*
 * Describes one downloadable product update and drives its whole life cycle: fetching the update
 * list, parsing each XML Update node into an instance, downloading the package over HTTP, checking
 * its SHA1 checksum, extracting it, running an installer and recording it in the update history.
 * GetUpdates picks one of two lookups. In debug mode it does a direct GET of a configured XML
 * feed. Otherwise it sends a form POST whose 302 redirect points at the folder holding the feed.
 * Each matching Update node goes through PopulateFromXml, which stores the base URL that Download
 * later combines with UpdateFileName. Execute calls Deploy, which calls Download only while
 * _downloaded is false, so one instance can be downloaded first and deployed later. Each step
 * reports through an OperationStatus, catching exceptions into it rather than throwing, and the
 * static helpers read license, branding and settings values for the request.
 */
namespace ESECUpdateTool
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Net;
    using System.Net.Cache;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Windows.Forms;
    using System.Xml;
    using ESECCrmi;
    using ESECCrmi.Settings;
    using GfiLogging;
    using Ionic.Zip;

    /// <summary>
    /// Update Download information.
    /// </summary>
    [Serializable]
    public class Update
    {
        /// <summary>
        /// A thread to handle updates retrieval.
        /// </summary>
        [NonSerialized]
        static Thread _getUpdatesThread;

        /// <summary>
        /// Whether the update file has already been downloaded.
        /// </summary>
        bool _downloaded;

        /// <summary>
        /// Initializes a new instance of the <see cref="Update"/> class.
        /// </summary>
        /// <param name="productName"></param>
        /// <param name="updateName"></param>
        /// <param name="patchNumber"></param>
        /// <param name="updateFileName"></param>
        /// <param name="updateDate"></param>
        /// <param name="updateSize"></param>
        /// <param name="updateDescription"></param>
        /// <param name="restartType"></param>
        public Update( string productName,
            string updateName,
            string patchNumber,
            string updateFileName,
            DateTime updateDate,
            uint updateSize,
            string updateDescription,
            RestartType restartType ) : this()
        {
            // Checksum, Optional, OptOut and UpdateUrl are not set here and keep their defaults.
            // UpdateUrl's setter is private, so only PopulateFromXml fills it, and Download builds
            // its request from it.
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
        /// Initializes a new instance of the <see cref="Update"/> class.
        /// </summary>
        public Update()
        {
        }

        /// <summary>
        /// Gets or sets the name of the product.
        /// </summary>
        /// <value>
        /// The name of the product.
        /// </value>
        [DisplayName( "Product Name" )]
        [Description( "" )]
        [ReadOnly( true )]
        public string ProductName { get; set; }

        /// <summary>
        /// Gets or sets the update name.
        /// </summary>
        /// <value>
        /// The update name.
        /// </value>
        [DisplayName( "Update Name" )]
        [Description( "" )]
        [ReadOnly( true )]
        public string UpdateName { get; set; }

        /// <summary>
        /// Gets or sets the patch number.
        /// </summary>
        /// <value>
        /// The patch number.
        /// </value>
        [DisplayName( "Patch Number" )]
        [Description( "" )]
        [ReadOnly( true )]
        public string PatchNumber { get; set; }

        /// <summary>
        /// Gets or sets the name of the update file.
        /// </summary>
        /// <value>
        /// The name of the update file.
        /// </value>
        [DisplayName( "Update File Name" )]
        [Description( "" )]
        [ReadOnly( true )]
        public string UpdateFileName { get; set; }

        /// <summary>
        /// Gets or sets the update date.
        /// </summary>
        /// <value>
        /// The update date.
        /// </value>
        [DisplayName( "Update Date" )]
        [Description( "" )]
        [ReadOnly( true )]
        public DateTime UpdateDate { get; set; }

        /// <summary>
        /// Gets or sets the update size.
        /// </summary>
        /// <value>
        /// The update size.
        /// </value>
        [DisplayName( "Update Size" )]
        [Description( "" )]
        [ReadOnly( true )]
        public uint UpdateSize { get; set; }

        /// <summary>
        /// Gets or sets the update description.
        /// </summary>
        /// <value>
        /// The update description.
        /// </value>
        [DisplayName( "Update Description" )]
        [Description( "" )]
        [ReadOnly( true )]
        public string UpdateDescription { get; set; }

        /// <summary>
        /// Gets or sets the type of the restart.
        /// </summary>
        /// <value>
        /// The type of the restart.
        /// </value>
        [DisplayName( "Restart Type" )]
        [Description( "" )]
        [ReadOnly( true )]
        public RestartType RestartType { get; set; }

        /// <summary>
        /// Gets or sets the checksum.
        /// </summary>
        /// <value>
        /// The checksum.
        /// </value>
        [DisplayName( "Checksum" )]
        [Description( "Contains the SHA1 checksum for the update file." )]
        [ReadOnly( true )]
        public string Checksum { get; set; }

        /// <summary>
        /// If this update is optional
        /// </summary>
        /// <value>
        /// <c>true</c> if optional; otherwise, <c>false</c>.
        /// </value>
        [Browsable( false )]
        public bool Optional { get; set; }

        /// <summary>
        /// If this update can be canceled
        /// </summary>
        /// <value>
        ///   <c>true</c> if this update can be canceled; otherwise, <c>false</c>.
        /// </value>
        [Browsable( false )]
        public bool OptOut { get; set; }

        /// <summary>
        /// Download url for update
        /// </summary>
        /// <value>
        /// The update URL.
        /// </value>
        [Browsable( false )]
        public string UpdateUrl { get; private set; }

        public string UpdateErrors { get; set; }

        /// <summary>
        /// Downloads the specified folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns></returns>
        public OperationStatus Download( string folder )
        {
            // Download fetches the package named by UpdateFileName from the location held in
            // UpdateUrl and writes it into folder. Errors of any kind end up in the returned
            // status instead of propagating.
            OperationStatus os = new OperationStatus();

            try
            {
                HttpWebRequest request = null;

                if ( Config.GetDebug() )
                {
                    Uri uri = new Uri( UpdateUrl );
                    String updBaseUrl = string.Format( "{0}://{1}{2}", uri.Scheme, uri.Authority, Path.GetDirectoryName( uri.AbsolutePath ).Replace( '\\', '/' ) );
                    request = (HttpWebRequest)WebRequest.Create( string.Format( "{0}/{1}", updBaseUrl, UpdateFileName ) );
                }
                else
                {
                    request = (HttpWebRequest)WebRequest.Create( string.Format( "{0}{1}", UpdateUrl, UpdateFileName ) );
                }
                request.Method = "GET";
                string username = "xxxxxxxx";
                string pass = "xxxxxxxx";
                request.Credentials = new NetworkCredential( username, pass );

                // GetResponse raises a WebException for error statuses such as 404, which the
                // outer catch records. The else branch below therefore only sees non-error
                // statuses other than 200.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();

                if ( response.StatusCode == HttpStatusCode.OK )
                {
                    Stream sPayload = response.GetResponseStream();
                    try
                    {
                        // GetPathInside throws if UpdateFileName, which comes from the update XML,
                        // resolves outside folder, as ..\x.zip would. FileMode.Create truncates
                        // any earlier file of the same name.
                        using ( FileStream fWrite = File.Open( GetPathInside( folder, UpdateFileName ),
                            FileMode.Create,
                            FileAccess.Write,
                            FileShare.None ) )
                        {
                            // Read to the end: a reply without a content length gives -1.
                            sPayload.CopyTo( fWrite );
                            // This line is reached only after CopyTo completes, so a failed copy
                            // leaves the field unchanged. Deploy reads the field to decide whether
                            // Download must run again on this instance.
                            _downloaded = os.Succeded;
                            fWrite.Flush();
                            fWrite.Close();
                        }
                    }
                    catch ( Exception exIo )
                    {
                        // File errors are tagged IO so the reason text tells them apart from
                        // request errors caught by the outer handler.
                        os.Succeded = false;
                        os.Reason.Add( string.Format( "IO Exception [{0}] - {1}", exIo.GetType().Name, exIo.Message ) );
                        os.Exception.Add( exIo );
                    }
                }
                else
                {
                    // A non-error status other than 200 gives no file; the status text is kept as
                    // the reason.
                    os.Succeded = false;
                    os.Reason.Add( string.Format( "HTTP {0} - {1}", response.StatusCode, response.StatusDescription ) );
                }
            }
            catch ( Exception ex )
            {
                os.Succeded = false;
                os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                os.Exception.Add( ex );
            }

            return os;
        }

        /// <summary>
        /// Populates the XML from.
        /// </summary>
        /// <param name="url">The update URL.</param>
        /// <param name="updateNode">The update node.</param>
        /// <param name="productName">Name of the product.</param>
        /// <param name="update">The update.</param>
        /// <returns></returns>
        static OperationStatus PopulateFromXml( string url, XmlNode updateNode, string productName, out Update update )
        {
            // PopulateFromXml reads one Update element. A missing required attribute or child
            // records a reason and sets failure, but parsing continues, so one call can report
            // several problems and still hand back a partly filled update. Only an exception
            // yields a null update. Callers add the update only when the status succeeded.
            OperationStatus os = new OperationStatus();

            try
            {
                update = new Update();
                update.ProductName = productName;
                // UpdateUrl is set only here; Download later builds the package address from it.
                update.UpdateUrl = url;

                XmlAttribute attrib = updateNode.Attributes[ "name" ];
                if ( attrib != null )
                {
                    update.UpdateName = attrib.Value;
                }
                else
                {
                    os.Succeded = false;
                    os.Reason.Add( "Update name attribute not found in XML" );
                }

                attrib = updateNode.Attributes[ "patchNumber" ];
                if ( attrib != null )
                {
                    update.PatchNumber = attrib.Value;
                }
                else
                {
                    os.Succeded = false;
                    os.Reason.Add( "Update patch number attribute not found in XML" );
                }

                // The optional attribute defaults to false when absent, but an unparseable value
                // such as yes fails the whole update.
                attrib = updateNode.Attributes[ "optional" ];
                if ( attrib != null )
                {
                    bool tmpBool = false;
                    if ( Boolean.TryParse( attrib.Value, out tmpBool ) )
                    {
                        update.Optional = tmpBool;
                    }
                    else
                    {
                        os.Succeded = false;
                        os.Reason.Add( "Update optional attribute value is not a valid bool" );
                    }
                }
                else
                {
                    update.Optional = false;
                }

                // The optout attribute is lenient: absent means false and an unparseable value
                // means true, and neither case fails the parse. The value can still be overridden
                // further down.
                attrib = updateNode.Attributes[ "optout" ];
                if ( attrib != null )
                {
                    bool tmpBool = false;
                    if ( Boolean.TryParse( attrib.Value, out tmpBool ) )
                    {
                        update.OptOut = tmpBool;
                    }
                    else
                    {
                        update.OptOut = true;
                    }
                }
                else
                {
                    update.OptOut = false;
                }
                
                XmlNode node = updateNode.SelectSingleNode( "UpdateFileName" );
                if ( node != null )
                {
                    update.UpdateFileName = node.InnerText;
                }
                else
                {
                    os.Succeded = false;
                    os.Reason.Add( "Update file name node not found in XML" );
                }
                
                node = updateNode.SelectSingleNode( "UpdateDate" );
                if ( node != null )
                {
                    try
                    {
                        // Parsed with the en-US culture so the result doesn't depend on the
                        // machine's regional settings; a date written month first is read month
                        // first on every machine.
                        update.UpdateDate = DateTime.Parse( node.InnerText, new CultureInfo( "en-US" ) );
                    }
                    catch ( Exception )
                    {
                        os.Succeded = false;
                        os.Reason.Add( "Update date node was in invalid format!" );
                    }
                }
                else
                {
                    os.Succeded = false;
                    os.Reason.Add( "Update date node not found in XML" );
                }

                node = updateNode.SelectSingleNode( "UpdateDescription" );
                if ( node != null )
                {
                    update.UpdateDescription = node.InnerText;
                }
                else
                {
                    os.Succeded = false;
                    os.Reason.Add( "Update description node not found in XML" );
                }

                node = updateNode.SelectSingleNode( "UpdateSize" );
                if ( node != null )
                {
                    // A non-numeric or negative size such as -5 leaves UpdateSize at 0 without
                    // failing the update.
                    uint val = 0;
                    if ( UInt32.TryParse( node.InnerText, out val ) )
                    {
                        update.UpdateSize = val;
                    }
                }
                else
                {
                    os.Succeded = false;
                    os.Reason.Add( "Update size node not found in XML" );
                }

                node = updateNode.SelectSingleNode( "RestartType" );
                // When the text isn't an integer, TryParse leaves 0, and the cast gives the
                // RestartType value 0. Any integer is accepted by the cast, even one that matches
                // no named member.
                int restartType = 0;
                Int32.TryParse( node.InnerText, out restartType );
                update.RestartType = (RestartType)restartType;

                // A mandatory update is always marked OptOut, whatever the optout attribute said;
                // only optional updates keep the parsed value.
                if (!update.Optional)
                {
                    update.OptOut = true;
                }

                node = updateNode.SelectSingleNode( "Checksum" );
                if ( node != null )
                {
                    update.Checksum = node.InnerText;
                }
                else
                {
                    // Checksum is set to empty rather than left null. The failure keeps the update
                    // out of the callers' lists, since Deploy verifies every package against this
                    // value.
                    update.Checksum = "";
                    os.Succeded = false;
                    os.Reason.Add( "Couldn't fetch checksum." );
                }
            }
            catch ( Exception ex )
            {
                os.Succeded = false;
                os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                os.Exception.Add( ex );

                // On an exception the out parameter is still assigned, as C# requires, here with
                // null.
                update = null;
            }

            return os;
        }

        /// <summary>
        /// Deploys this update.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns></returns>
        public OperationStatus Deploy( string folder, out string target )
        {
            // Deploy makes sure the package is downloaded, verifies it against Checksum, then
            // extracts it into a folder named after the file. target receives that folder on
            // success and an empty string on any failure.
            OperationStatus os = new OperationStatus();

            try
            {
                // Download the file if it hasn't yet been downloaded...
                if ( !_downloaded )
                {
                    // Download runs only while _downloaded is false; the merged status is checked
                    // right after.
                    os.Merge( Download( folder ) );
                }
                // get out if the download failed...
                if ( !os.Succeded )
                {
                    GFILog.LogError( "Failed to download patch {0}.", UpdateFileName );
                    target = string.Empty;
                    return os;
                }
                // The whole file is hashed with SHA1 and turned into uppercase hex by GetHex, 40
                // characters for the 20-byte digest. The compare ignores case, so a lowercase
                // checksum in the XML still matches. The using block closes the file before
                // ZipFile opens it again.
                using ( BinaryReader br = new BinaryReader( File.Open( GetPathInside( folder, UpdateFileName ), FileMode.Open ) ) )
                {
                    SHA1CryptoServiceProvider hashAlgo = new SHA1CryptoServiceProvider();
                    String hash = GetHex( hashAlgo.ComputeHash( br.BaseStream ) );
                    if ( !this.Checksum.Equals( hash, StringComparison.CurrentCultureIgnoreCase ) )
                    {
                        GFILog.LogError( "Checksum verification failed" );
                        os.Succeded = false;
                        os.Reason.Add( "Checksum failed." );
                    }
                }
                // get out if the checksum verification failed...
                if ( !os.Succeded )
                {
                    target = string.Empty;
                    return os;
                }
                // Unzip the package
                ZipFile zip = new ZipFile( GetPathInside( folder, UpdateFileName ) );
                target = Path.Combine( folder, Path.GetFileNameWithoutExtension( UpdateFileName ) );
                // Each entry name is checked with GetPathInside before anything is written. If one
                // entry resolves outside target, as ..\..\x.dll would, the check throws and the
                // catch fails the deploy before extraction starts. The returned path is discarded;
                // only the throw matters.
                foreach ( ZipEntry entry in zip )
                {
                    GetPathInside( target, entry.FileName );
                }
                // Files left in target by an earlier deploy of the same package are overwritten
                // without prompting.
                zip.ExtractAll( target, ExtractExistingFileAction.OverwriteSilently );
            }
            catch ( Exception ex )
            {
                os.Exception.Add( ex );
                os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                os.Succeded = false;
                target = string.Empty;
            }

            return os;
        }

        /// <summary>
        /// Saves this instance to the update history.
        /// </summary>
        /// <returns></returns>
        public OperationStatus SaveToHistory()
        {
            // SaveToHistory records this update as installed now, with its release date, name,
            // description and patch number, and with Notified false. The history is saved in the
            // same call.
            OperationStatus os = new OperationStatus();

            try
            {
                UpdateHistory uh = new UpdateHistory();
                UpdateHistoryEntry uhe = new UpdateHistoryEntry();
                uhe.DateInstalled = DateTime.Now;
                uhe.DateReleased = this.UpdateDate;
                uhe.Description = this.UpdateDescription;
                uhe.Name = this.UpdateName;
                uhe.Notified = false;
                uhe.PatchNumber = this.PatchNumber;

                uh.AddUpdateToHistory( uhe );
                uh.Save();
            }
            catch ( Exception ex )
            {
                os.Exception.Add( ex );
                os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                os.Succeded = false;
            }

            return os;
        }

        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="installer">The installer.</param>
        /// <returns></returns>
        public OperationStatus Execute( string folder, string installer )
        {
            OperationStatus os = new OperationStatus();

            // Only the base name is used, so installer values setup, setup.exe or setup.msi all
            // look for setup.exe or setup.bat.
            installer = Path.GetFileNameWithoutExtension( installer );

            try
            {
                string target = "";
                // Deploy downloads when needed, verifies and extracts the package; target is the
                // extraction folder searched below.
                os.Merge( Deploy( folder, out target ) );
                if ( !os.Succeded )
                {
                    return os;
                }

                // Only the top level of the extracted folder is searched, so a matching file in a
                // subfolder isn't found.
                string[] files = Directory.GetFiles( target );
                bool found = false;

                foreach ( string file in files )
                {
                    // The first file whose name equals installer plus .exe or .bat, ignoring case,
                    // is run, and the loop stops there.
                    if ( string.Equals( Path.GetFileName( file ), string.Format( "{0}.exe", installer ), StringComparison.InvariantCultureIgnoreCase )
                        || string.Equals( Path.GetFileName( file ), string.Format( "{0}.bat", installer ), StringComparison.InvariantCultureIgnoreCase ) )
                    {
                        // launch
                        Process p = new Process();
                        // FileName holds just the file name and WorkingDirectory its folder, so
                        // the file starts from inside the extracted package. It gets the -install
                        // argument and no visible window.
                        p.StartInfo.FileName = Path.GetFileName( file );
                        p.StartInfo.WorkingDirectory = Path.GetDirectoryName( file );
                        p.StartInfo.Arguments = "-install";
                        p.StartInfo.CreateNoWindow = true;
                        p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        p.Start();
                        do
                        {
                        }
                        while ( !p.HasExited );

                        // ExitCode is read only after the wait loop sees the process exit. An exit
                        // code of 0 counts as success; any other value fails the status.
                        if ( p.ExitCode != 0 )
                        {
                            os.Reason.Add( "Process returned an error code!" );
                            os.Succeded = false;
                        }
                        found = true;
                        break;
                    }
                }
                // Without a match nothing is launched and no history entry is written; with a
                // match the history entry is saved.
                if ( !found )
                {
                    os.Reason.Add( "No executable found to execute!" );
                    os.Succeded = false;
                }
                else
                {
                    os.Merge( SaveToHistory() );
                }
            }
            catch ( Exception ex )
            {
                os.Exception.Add( ex );
                os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                os.Succeded = false;
            }

            return os;
        }

        /// <summary>
        /// Gets the hex.
        /// </summary>
        /// <param name="ba">The ba.</param>
        /// <returns></returns>
        static String GetHex( byte[] ba )
        {
            // GetHex writes each byte as two uppercase hex digits, so bytes 0x0A and 0xFF give
            // 0AFF. The builder is sized for exactly that length.
            System.Text.StringBuilder hex = new System.Text.StringBuilder( ba.Length * 2 );
            foreach ( byte b in ba )
                hex.AppendFormat( "{0:X2}", b );

            return hex.ToString();
        }

        /// <summary>
        /// Combines a folder and a relative name, requiring the result to lie within the folder.
        /// </summary>
        /// <param name="baseFolder">The folder.</param>
        /// <param name="name">The relative name.</param>
        /// <returns>The full path.</returns>
        static string GetPathInside( string baseFolder, string name )
        {
            // GetPathInside resolves both paths to absolute form, so . and .. segments are gone
            // before the comparison. An empty or null baseFolder means the current directory.
            string root = Path.GetFullPath( string.IsNullOrEmpty( baseFolder ) ? "." : baseFolder );
            // If name is itself rooted, Path.Combine returns it unchanged. An absolute name such
            // as C:\other\x.zip is therefore caught by the check below as well.
            string full = Path.GetFullPath( Path.Combine( root, name ) );
            if ( !root.EndsWith( Path.DirectorySeparatorChar.ToString() ) )
                root += Path.DirectorySeparatorChar;
            // The comparison ignores case, matching how Windows treats file names.
            if ( !full.StartsWith( root, StringComparison.OrdinalIgnoreCase ) )
                throw new IOException( string.Format( "Path '{0}' is outside of folder '{1}'.", name, baseFolder ) );
            return full;
        }

        /// <summary>
        /// Gets the hex (unused overload marker).
        /// </summary>
        static String GetHexUnused( byte[] ba )
        {
            // Same conversion as GetHex: two uppercase hex digits per byte.
            System.Text.StringBuilder hex = new System.Text.StringBuilder( ba.Length * 2 );
            foreach ( byte b in ba )
                hex.AppendFormat( "{0:X2}", b );

            return hex.ToString();
        }

        /// <summary>
        /// Gets the license key.
        /// </summary>
        /// <returns></returns>
        static string GetLicenseKey()
        {
            // The license key read here is sent by GetUpdatesComplicated as the license field.
            Licensing lic = new Licensing();
            return lic.GetLicenseKey();
            
        }

        /// <summary>
        /// Gets the updates relative path.
        /// </summary>
        /// <returns></returns>
        static string GetUpdatesRelativePath()
        {
            // The setting is wrapped in slashes, so updates gives /updates/, and the result is
            // sent as the path field.
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule( "UpdateTool" );
            return string.Format( "/{0}/", misc.GetProperty( "UpdatesRelativePath" ) );
        }

        /// <summary>
        /// Gets the key URL.
        /// </summary>
        /// <returns></returns>
        static string GetKeyUrl()
        {
            // The Key setting is appended directly to the UpdateServer address to form the POST
            // target. The two settings must fit together with no separator added between them.
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule( "UpdateTool" );
            return misc.GetProperty( "Key" );
        }

        /// <summary>
        /// Gets the administrator email.
        /// </summary>
        /// <returns></returns>
        static string GetAdministratorEmail()
        {
            Users users = new Users();
            
            // An empty result from UserExists, or a failed MoveToUser, makes the method return an
            // empty string, which is then sent as the email field.
            string admin = users.UserExists( "endpointsecurityadministrator", true );
            if ( admin != string.Empty )
            {
                if ( users.MoveToUser( admin, false ) )
                {
                    return users.GetUserProperty( "General", "mail" );
                }
            }
            return "";
        }

        /// <summary>
        /// Gets the product code.
        /// </summary>
        /// <returns></returns>
        static string GetProductCode()
        {
            Branding branding = new Branding();
            // Only the short product name is returned; GetProductCodeFull adds the version used
            // for matching the feed.
            string prodId =  branding.GetProperty( "ProductNameExtraShort" );
            string major =  branding.GetProperty( "ProductMajorVer" );
            string minor =  branding.GetProperty( "ProductMinorVer" );
            if ( major == null )
            {
                major = "NA";
            }
            return string.Format( "{0}", prodId );
        }

        static string GetProductCodeFull()
        {
            // Builds name, major, a dot, then minor, so ABC, 5 and 1 give ABC5.1, with NA
            // replacing a missing major version. This is the name the feed's Product elements are
            // matched on after the redirect.
            Branding branding = new Branding();
            string prodId = branding.GetProperty( "ProductNameExtraShort" );
            string major = branding.GetProperty( "ProductMajorVer" );
            string minor = branding.GetProperty( "ProductMinorVer" );
            if ( major == null )
            {
                major = "NA";
            }
            return string.Format( "{0}{1}.{2}", prodId, major, minor );
        }

        /// <summary>
        /// Gets the product version ex.
        /// </summary>
        /// <returns></returns>
        static string GetProductVersionEx()
        {
            Branding branding = new Branding();
            // Only the major version is returned, sent as the prodver field. String.Format turns a
            // missing (null) value into an empty string.
            string prodId = branding.GetProperty( "ProductNameExtraShort" );
            string major = branding.GetProperty( "ProductMajorVer" );
            string minor = branding.GetProperty( "ProductMinorVer" );
            return string.Format( "{0}", major );
        }

        /// <summary>
        /// Gets the build number.
        /// </summary>
        /// <returns></returns>
        static string GetBuildNumber()
        {
            CRMIIni initFile = new CRMIIni();
            // The build number read here is sent as the build field.
            string build = initFile.GetProperty( "Build" );
            return build;
        }

        /// <summary>
        /// Gets the install id.
        /// </summary>
        /// <returns></returns>
        static string GetInstallId()
        {
            Miscellaneous misc = new Miscellaneous();
            // The installation id comes from the Autocheck module's settings, unlike the other
            // values, which come from UpdateTool.
            misc.SetModule( "Autocheck" );
            string installId = misc.GetProperty( "InstallationId" );
            return installId;
        }

        /// <summary>
        /// Gets the URL.
        /// </summary>
        /// <returns></returns>
        static string GetUrl()
        {
            Miscellaneous misc = new Miscellaneous();
            misc.SetModule( "UpdateTool" );
            // This is the update server's base address; GetKeyUrl's value is appended to it.
            return misc.GetProperty( "UpdateServer" );
        }

        /// <summary>
        /// Gets the updates complicated.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <returns></returns>
        static OperationStatus GetUpdatesComplicated( out List<Update> updates )
        {
            // GetUpdatesComplicated is the non-debug lookup. It POSTs the license and product
            // details as a form and expects a 302 reply whose Location is the folder holding
            // esecupdateinfo.xml. It then GETs and parses that file. updates starts empty and may
            // come back partly filled.
            OperationStatus os = new OperationStatus();

            Stream sPayload = null;
            updates = new List<Update>();
            HttpWebResponse response = null;
            try
            {
                // Check the WS to see if there are any updates available...
                string url = GetUrl();

                string prodCode = GetProductCode();

                // Each value comes from a helper above, laid out as field=value pairs joined by
                // ampersands, the layout ContentType declares.
                string param = string.Format( "license={0}&path={1}&email={2}&prodcode={3}&prodver={4}&build={5}&installid={6}", GetLicenseKey(), GetUpdatesRelativePath(), GetAdministratorEmail(), prodCode, GetProductVersionEx(), GetBuildNumber(), GetInstallId() );
                url = string.Format( "{0}", string.Format( "{0}{1}", url, GetKeyUrl() ) );
                string username = "xxxxxxxx";
                string pass = "xxxxxxxx";
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create( url );
                request.Method = "POST";
                request.Credentials = new NetworkCredential( username, pass );
                request.ContentType = "application/x-www-form-urlencoded";
                // Caching is off so each check sees the server's current answer. Automatic
                // redirects are off because the code needs to read the 302 and its Location header
                // itself.
                request.CachePolicy = new RequestCachePolicy( RequestCacheLevel.NoCacheNoStore );
                request.KeepAlive = true;
                request.AllowAutoRedirect = false;
                Stream writeme = request.GetRequestStream();
                StreamWriter sw = new StreamWriter( writeme );
                sw.Write( param );
                sw.Flush();
                // Closing the writer sends the body before GetResponse is called.
                sw.Close();

                response = (HttpWebResponse)request.GetResponse();
                if ( response.StatusCode == HttpStatusCode.Found )
                {
                    // Location is used as a folder prefix, so it must end with a slash for
                    // esecupdateinfo.xml to append correctly. It is also passed to PopulateFromXml
                    // as each update's UpdateUrl, so Download fetches packages from that same
                    // folder.
                    string newUrl = response.Headers[ "Location" ];
                    string stringUrl = string.Format( "{0}esecupdateinfo.xml", newUrl );
                    request = (HttpWebRequest)WebRequest.Create( stringUrl );
                    request.Method = "GET";
                    request.CachePolicy = new RequestCachePolicy( RequestCacheLevel.NoCacheNoStore );
                    request.KeepAlive = true;
                    request.AllowAutoRedirect = false;
                    request.Credentials = new NetworkCredential( username, pass );
                    HttpWebResponse response2 = (HttpWebResponse)request.GetResponse();

                    try
                    {
                        if ( response2.StatusCode == HttpStatusCode.OK )
                        {
                            sPayload = response2.GetResponseStream();

                            Update upd = null;
                            try
                            {
                                XmlDocument doc = new XmlDocument();
                                // With XmlResolver null, Load doesn't fetch external DTDs or
                                // entities referenced by the feed.
                                doc.XmlResolver = null;
                                doc.Load( sPayload );
                                // Products are matched on the full code with version, such as
                                // ABC5.1, while the POST sent only the short code.
                                prodCode = GetProductCodeFull();
                                XmlNodeList productNodes = doc.SelectNodes( string.Format( "ProductUpdates/Product[@name=\"{0}\"]", prodCode ) );
                                foreach ( XmlNode productNode in productNodes )
                                {
                                    XmlNodeList updateNodes = productNode.SelectNodes( "Update" );
                                    foreach ( XmlNode updNode in updateNodes )
                                    {
                                        // Each Update node is parsed on its own. A bad node is
                                        // left out of the list and its reasons are merged into the
                                        // overall status, while its siblings are still added.
                                        OperationStatus fresult = PopulateFromXml( newUrl, updNode, prodCode, out upd );
                                        if ( fresult.Succeded )
                                        {
                                            updates.Add( upd );
                                        }
                                        os.Merge( fresult );
                                    }
                                }
                            }
                            catch ( Exception ex )
                            {
                                os.Succeded = false;
                                os.Reason.Add( string.Format( "Invalid XML [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                                os.Exception.Add( ex );
                            }
                        }
                        else
                        {
                            os.Succeded = false;
                            os.Reason.Add( string.Format( "HTTP {0} - {1}", response.StatusCode, response.StatusDescription ) );
                        }
                    }
                    catch ( Exception ex )
                    {
                        GFILog.LogError( ex.Message );
                        os.Succeded = false;
                        os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                        os.Exception.Add( ex );
                    }
                    finally
                    {
                        // Closing response2 and the stream are each wrapped so a failure there
                        // can't replace the status built above.
                        try
                        {
                            response2.Close();
                        }
                        catch
                        {

                        }
                        if ( sPayload != null ) try { sPayload.Close(); } catch { }
                    }
                }
                else
                {
                    // A 200 reply where a redirect was expected is reported as an expired license;
                    // any other status is reported with its code.
                    if ( response.StatusCode == HttpStatusCode.OK )
                    {
                        os.Succeded = false;
                        os.Reason.Add( string.Format( "HTTP {0} (License Expired)- {1}", response.StatusCode, response.StatusDescription ) );
                    }
                    else
                    {
                        os.Succeded = false;
                        os.Reason.Add( string.Format( "HTTP {0} - {1}", response.StatusCode, response.StatusDescription ) );
                    }
                }
                response.Close();
            }
            catch ( Exception ex )
            {
                GFILog.LogError( ex.Message );
                os.Succeded = false;
                os.Reason.Add( string.Format( "Exception [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                os.Exception.Add( ex );
            }
            finally
            {
                // Closing again here covers the path where an exception skipped the close above.
                if ( response != null ) try { response.Close(); } catch { }
                if ( sPayload != null ) try { sPayload.Close(); sPayload.Dispose(); } catch { }
            }

            return os;
        }

        /// <summary>
        /// Gets the updates.
        /// </summary>
        /// <param name="updates">The updates.</param>
        /// <returns></returns>
        public static OperationStatus GetUpdates( out List<Update> updates )
        {
            // Debug mode reads the feed straight from Config.GetURL with a plain GET and keeps
            // only products named by Config.GetProductName. Otherwise the license-based lookup
            // runs.
            if ( Config.GetDebug() )
            {

                OperationStatus os = new OperationStatus();

                Stream sPayload = null;
                updates = new List<Update>();
                try
                {
                    // Check the WS to see if there are any updates available...
                    string url = Config.GetURL();
                    string prodName = Config.GetProductName();
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create( url );
                    request.Method = "GET";

                    HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                    if ( response.StatusCode == HttpStatusCode.OK )
                    {
                        sPayload = response.GetResponseStream();

                        Update upd = null;
                        try
                        {
                            XmlDocument doc = new XmlDocument();
                            doc.XmlResolver = null;
                            doc.Load( sPayload );
                            XmlNodeList productNodes = doc.SelectNodes( string.Format( "ProductUpdates/Product[@name=\"{0}\"]", prodName ) );
                            foreach ( XmlNode productNode in productNodes )
                            {
                                XmlNodeList updateNodes = productNode.SelectNodes( "Update" );
                                foreach ( XmlNode updNode in updateNodes )
                                {
                                    // The feed URL itself is stored as UpdateUrl, which is why
                                    // Download's debug branch strips the file name from it.
                                    OperationStatus fresult = PopulateFromXml( url, updNode, prodName, out upd );
                                    if ( fresult.Succeded )
                                    {
                                        updates.Add( upd );
                                    }
                                    os.Merge( fresult );
                                }
                            }
                        }
                        catch ( Exception ex )
                        {
                            os.Succeded = false;
                            os.Reason.Add( string.Format( "Invalid XML [{0}] - {1}", ex.GetType().Name, ex.Message ) );
                            os.Exception.Add( ex );
                        }
                    }
                    else
                    {
                        os.Reason.Add( string.Format( "Bad http response - {0}", response.StatusCode ) );
                    }
                }
                catch ( Exception ex )
                {
                    os.Exception.Add( ex );
                }
                finally
                {
                    if ( sPayload != null ) try { sPayload.Close(); sPayload.Dispose(); } catch { }
                }
                return os;
            }
            else
            {
                return GetUpdatesComplicated( out updates );
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // The output reads as product / update name, then the patch number, then the
            // description after a dash.
            return string.Format( "{0} / {1}, {2} - {3}", ProductName, UpdateName, PatchNumber, UpdateDescription );
        }

        /// <summary>
        /// Cancels the get updates.
        /// </summary>
        public static void CancelGetUpdates()
        {
            // Aborts the thread held in the static field only when one is set and hasn't already
            // stopped.
            if ( _getUpdatesThread != null && _getUpdatesThread.ThreadState != System.Threading.ThreadState.Stopped )
            {
                _getUpdatesThread.Abort();
            }
        }
    }             
}
