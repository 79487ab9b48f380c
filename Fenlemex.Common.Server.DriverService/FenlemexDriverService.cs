/*
 * Runs a Windows service that connects through ClientServerConnection and then builds, configures
 * and starts a FenlemexServerComponent, and keeps it only while the
 * CrossFireServerComponentFramework service runs. OnStart checks that service and starts two
 * timers: one calls ConnectToServer every second until a connection succeeds and StartProcess
 * runs, the other polls the framework service every 30 seconds. A lost connection shuts the
 * component down through CleanUp(true) and re-arms the retry timer, and gives up five minutes
 * after the first loss. OnStop and every stop path call CleanUp(false). Settings read in OnStart
 * are applied in StartProcess, so OnStart must run first.
 */
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.ServiceProcess;
using System.Text;
using System.Threading;

using Fenlemex.Common.Server.Component;

using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.Core;


namespace Fenlemex.Common.Server.DriverService
{
    /// <summary>
    /// Hosts FenlemexServerComponent and runs only while CrossFireServerComponentFramework runs.
    /// Lifecycle methods and timer callbacks all take _lockObject, so they never overlap.
    /// </summary>
    public class FenlemexDriverService : ServiceBase
    {
        #region ---Private Variable(s) / Constant(s) / Struct(s) ---

        /// <summary>
        /// Defaults written to the component in StartProcess when the config has any settings; a
        /// matching appSettings key then overrides each one.
        /// </summary>
        private const int _openPortCount = 25;
        private const int _processRxBytesQueueTime = 1;
        private const int _dupMesFilTime = 5;
        private const int _triggerReset = 0;
        private const int _cleanMesInt = 60;
        private const int _cleanMesDelCount = 5;

        /// <summary>
        /// Captured in OnStart and read again in StartProcess, both for LaunchDebugger and for the
        /// component's tuning keys.
        /// </summary>
        private NameValueCollection _appSettings = null;

        private ErrorLogger _traceLogger = null;
        private FenlemexServerComponent _driverInstance = null;

        private Timer _commTimer;
        private Timer _checkServiceTimer;

        /// <summary>
        /// DateTime.MinValue means no loss is pending. The first LostServerCommunication event
        /// stamps the time and a successful ConnectToServer resets it, so the five-minute window
        /// runs from the first loss in a series of failures.
        /// </summary>
        private DateTime _lostCommunication = DateTime.MinValue;
        /// <summary>
        /// Set only once StartProcess has called Connect. While it is false, each tick of
        /// _commTimer tries to connect, and CleanUp clears it.
        /// </summary>
        private bool _loaded;

        private IContainer components;
        /// <summary>
        /// A thread that holds this monitor can enter it again. StartProcess and OnStop depend on
        /// that, because they are called from methods that already hold it.
        /// </summary>
        private object _lockObject = new Object();

        #endregion


        #region ---Public Properties---
        #endregion


        #region ---Enumeration(s)---
        #endregion


        #region ---Event Handler(s) / Event(s) ---

        /// <summary>
        /// Subscribed after each successful connect. Inside the retry window it restarts the
        /// connect cycle; after the window it stops the service.
        /// </summary>
        private void ClientServerConnection_LostServerCommunication(object sender, EventArgs e)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lockObject, ref lockTaken);
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.ClientServerConnection_LostServerCommunication()"));

                    // Only the first loss after a good connection sets the start of the window.
                    // Example: a first loss at minute 0 gives retryTime at minute 5. A further
                    // loss at minute 3 still retries. A loss at minute 6 with no successful
                    // connect in between stops the service.
                    if (_lostCommunication == DateTime.MinValue)
                    {
                        _lostCommunication = DateTime.Now;
                    }

                    DateTime retryTime = _lostCommunication.AddMinutes(5);

