using System;
using System.Net;

using LandetroLogging;

namespace ESECCrmi
{
    /// <summary>
    /// The call of the vendor's licence-key service, made by the service once a day: the
    /// installation id, the product, its version and the stored licence key go to the address in
    /// Miscellaneous[Autocheck] KeyServiceLink; nothing is read back. A call that fails is logged
    /// and never throws (the service's manager thread catches nothing else).
    /// </summary>
    public static class LANDETROKey
    {
        #region Private Members

        /// <summary>
        /// {0} the service address, then installation id, product, major version, licence key.
        /// </summary>
        private const string KeyServiceQuery = "{0}?iid={1}&pid={2}&vid={3}&key={4}";

        /// <summary>
        /// Milliseconds a call may take.
        /// </summary>
        private const int CallTimeout = 30000;

        #endregion

        #region Public Methods

        /// <summary>
        /// Calls the licence-key service once.
        /// </summary>
        public static void CallLandetroKey()
        {
            try
            {
                Settings.Miscellaneous misc = new Settings.Miscellaneous();
                misc.SetModule("Autocheck");
                string link = misc.GetProperty("KeyServiceLink");
                if (String.IsNullOrEmpty(link))
                {
                    LANDETROLog.LogInfo("No licence-key service is configured.");
                    return;
                }

                Branding branding = new Branding();
                string url = String.Format(KeyServiceQuery, link,
                    Uri.EscapeDataString(misc.GetProperty("InstallationId")),
                    Uri.EscapeDataString(branding.GetProperty("ProductNameExtraShort")),
                    Uri.EscapeDataString(branding.GetProperty("ProductMajorVer")),
                    Uri.EscapeDataString(new Licensing().GetLicenseKey()));

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Timeout = CallTimeout;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    LANDETROLog.LogInfo("The licence-key service answered: {0}.", (int)response.StatusCode);
                }
            }
            catch (Exception e)
            {
                // the service's host is not reachable (or answered with an error)
                LANDETROLog.LogWarning("The licence-key service could not be called: {0}", e.Message);
            }
        }

        #endregion
    }
}
