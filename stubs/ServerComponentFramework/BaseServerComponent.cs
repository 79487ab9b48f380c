// Stand-in for the platform's server-component framework (BRAVEBEX.Enterprise.Common.BaseServerComponent):
// the base classes a server component overrides. Not the platform's code; written from its callers.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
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

        /// <summary>
        /// Hands the message to each journal receiver (IJournalMessageContract) of its message type,
        /// found in the running program's assemblies and the DLLs beside it.
        /// </summary>
        public virtual void JournalMessage(IJournalHelper journalHelper)
        {
            foreach (IJournalMessageContract receiver in _journalReceivers.Value.Where(r => r.MessageType() == journalHelper.MessageTypeProperty))
            {
                try
                {
                    receiver.JournalMessage(journalHelper);
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("Journal receiver {0} failed: {1}", receiver.GetType().FullName, e.Message));
                }
            }
        }

        private static readonly Lazy<List<IJournalMessageContract>> _journalReceivers = new Lazy<List<IJournalMessageContract>>(FindJournalReceivers);

        private static List<IJournalMessageContract> FindJournalReceivers()
        {
            List<Assembly> assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic).ToList();
            foreach (string path in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                try
                {
                    AssemblyName name = AssemblyName.GetAssemblyName(path);
                    if (!assemblies.Any(a => a.FullName == name.FullName))
                    {
                        assemblies.Add(Assembly.Load(name));
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("Journal receivers: {0} not loaded: {1}", path, e.Message));
                }
            }

            List<IJournalMessageContract> receivers = new List<IJournalMessageContract>();
            foreach (Assembly assembly in assemblies)
            {
                try
                {
                    receivers.AddRange(assembly.GetTypes()
                        .Where(t => typeof(IJournalMessageContract).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null)
                        .Select(t => (IJournalMessageContract)Activator.CreateInstance(t)));
                }
                catch (Exception e)
                {
                    Trace.WriteLine(string.Format("Journal receivers: {0} not searched: {1}", assembly.GetName().Name, e.Message));
                }
            }
            return receivers;
        }
    }
}
