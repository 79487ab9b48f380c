/*
 * Registers the service to start automatically under the LocalSystem account. It makes the service
 * depend on CrossFireServerComponentFramework only when that service exists on the machine at
 * install time. The RunInstaller attribute lets InstallUtil find this class.
 */
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;


namespace Fenlemex.Common.Server.DriverService
{
    [RunInstaller(true)]
    public class FenlemexDriverServiceInstaller : Installer
    {
        #region ---Private Variable(s) / Constant(s) / Struct(s) ---

        private IContainer components;
        private ServiceInstaller serviceInstaller;
        private ServiceProcessInstaller serviceProcessInstaller;

        #endregion


        #region ---Public Properties---
        #endregion


        #region ---Enumeration(s)---
        #endregion


        #region ---Event Handler(s) / Event(s) ---
        #endregion


        #region ---Constructor(s) / Destructor---

        public FenlemexDriverServiceInstaller()
        {
            InitializeComponent();

            // The dependency is set only if the framework service is found while this installer is
            // constructed. Otherwise ServicesDependedOn keeps its default and the service installs
            // with no dependency.
            string[] dependentServices = new string[1];
            dependentServices[0] = null;

            ServiceController[] services = ServiceController.GetServices();
            foreach (ServiceController service in services)
            {
                if (service.ServiceName == "CrossFireServerComponentFramework")
                {
                    dependentServices[0] = service.ServiceName;
                    break;
                }
            }

            if (dependentServices[0] != null)
            {
                serviceInstaller.ServicesDependedOn = dependentServices;
            }
        }

        #endregion


        #region ---Public Method(s) / Function(s) ---
        #endregion


        #region ---Protected Method(s) / Function(s) ---

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion


        #region ---Private Method(s) / Function(s) ---

        /// <summary>
        /// LocalSystem needs no credentials, so Username and Password stay null.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceInstaller = new ServiceInstaller();
            this.serviceProcessInstaller = new ServiceProcessInstaller();

            // serviceInstaller
            this.serviceInstaller.Description = "Windows Service for Fenlemex Driver";
            this.serviceInstaller.DisplayName = "Fenlemex Driver Service";
            this.serviceInstaller.ServiceName = "FenlemexDriverService";
            this.serviceInstaller.StartType = ServiceStartMode.Automatic;
            // serviceProcessInstaller
            this.serviceProcessInstaller.Account = ServiceAccount.LocalSystem;
            this.serviceProcessInstaller.Password = null;
            this.serviceProcessInstaller.Username = null;

            this.Installers.AddRange(new Installer[] { this.serviceInstaller, this.serviceProcessInstaller });
        }

        #endregion

    }
}
