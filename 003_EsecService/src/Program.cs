using System.ServiceProcess;

using EsecService;
using ESECCrmi;
using ESECCrmi.Settings;

namespace EsecService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            // do not start the service if the application is disabled
            GeneralSettings settings = new GeneralSettings();
            // When disabled, the process exits without registering with the service control
            // manager.
            if (settings.GetProperty("ProductDisabled") == "1")
            {
                LandetroLogging.LANDETROLog.LogWarning("The application is disabled.");
                return;
            }

            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new OpService() };
            LandetroLogging.LANDETROLog.LogInfo("Start the service");
            ServiceBase.Run(ServicesToRun);
        }
    }
}
