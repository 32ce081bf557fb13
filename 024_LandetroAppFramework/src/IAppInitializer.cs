namespace LandetroAppFramework
{
    /// <summary>
    /// Application initialization, run by the framework once the main window and its pages exist.
    /// </summary>
    public interface IAppInitializer
    {
        /// <summary>
        /// Runs the initialization of the application.
        /// </summary>
        /// <param name="framework">The host.</param>
        /// <returns>False when the application must not start.</returns>
        bool RunInitialization(IFramework framework);
    }
}
