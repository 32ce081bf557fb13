namespace LandetroAppFramework
{
    /// <summary>
    /// application initialization, run by the framework once the main window and its pages exist
    /// </summary>
    public interface IAppInitializer
    {
        /// <summary>
        /// runs the initialization of the application
        /// </summary>
        /// <param name="framework">the host</param>
        /// <returns>false when the application must not start</returns>
        bool RunInitialization(IFramework framework);
    }
}
