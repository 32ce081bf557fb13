namespace ESECCrmi
{
    /// <summary>
    /// what an import into the data folder left out because of the licence
    /// (<see cref="ESECSettingsManager.SaveSettingsToDataFolder"/>)
    /// </summary>
    public class ErrorDetails
    {
        /// <summary>the imported licence key is not valid or has expired</summary>
        public bool LicenseInvalid { get; internal set; }

        /// <summary>computers were not imported because of the licence's restrictions</summary>
        public bool SkippedComputers { get; internal set; }

        /// <summary>the licence allows fewer computers than the import holds</summary>
        public bool ExcessiveComputerNumber { get; internal set; }
    }
}
