using System;
using System.IO;

namespace ESECCrmi
{
    /// <summary>
    /// Product constants (ProductNameShort, ProductNameLong, ProductNameExtraShort, ProductMajorVer,
    /// ProductMinorVer, ServiceName): branding.xml beside crmiini.xml, read only.
    /// </summary>
    public class Branding : SettingsFile
    {
        public Branding() : base(Path.Combine(CRMIIni.HomePath, "branding.xml"), "Branding")
        {
        }
    }
}
