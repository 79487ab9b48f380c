// Stand-in for the platform's server-component framework (BRAVEBEX.Enterprise.Common.BaseServerComponent):
// the base classes a server component overrides. Not the platform's code; written from its callers.
using System;
using System.Linq;
using BRAVEBEX.Intrusion.Common.JournalMessageContract;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace BRAVEBEX.Enterprise.Common.BaseServerComponent
{
    public abstract class ServerComponent
    {
        public virtual string ClassName
        {
            get { return GetType().FullName; }
        }

        public virtual string ServiceName
        {
            get { return GetType().Name; }
        }

        public virtual string InstallerDisplayName
        {
            get { return ServiceName; }
        }

        public virtual string InstallerDescription
        {
            get { return ServiceName; }
        }

        public virtual string InstallerServiceName
        {
            get { return ServiceName; }
        }

        public virtual void Connect()
        {
        }

        public virtual void Shutdown()
        {
        }

        public virtual bool Heartbeat()
        {
            return true;
        }
    }

    public class BaseServerComponent : ServerComponent
    {
        /// <summary>
        /// Registers the component as the provider of each of its interfaces marked
        /// [RemoteServiceRequestProvider], so service requests for them reach it.
        /// </summary>
        public BaseServerComponent()
        {
            foreach (Type interfaceType in GetType().GetInterfaces().Where(i => i.IsDefined(typeof(RemoteServiceRequestProviderAttribute), false)))
            {
                ClientServerConnection.Instance.RegisterServiceProvider(interfaceType, this);
            }
        }

        public virtual ServerComponent CreateServerComponent()
        {
            return this;
        }

        public virtual bool RunAsWindowsSerivce
        {
            get { return false; }
        }

        public virtual string WindowsSerivceName
        {
            get { return ServiceName; }
        }

        public virtual void JournalMessage(IJournalHelper journalHelper)
        {
        }
    }
}
