using System;
using System.Net;
using System.Threading;
using ESECCrmi;
using GfiLogging;

namespace Nagware
{
    #region Class NagwareUtils

    /// <summary>
    /// Texts and links shown to an installation that runs without a licence: the nag texts are the
    /// "Nware" string table of the current language, the links are built from the Autocheck
    /// section of the miscellaneous settings.
    /// </summary>
    public static class NagwareUtils
    {
        #region Constants

        /// <summary>
        /// {0} page address, {1} page, {2} installation id, {3} product, {4} language, {5} version.
        /// </summary>
        private static string extendEvalLink = "{0}?page={1}&iid={2}&pid={3}&lid={4}&vid={5}";

        /// <summary>
        /// Same as extendEvalLink plus {6} for the license key.
        /// </summary>
        private static string buyNowLink = "{0}?page={1}&iid={2}&pid={3}&lid={4}&vid={5}&key={6}";

        /// <summary>
        /// Same as extendEvalLink plus {6} for the request type and {7} for the license key.
        /// </summary>
        private static string requestLink = "{0}?page={1}&iid={2}&pid={3}&lid={4}&vid={5}&rt={6}&key={7}";

        #endregion

        #region Operations

        /// <summary>
        /// Returns a nag text; "" when the string table lacks it. Placeholders such as
        /// [PRODUCT_NAME] or {0} are filled by the caller.
        /// </summary>
        public static string GetString(string id)
        {
            ModuleStrings strings = new ModuleStrings();
            strings.SetModule("Nware");
            return strings.GetString(id);
        }

        /// <summary>
        /// Link of the resellers page.
        /// </summary>
        public static string GetResellerPageUrl()
        {
            GFILog.LogInfo("Show the page with resellers.");

            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("Autocheck");
            return misc.GetProperty("ResellersLink");
        }

        /// <summary>
        /// Link of the buy page, or of the page that extends the evaluation.
        /// </summary>
        public static string GetBuyPageUrl(bool isExtend)
        {
            GFILog.LogInfo("Show the buy page.");

            if (isExtend)
            {
                // Only the extend link carries src=1; the shop link carries the license key
                // instead.
                return FormatLink(extendEvalLink, "exteval") + "&src=1";
            }
            return FormatLink(buyNowLink, "shop", new Licensing().GetLicenseKey());
        }

        /// <summary>
        /// Tells the vendor's site what the user did (4 = the key was changed, with the previous
        /// key; 5 = the buy page is opened). The request is made in the background and nothing is
        /// read back; a failure is only logged.
        /// </summary>
        public static void MakeRequest(int requestType, string key)
        {
            string link = FormatLink(requestLink, "request", requestType.ToString(), key);
            ThreadPool.QueueUserWorkItem(delegate
            {
                try
                {
                    HttpWebRequest request = (HttpWebRequest)WebRequest.Create(link);
                    request.Timeout = 15000;
                    using (WebResponse response = request.GetResponse())
                    {
                    }
                }
                catch (Exception e)
                {
                    GFILog.LogError("Request {0} failed: {1}", requestType, e.Message);
                }
            });
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Fills a link with the buy page address, the page name, the installation id, the product,
        /// language and version, followed by the extra values.
        /// </summary>
        private static string FormatLink(string format, string page, params string[] extra)
        {
            ESECCrmi.Settings.Miscellaneous misc = new ESECCrmi.Settings.Miscellaneous();
            misc.SetModule("Autocheck");

            // read the buy link and the installation id
            string buyPage = misc.GetProperty("BuyLink");
            string instID = misc.GetProperty("InstallationId");

            Branding branding = new Branding();
            string prodNameExtraShort = branding.GetProperty("ProductNameExtraShort");
            string majorVer = branding.GetProperty("ProductMajorVer");
            if (string.IsNullOrEmpty(majorVer))
                majorVer = "NA";

            // get language and map it to a two-letter code; any other value goes into the link
            // as the raw string
            string lang = new CRMIIni().GetProperty("LanguageID");
            switch (lang)
            {
                case "1033": // lang_eng:
                    lang = "en";
                    break;
                case "1031": // lang_de:
                    lang = "de";
                    break;
            }

            object[] values = new object[6 + extra.Length];
            values[0] = buyPage;
            values[1] = page;
            values[2] = instID;
            values[3] = prodNameExtraShort;
            values[4] = lang;
            values[5] = majorVer;
            for (int i = 0; i < extra.Length; i++)
                values[6 + i] = Uri.EscapeDataString(extra[i] ?? "");
            return String.Format(format, values);
        }

        #endregion
    }

    #endregion
}