                    if (DateTime.Now < retryTime)
                    {
                        Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Fenlemex.Common.Server.DriverService.FenlemexDriverService.ClientServerConnection_LostServerCommunication() - Attempting ReConnect"));

                        // Shuts the component down and clears _loaded, so the timer's ticks
                        // reconnect and start it again.
                        CleanUp(true);

                        // ConnectToServer disposed and nulled the timer on the last successful
                        // connect, so a new one-second retry timer is normally created here. If
                        // one still exists, it is kept.
                        if (_commTimer == null)
                        {
                            _commTimer = new Timer(new TimerCallback(ConnectToServer), null, 0, 1000);
                        }
                    }
                    else
                    {
                        Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Fenlemex.Common.Server.DriverService.FenlemexDriverService.ClientServerConnection_LostServerCommunication() - Failed ReConnect"));

                        // OnStop re-enters the monitor this thread already holds and releases the
                        // component before Stop is requested.
                        this.OnStop();
                        this.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.ClientServerConnection_LostServerCommunication().  Exception Details: {0}", ex.Message));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }


        /// <summary>
        /// Raised by ErrorLogger with an assembly full name, a switch display name and a level.
        /// Only static TraceSwitch fields declared directly on the component's type are searched,
        /// and every one whose DisplayName matches gets the new level. It does nothing before
        /// StartProcess creates the component or after CleanUp clears it.
        /// </summary>
        private void TraceSwitchEventHandler(string assemblyName, string switchName, int level)
        {
            try
            {
                if (_driverInstance != null)
                {
                    Type type = _driverInstance.GetType();

                    // Full names are compared, so a different version or culture in assemblyName
                    // leaves every switch unchanged.
                    if (type.Assembly.FullName == assemblyName)
                    {
                        foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField | BindingFlags.DeclaredOnly))
                        {
                            if (field.FieldType == typeof(TraceSwitch))
                            {
                                TraceSwitch traceSwitch = null;

                                try
                                {
                                    traceSwitch = (TraceSwitch)type.InvokeMember(field.Name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.GetField, null, null, null);
                                }
                                catch (Exception)
                                {
                                    throw;
                                }

                                // A null field value, or a switch with another display name, is
                                // skipped.
                                if ((traceSwitch != null) && (traceSwitch.DisplayName == switchName))
                                {
                                    // The int is cast straight to TraceLevel, whose defined values
                                    // run from 0 (Off) to 4 (Verbose).
                                    traceSwitch.Level = (TraceLevel)level;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.TraceSwitchEventHandler().  Exception Details: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Registered on the AppDomain in StartProcess. It writes the whole exception chain to the
        /// Application event log and then stops the service. It does not take _lockObject itself;
        /// the OnStop call below does.
        /// </summary>
        public void UnhandledExceptionEventHandler(object sender, UnhandledExceptionEventArgs e)
        {
            string sourceName = string.Format(CultureInfo.InvariantCulture, "Fenlemex.Common.Server.Component");

            StringBuilder message = new StringBuilder("\r\n\r\nUnhandledException logged by Fenlemex.Common.Server.DriverService:\r\n\r\nappId=");

            // If the AppDomain holds no value under this key, the message keeps an empty appId=.
            string appId = (string)AppDomain.CurrentDomain.GetData(".appId");
            if (appId != null)
            {
                message.Append(appId);
            }

            Exception ex = null;
            ex = (Exception)e.ExceptionObject;

            // Walks the InnerException chain and appends one block per exception, outermost first.
            while (ex != null)
            {
                message.AppendFormat("\r\n\r\ntype={0}\r\n\r\nmessage={1}\r\n\r\nstack=\r\n{2}\r\n\r\n", ex.GetType().FullName, ex.Message, ex.StackTrace);
                ex = ex.InnerException;
            }

            EventLog log = new EventLog();
            // The source is registered on first use; later calls find it and only write the entry.
            if (!EventLog.SourceExists(sourceName))
            {
                EventLog.CreateEventSource(sourceName, "Application");
            }
            log.Source = sourceName;
            log.WriteEntry(message.ToString(), EventLogEntryType.Error);

            this.OnStop();
            this.Stop();
        }

        #endregion


        #region ---Constructor(s) / Destructor---

        public FenlemexDriverService()
        {
            InitializeComponent();
        }

        #endregion


        #region ---Public Method(s) / Function(s) ---

        /// <summary>
        /// Any exception here is traced by the catch below, and the method returns normally.
        /// </summary>
        protected override void OnStart(string[] args)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lockObject, ref lockTaken);
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.OnStart()"));

                    _appSettings = ConfigurationManager.AppSettings;
                    if ((_appSettings != null) && (_appSettings.Count > 0))
                    {
                        foreach (string key in _appSettings.AllKeys)
                        {
                            // Key and value are matched exactly and case-sensitively; only the
                            // value "1" launches the debugger.
                            if (key.Equals("LaunchDebugger"))
                            {
                                if (_appSettings[key].Equals("1"))
                                {
                                    Debugger.Launch();
                                }
                            }
                        }
                    }

                    bool serverRunning = false;

                    // If no service named CrossFireServerComponentFramework is installed,
                    // serverRunning stays false. The service then stops, just as when the
                    // framework is installed but not running.
                    ServiceController[] services = ServiceController.GetServices();
                    foreach (ServiceController service in services)
                    {
                        if (service.ServiceName == "CrossFireServerComponentFramework")
                        {
                            if (service.Status == ServiceControllerStatus.Running)
                            {
                                serverRunning = true;
                                break;
                            }
                        }
                    }

                    if (serverRunning)
                    {
                        // Both timers fire at once and then every 1 s and every 30 s. Their
                        // callbacks wait on _lockObject until this method releases it.
                        _commTimer = new Timer(new TimerCallback(ConnectToServer), null, 0, 1000);
                        _checkServiceTimer = new Timer(new TimerCallback(CheckCrossFireServer), null, 0, 30000);
                    }
                    else
                    {
                        // No timers exist on this path, so no connection is ever attempted.
                        this.OnStop();
                        this.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.OnStart().  Exception Details: {0}", ex.Message));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }

        /// <summary>
        /// Besides the service control manager, this is called from the lost-connection,
        /// unhandled-exception and service-check paths before Stop, re-entering the monitor those
        /// paths already hold.
        /// </summary>
        protected override void OnStop()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lockObject, ref lockTaken);
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.OnStop()"));

                    CleanUp(false);
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.OnStop().  Exception Details: {0}", ex.Message));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }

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

        private void InitializeComponent()
        {
            this.ServiceName = "Fenlemex Driver Service";
        }


        /// <summary>
        /// Timer callback that runs every second and does nothing while _loaded is true. A failed
        /// connect changes nothing, so the next tick tries again.
        /// </summary>
        private void ConnectToServer(Object state)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lockObject, ref lockTaken);
                {
                    if (_loaded == false)
                    {
                        Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.ConnectToServer()"));

                        bool connectedToServer = ClientServerConnection.Instance.ConnectToServer();

                        if (connectedToServer == true)
                        {
                            ClientServerConnection.Instance.HeartBeat = true;
                            // CleanUp removes this handler before a lost connection leads to a
                            // reconnect, so reconnecting does not stack a second subscription.
                            ClientServerConnection.LostServerCommunication += new EventHandler(ClientServerConnection_LostServerCommunication);

                            // Once connected, the retry timer is no longer needed. A later lost
                            // connection creates a new one.
                            if (_commTimer != null)
                            {
                                _commTimer.Dispose();
                                _commTimer = null;
                            }

                            _lostCommunication = DateTime.MinValue;

                            // StartProcess re-enters the monitor this thread already holds.
                            this.StartProcess();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.ConnectToServer().  Exception Details: {0}", ex.Message));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }

        /// <summary>
        /// Runs every 30 s. It stops the service only when CrossFireServerComponentFramework is
        /// found and is not Running; if that service is not installed at all, nothing happens.
        /// </summary>
        private void CheckCrossFireServer(Object state)
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lockObject, ref lockTaken);
                {
                    bool forceShutdown = false;

                    ServiceController[] services = ServiceController.GetServices();
                    foreach (ServiceController service in services)
                    {
                        if (service.ServiceName == "CrossFireServerComponentFramework")
                        {
                            if (service.Status == ServiceControllerStatus.Running)
                            {
                                break;
                            }
                            else
                            {
                                forceShutdown = true;
                                break;
                            }
                        }
                    }

                    if (forceShutdown == true)
                    {
                        this.OnStop();
                        this.Stop();
                    }
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.CheckCrossFireServer().  Exception Details: {0}", ex.Message));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }


        /// <summary>
        /// Builds and starts a fresh component after each successful connect. CleanUp removes the
        /// AppDomain and logger subscriptions made here.
        /// </summary>
        private void StartProcess()
        {
            bool lockTaken = false;
            try
            {
                Monitor.Enter(_lockObject, ref lockTaken);
                {
                    Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.StartProcess()"));

                    _traceLogger = new ErrorLogger(true);
                    _traceLogger.TraceLevelUpdatedEvent += new ErrorLogger.TraceLevelUpdatedEventHandler(TraceSwitchEventHandler);

                    AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(UnhandledExceptionEventHandler);

                    _driverInstance = new FenlemexServerComponent();

                    // With an empty or missing config none of these properties is set, and the
                    // component keeps whatever values it starts with. Otherwise the constants are
                    // written first, so any key absent from the config still gets a value.
                    if ((_appSettings != null) && (_appSettings.Count > 0))
                    {
                        _driverInstance.OpenPortCount = _openPortCount;
                        _driverInstance.ProcessRxBytesQueueTime = _processRxBytesQueueTime;
                        _driverInstance.DupMesFilTime = _dupMesFilTime;
                        _driverInstance.TriggerReset = _triggerReset;
                        _driverInstance.CleanMesInt = _cleanMesInt;
                        _driverInstance.CleanMesDelCount = _cleanMesDelCount;

                        foreach (string key in _appSettings.AllKeys)
                        {
                            if (key.Equals("OpenPortCount"))
                            {
                                // A non-numeric value makes Convert.ToInt32 throw. The catch below
                                // logs it, Connect is not called and _loaded stays false.
                                _driverInstance.OpenPortCount = Convert.ToInt32(_appSettings[key]);
                            }
                            if (key.Equals("ProcessRxBytesQueueTime"))
                            {
                                _driverInstance.ProcessRxBytesQueueTime = Convert.ToInt32(_appSettings[key]);
                            }
                            if (key.Equals("DupMesFilTime"))
                            {
                                _driverInstance.DupMesFilTime = Convert.ToInt32(_appSettings[key]);
                            }
                            if (key.Equals("TriggerReset"))
                            {
                                _driverInstance.TriggerReset = Convert.ToInt32(_appSettings[key]);
                            }
                            if (key.Equals("CleanMesInt"))
                            {
                                _driverInstance.CleanMesInt = Convert.ToInt32(_appSettings[key]);
                            }
                            if (key.Equals("CleanMesDelCount"))
                            {
                                _driverInstance.CleanMesDelCount = Convert.ToInt32(_appSettings[key]);
                            }
                        }
                    }

                    _driverInstance.Connect();

                    _loaded = true;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.DriverService.FenlemexDriverService.StartProcess().  Exception Details: {0}", ex.Message));
            }
            finally
            {
                if (lockTaken)
                {
                    Monitor.Exit(_lockObject);
                }
            }
        }

        /// <summary>
        /// restart == true keeps the logger and both timers. Every path clears _loaded, removes
        /// both event handlers and disposes the connection instance. OnStop passes false, a lost
        /// connection true.
        /// </summary>
        private void CleanUp(bool restart)
        {
            if (_driverInstance != null)
            {
                _driverInstance.Shutdown();
                _driverInstance = null;
            }

            if (restart == false)
            {
                if (_traceLogger != null)
                {
                    _traceLogger.TraceLevelUpdatedEvent -= new ErrorLogger.TraceLevelUpdatedEventHandler(TraceSwitchEventHandler);
                    _traceLogger.Dispose();
                }
                
                if (_commTimer != null)
                {
                    _commTimer.Dispose();
                    _commTimer = null;
                }
                if (_checkServiceTimer != null)
                {
                    _checkServiceTimer.Dispose();
                    _checkServiceTimer = null;
                }
            }

            _loaded = false;

            // Removing an UnhandledException handler that was never added has no effect, so this
            // also holds when StartProcess never ran.
            AppDomain.CurrentDomain.UnhandledException -= new UnhandledExceptionEventHandler(UnhandledExceptionEventHandler);

            ClientServerConnection.LostServerCommunication -= new EventHandler(ClientServerConnection_LostServerCommunication);
            // Disposes the shared connection instance on both paths. On a restart, the next
            // ConnectToServer tick calls Instance.ConnectToServer again.
            ClientServerConnection.Instance.Dispose();
        }

        #endregion

    }
}
