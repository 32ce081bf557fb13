/*
 * Reads the update settings from appSettings once, in the static constructor, and hands them out
 * through plain getters. If any value fails to parse, the type cannot be used afterwards.
 */
namespace ESECUpdateTool {
    using System;
    using System.Configuration;

    /// <summary>
    /// Manages accessing the current configuration settings
    /// </summary>
    public static class Config {
        private static readonly String _url;
        private static readonly String _productName;
        private static readonly Boolean _debug;
        private static readonly String _installerName;

        static Config() {
            try {
                // The url goes through Uri, so a missing or malformed value throws here and ends
                // in the catch.
                _url = new Uri(ConfigurationManager.AppSettings["url"]).ToString();
                _productName = ConfigurationManager.AppSettings["productCode"];
                // Boolean.Parse accepts only "true" or "false" in any case; a missing key throws
                // too.
                _debug = Boolean.Parse(ConfigurationManager.AppSettings["debug"]);
                _installerName = ConfigurationManager.AppSettings["installerName"];
            } catch (Exception e) {
                ExceptionHandler.Handle(e);
                throw new Exception("Invalid configuration file");
            }
        }

        public static String GetURL() {
            return _url;
        }

        public static String GetProductName() {
            return _productName;
        }

        public static Boolean GetDebug() {
            return _debug;
        }

        public static String GetInstallerName() {
            return _installerName;
        }
    }
}
