// Hosts FenlemexServerComponent on the stand-in platform: the store file's objects are the
// configured devices, and the component listens for their datagrams until Enter or end of input.
using System;
using System.Collections.Specialized;
using System.Configuration;
using Fenlemex.Common.Server.Component;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;

namespace ServerComponentHost
{
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.Error.WriteLine("usage: ServerComponentHost.exe <store.xml>");
                return 2;
            }

            ClientServerConnection.Instance.Open(args[0]);
            FenlemexServerComponent component = new FenlemexServerComponent();

            // The settings and their defaults as the driver service's StartProcess applies them.
            NameValueCollection settings = ConfigurationManager.AppSettings;
            if (settings.Count > 0)
            {
                component.OpenPortCount = Convert.ToInt32(settings["OpenPortCount"] ?? "25");
                component.ProcessRxBytesQueueTime = Convert.ToInt32(settings["ProcessRxBytesQueueTime"] ?? "1");
                component.DupMesFilTime = Convert.ToInt32(settings["DupMesFilTime"] ?? "5");
                component.TriggerReset = Convert.ToInt32(settings["TriggerReset"] ?? "0");
                component.CleanMesInt = Convert.ToInt32(settings["CleanMesInt"] ?? "60");
                component.CleanMesDelCount = Convert.ToInt32(settings["CleanMesDelCount"] ?? "5");
            }

            component.Connect();
            Console.ReadLine();
            component.Shutdown();
            return 0;
        }
    }
}
