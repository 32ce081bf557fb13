namespace ESECCrmi
{
    /// <summary>
    /// Settings loaded for an import or export (from a data folder or an export file); one subclass
    /// per settings version, see <see cref="ESECSettingsManager"/>.
    /// </summary>
    public abstract class ESECSettingsBase
    {
        /// <summary>
        /// The settings version ("600").
        /// </summary>
        public abstract string Version { get; }
    }
}
