namespace ESECCrmi
{
    /// <summary>
    /// What an import into the data folder left out because of the licence
    /// (<see cref="ESECSettingsManager.SaveSettingsToDataFolder"/>).
    /// </summary>
    public class ErrorDetails
    {
        /// <summary>
        /// The imported licence key is not valid or has expired.
        /// </summary>
        public bool LicenseInvalid { get; internal set; }

        /// <summary>
        /// Computers were not imported because of the licence's restrictions.
        /// </summary>
        public bool SkippedComputers { get; internal set; }

        /// <summary>
        /// The licence allows fewer computers than the import holds.
        /// </summary>
        public bool ExcessiveComputerNumber { get; internal set; }
    }
}
