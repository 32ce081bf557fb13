using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Xml;

namespace ESECCrmi.Settings
{
    /// <summary>
    /// The device scan job (toolcfg_scanConfiguration.xml, root ESECConfiguration, also read by the
    /// scan agent deployment through Config.ScanXml): the credentials, the scan area, the selected
    /// device categories and ports ("1"/"0" per entry, in the order of the callers' enums) and the
    /// state of the scan request. The values are read on Begin (and when created) and written on Commit.
    /// </summary>
    public class Scan : SettingsFile
    {
        #region Constants

        internal const string ScanFileName = "toolcfg_scanConfiguration.xml";

        #endregion

        #region Nested Types

        /// <summary>
        /// The kind of a scan area; the parts spell the five kinds differently (the values follow
        /// the order of the area dialog's list).
        /// </summary>
        public enum AreaType
        {
            NotSet = -1,

            EntireNetwork = 0,
            Entire_Network = EntireNetwork,
            at_dialog = EntireNetwork,
            Ads = EntireNetwork,

            CurrentDomain = 1,
            Current_Domain = CurrentDomain,
            at_current_domain = CurrentDomain,
            ActiveDirectory = CurrentDomain,

            Domain = 2,
            IndividualDomain = Domain,
            at_domain = Domain,
            Network = Domain,

            IPRange = 3,
            IpRange = IPRange,
            Range = IPRange,
            at_ip_range = IPRange,

            List = 4,
            ComputerList = List,
            ComputersList = List,
            at_computers_list = List,

            Subnet = 5,
            Workgroup = 6
        }

        /// <summary>
        /// Whether an area is scanned or excepted.
        /// </summary>
        public enum AreaAction
        {
            Include = 0,
            aa_scan = Include,
            Select = Include,

            Except = 1,
            Exclude = Except,
            aa_dontscan = Except,
            Remove = Except
        }

        /// <summary>
        /// The state of the scan request.
        /// </summary>
        public enum ScanningState
        {
            /// <summary>
            /// No scan running.
            /// </summary>
            scan_IDLE = 0,

            /// <summary>
            /// The request was refused (the service rejects pending requests when it starts): no scan runs, as idle.
            /// </summary>
            Rejected = scan_IDLE,

            /// <summary>
            /// A scan was requested (the device scan page's StartScan) and waits for the service.
            /// </summary>
            scan_START = 2
        }

        /// <summary>
        /// One area of the scan: its kind, whether it is scanned or excepted, and its parameter (domain, IP range, computer list).
        /// </summary>
        public class AreaDefinition
        {
            public AreaType type { get; set; }

            public AreaAction action { get; set; }

            public string param { get; set; }
        }

        #endregion

        #region Constructors

        public Scan() : base(ScanFileName)
        {
        }

        #endregion

        #region Properties

        public bool UseOtherCredentials { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public List<AreaDefinition> ScanArea { get; set; }

        /// <summary>
        /// The selected device categories, one entry per category.
        /// </summary>
        public List<bool> SelectedDeviceScategories { get; set; }

        /// <summary>
        /// The selected connection ports, one entry per port.
        /// </summary>
        public List<bool> SelectedPorts { get; set; }

        /// <summary>
        /// The state of the scan request; null when none is stored.
        /// </summary>
        public ScanningState? ScanRequest { get; set; }

        #endregion

        #region Overrides

        protected override string RootName
        {
            get { return "ESECConfiguration"; }
        }

        /// <summary>
        /// Re-reads the file and the values held in the properties.
        /// </summary>
        public override void Reload()
        {
            base.Reload();
            UseOtherCredentials = GetProperty("UseOtherCredentials") == "1";
            Username = GetProperty("Username");
            Password = GetProperty("Password");
            SelectedDeviceScategories = ToFlags(GetProperty("SelectedDeviceCategories"));
            SelectedPorts = ToFlags(GetProperty("SelectedPorts"));

            ScanRequest = null;
            int state;
            if (Int32.TryParse(GetProperty("ScanRequest"), NumberStyles.Integer, CultureInfo.InvariantCulture, out state))
                ScanRequest = (ScanningState)state;

            ScanArea = new List<AreaDefinition>();
            for (XmlElement area = FindChild(FindChild(document.DocumentElement, "ScanArea"), "Area"); area != null; area = FindNextSibling(area))
            {
                AreaDefinition definition = new AreaDefinition();
                definition.type = (AreaType)Int32.Parse(area.GetAttribute("type"), CultureInfo.InvariantCulture);
                definition.action = (AreaAction)Int32.Parse(area.GetAttribute("action"), CultureInfo.InvariantCulture);
                definition.param = area.GetAttribute("param");
                ScanArea.Add(definition);
            }
        }

        /// <summary>
        /// Writes the values held in the properties.
        /// </summary>
        public override void Save()
        {
            SetProperty("UseOtherCredentials", UseOtherCredentials ? "1" : "0");
            SetProperty("Username", Username);
            SetProperty("Password", Password);
            SetProperty("SelectedDeviceCategories", ToText(SelectedDeviceScategories));
            SetProperty("SelectedPorts", ToText(SelectedPorts));
            SetProperty("ScanRequest", ScanRequest.HasValue ? ((int)ScanRequest.Value).ToString(CultureInfo.InvariantCulture) : String.Empty);

            XmlElement areas = FindChild(document.DocumentElement, "ScanArea");
            if (areas == null)
                areas = (XmlElement)document.DocumentElement.AppendChild(document.CreateElement("ScanArea"));
            areas.RemoveAll();
            if (ScanArea != null)
            {
                foreach (AreaDefinition definition in ScanArea)
                {
                    XmlElement area = document.CreateElement("Area");
                    area.SetAttribute("type", ((int)definition.type).ToString(CultureInfo.InvariantCulture));
                    area.SetAttribute("action", ((int)definition.action).ToString(CultureInfo.InvariantCulture));
                    area.SetAttribute("param", definition.param ?? String.Empty);
                    areas.AppendChild(area);
                }
            }
            base.Save();
        }

        #endregion

        #region Private Methods

        private static List<bool> ToFlags(string text)
        {
            List<bool> flags = new List<bool>();
            foreach (char flag in text)
                flags.Add(flag == '1');
            return flags;
        }

        private static string ToText(List<bool> flags)
        {
            StringBuilder text = new StringBuilder();
            if (flags != null)
                foreach (bool flag in flags)
                    text.Append(flag ? '1' : '0');
            return text.ToString();
        }

        #endregion
    }
}
