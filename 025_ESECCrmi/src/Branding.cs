#region Using Directives

using System;
using System.IO;

#endregion

namespace ESECCrmi
{
    /// <summary>
    /// product constants (ProductNameShort, ProductNameLong, ProductNameExtraShort, ProductMajorVer,
    /// ProductMinorVer, ServiceName): branding.xml beside crmiini.xml, read only
    /// </summary>
    public class Branding : SettingsFile
    {
        public Branding() : base(Path.Combine(CRMIIni.HomePath, "branding.xml"), "Branding")
        {
        }
    }
}
