using System;
using System.Collections.Generic;
using System.Globalization;

namespace ESECCrmi
{
    /// <summary>
    /// The device categories of each risk level (toolcfg_riskCriterias.xml, also given to the scan
    /// agents): comma-separated category numbers, 0-based as the protection policies number them.
    /// </summary>
    public class RiskCriterias : SettingsFile
    {
        #region Constructors

        public RiskCriterias() : base("toolcfg_riskCriterias.xml", "RiskCriterias")
        {
        }

        #endregion

        #region Properties

        public IEnumerable<int> HighRiskDeviceCategories
        {
            get { return Categories("HighRiskDeviceCategories"); }
        }

        public IEnumerable<int> MediumRiskDeviceCategories
        {
            get { return Categories("MediumRiskDeviceCategories"); }
        }

        public IEnumerable<int> LowRiskDeviceCategories
        {
            get { return Categories("LowRiskDeviceCategories"); }
        }

        #endregion

        #region Private Methods

        private List<int> Categories(string key)
        {
            List<int> categories = new List<int>();
            foreach (string item in GetProperty(key).Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int category;
                if (Int32.TryParse(item.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out category))
                    categories.Add(category);
            }
            return categories;
        }

        #endregion
    }
}
