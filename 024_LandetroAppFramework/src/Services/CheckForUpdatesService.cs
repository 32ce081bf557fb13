namespace LandetroAppFramework.Services
{
    /// <summary>
    /// The host's check-for-updates service; the framework registers one instance, which the
    /// pages hand to their update views.
    /// </summary>
    public class CheckForUpdatesService
    {
    }
}
