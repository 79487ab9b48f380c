using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using Fenlemex.Common.Server.Component;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Fenlemex.Tests
{
    /// <summary>
    /// Every test that uses the store joins this collection: the component keeps static state and
    /// lives once per process, so it is connected once, on the objects saved here first.
    /// </summary>
    [CollectionDefinition("Component")]
    public class ComponentCollection : ICollectionFixture<ComponentFixture>
    {
    }

    public sealed class ComponentFixture : IDisposable
    {
        /// <summary>
        /// Ports, MACs and addresses of the objects saved in the constructor, so tests can aim
        /// datagrams and lookups at them. The MACs of ELC E and ELC Template appear only inline.
        /// </summary>
        public const int PortA = 27101, PortC = 27102, PortD = 27103, PortE = 27104, PortDisabled = 27105, PortTemplate = 27106;
        public const string MacA = "00:00:00:00:00:0A", MacC = "00:00:00:00:00:0C", MacD = "00:00:00:00:00:0D", MacDisabled = "00:00:00:00:00:0F";
        public const string IRAddress = "0000A1", DisabledIRAddress = "0000A2", LFAddress = "0000B1", LFID = "0000C1";
        public const string TagID = "001001", OtherTagID = "001002", JournalTagID = "001003", TemplateTagID = "001004";

        /// <summary>
        /// Static and raised with Interlocked, so each Send without an explicit message gets a new
        /// number ("1", then "2", and so on), even across threads.
        /// </summary>
        private static int _message;
        /// <summary>
        /// Written by Record on the notification thread and read by the tests; every access takes
        /// the lock on this list.
        /// </summary>
        private readonly List<Change> _changes = new List<Change>();

        public ComponentFixture()
        {
            ElcC = Save(new FenlemexELC { Name = "ELC C", MACAddress = MacC, PortNumber = PortC, Enabled = true });
            Save(new FenlemexELC { Name = "ELC A", MACAddress = MacA, PortNumber = PortA, Enabled = true });
            Save(new FenlemexELC { Name = "ELC D", MACAddress = MacD, PortNumber = PortD, Enabled = true });
            Save(new FenlemexELC { Name = "ELC E", MACAddress = "00:00:00:00:00:0E", PortNumber = PortE, Enabled = true });
            Save(new FenlemexELC { Name = "ELC Disabled", MACAddress = MacDisabled, PortNumber = PortDisabled, Enabled = false });
            Save(new FenlemexELC { Name = "ELC Template", MACAddress = "00:00:00:00:00:10", PortNumber = PortTemplate, Enabled = true, Template = true });
            Save(new FenlemexIRReceiver { Name = "IR", Address = IRAddress, Enabled = true });
            Save(new FenlemexIRReceiver { Name = "IR Disabled", Address = DisabledIRAddress, Enabled = false });
            Save(new FenlemexLFExciter { Name = "LF", Address = LFAddress, LFID = LFID, Enabled = true });
            Save(new FenlemexTag { Name = "Tag", TagID = TagID, Enabled = true });
            Save(new FenlemexTag { Name = "Other Tag", TagID = OtherTagID, Enabled = true });
            Save(new FenlemexTag { Name = "Journal Tag", TagID = JournalTagID, Enabled = true });
            Save(new FenlemexTag { Name = "Template Tag", TagID = TemplateTagID, Enabled = true, Template = true });

            // Notifications for the four object types by full name, delivered immediately, are all
            // routed to Record. This is registered before Connect, so changes the component makes
            // from its first datagram on are recorded.
            ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectChangedEventArgs),
                new[] { typeof(FenlemexELC).FullName, typeof(FenlemexIRReceiver).FullName, typeof(FenlemexLFExciter).FullName, typeof(FenlemexTag).FullName },
                Record, NotificationReturn.Immediate);

            Connect();
        }

        public FenlemexServerComponent Component { get; private set; }

        /// <summary>Shuts the component down and connects a new one, as the service does after a lost connection.</summary>
        public void Restart()
        {
            // Shutdown comes before the new Connect, and Component then refers to the new
            // instance, so a reference taken earlier points to the stopped one.
            Component.Shutdown();
            Connect();
        }

        /// <summary>After the last test: lets the datagrams in flight finish, then stops the component's threads.</summary>
        public void Dispose()
        {
            Settle();
            Component.Shutdown();
        }

        private void Connect()
        {
            // Each Connect builds a new instance with the same settings, so a restarted component
            // keeps the timing of the first.
            Component = new FenlemexServerComponent
            {
                OpenPortCount = 3,
                ProcessRxBytesQueueTime = 1,
                DupMesFilTime = 30,
                TriggerReset = 200,
                CleanMesInt = 60,
                CleanMesDelCount = 5,
            };
            Component.Connect();
        }

        /// <summary>ELC C, listed first, whose port and state the listener tests change.</summary>
        public FenlemexELC ElcC { get; private set; }

        public static T Save<T>(T dataServiceObject) where T : DataServiceObject
        {
            // The object is returned so that a save can be assigned in one expression, as ElcC is
            // above.
            ClientServerConnection.Instance.SaveObject(dataServiceObject);
            return dataServiceObject;
        }

        /// <summary>Sends one feedback datagram to 127.0.0.1 and returns its Message, unique per call.</summary>
        public static string Send(int port, string deviceId, string source, string eventName, string data, string neuron, string message = null)
        {
            message = message ?? Interlocked.Increment(ref _message).ToString();
            // Values are inserted with no XML escaping, so they must not contain markup
            // characters; Subtype is always sent as 0.
            SendRaw(port, string.Format(
                "<ELC><DeviceId>{0}</DeviceId><Subtype>0</Subtype><Source>{1}</Source><Event>{2}</Event><Message>{3}</Message><Data>{4}</Data><Neuron>{5}</Neuron></ELC>",
                deviceId, source, eventName, message, data, neuron));
            return message;
        }

        public static void SendRaw(int port, string text)
        {
            using (UdpClient client = new UdpClient())
            {
                // Encoding.ASCII turns any non-ASCII character into '?'.
                byte[] bytes = Encoding.ASCII.GetBytes(text);
                // Each call sends one datagram and waits for nothing; UDP gives no sign that
                // anyone received it.
                client.Send(bytes, bytes.Length, "127.0.0.1", port);
            }
        }

        public static bool IsListening(int port)
        {
            // Mono's UdpClient shares its port; an exclusive socket cannot bind beside it.
            try
            {
                using (Socket socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp) { ExclusiveAddressUse = true })
                {
                    socket.Bind(new IPEndPoint(IPAddress.Any, port));
                }
                // The exclusive bind succeeded, so nothing held the port; the socket is closed
                // again before returning.
                return false;
            }
            catch (SocketException)
            {
                // Any SocketException counts as listening, including a bind failure caused by
                // something other than the component.
                return true;
            }
        }

        /// <summary>
        /// Polls every 20 ms and returns true as soon as the condition holds, even on the first
        /// check. It returns false once more than the limit has passed (5000 ms by default), after
        /// at least one check.
        /// </summary>
        public static bool WaitFor(Func<bool> condition, int milliseconds = 5000)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.ElapsedMilliseconds > milliseconds)
                {
                    return false;
                }
                Thread.Sleep(20);
            }
            return true;
        }

        /// <summary>Waits until the datagrams sent before have been processed: no change for a while.</summary>
        public void Settle()
        {
            // Starting at -1 makes the loop run at least once, since Mark is never negative. For
            // example, counts 4, 9, 9 read 600 ms apart end the wait after two sleeps. A datagram
            // that changes nothing cannot be seen this way.
            int count = -1;
            while (count != Mark())
            {
                count = Mark();
                Thread.Sleep(600);
            }
        }

        public int Mark()
        {
            lock (_changes)
            {
                return _changes.Count;
            }
        }

        /// <summary>The property changes notified since a mark, in order.</summary>
        public List<Change> Since(int mark)
        {
            lock (_changes)
            {
                // The copy is made under the lock, so later changes do not alter the list
                // returned; a mark past the end gives an empty list.
                return _changes.Skip(mark).ToList();
            }
        }

        /// <summary>Waits until the object of that name has been notified of that value, since a mark.</summary>
        public List<Change> WaitForChange(int mark, string name, string property, object value)
        {
            // object.Equals compares boxed values by type as well, so an int 1 does not match a
            // long 1. The message names the change that never came.
            Assert.True(WaitFor(() => Since(mark).Any(c => c.Name == name && c.Property == property && Equals(c.Value, value))),
                string.Format("no change {0}.{1} = {2}", name, property, value));
            // Returns every change since the mark, including any that came after the matching one.
            return Since(mark);
        }

        private void Record(object sender, EventArgs eventArgs)
        {
            DataServiceObject dataServiceObject = (DataServiceObject)sender;
            lock (_changes)
            {
                // One Change is added per changed property, in the order ChangedProperties lists
                // them, each under the object's Name as it reads at notification time.
                _changes.AddRange(((ObjectChangedEventArgs)eventArgs).ChangedProperties
                    .Select(p => new Change((string)dataServiceObject["Name"], p.Property, p.NewValue)));
            }
        }

        public class Change
        {
            public Change(string name, string property, object value)
            {
                Name = name;
                Property = property;
                Value = value;
            }

            public string Name { get; private set; }

            public string Property { get; private set; }

            public object Value { get; private set; }

            public override string ToString()
            {
                // For example "Tag.Enabled=True".
                return Name + "." + Property + "=" + Value;
            }
        }
    }
}
