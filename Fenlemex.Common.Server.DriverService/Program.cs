/*
 * Entry point that hands one FenlemexDriverService instance to the service control manager and
 * stays in ServiceBase.Run until the service stops.
 */
using System.ServiceProcess;


namespace Fenlemex.Common.Server.DriverService
{
    static class Program
    {

        /// <summary>
        /// Main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] 
			{ 
				new FenlemexDriverService() 
			};
            ServiceBase.Run(ServicesToRun);
            
        }

    }
}
