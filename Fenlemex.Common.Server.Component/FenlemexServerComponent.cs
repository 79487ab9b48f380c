/*
 * Runs as a server component, set up as a Windows service, that listens for UDP datagrams from
 * FenlemexELC devices, turns them into status changes on cached FenlemexELC, FenlemexIRReceiver,
 * FenlemexLFExciter and FenlemexTag objects, and journals tag and location activity. Connect must
 * run first: Initialize subscribes to create, change and delete notifications and may start the
 * cleaning thread, LoadCache fills a static per-type object cache, and ProcessListeners opens one
 * listener per distinct enabled port. Each listener thread hands raw bytes to its own queue
 * thread, which parses them, drops repeats by key and age, finds the devices and tag in the cache,
 * and briefly sets their ButtonState or TagDetected through UpdateObject. The static dictionaries
 * are shared by every instance and are locked on themselves; Dispose stops the loops through the
 * _shutDown flag and sets those dictionaries to null.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Fenlemex.Common.Definitions;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataServiceLayer;
using BRAVEBEX.Enterprise.Common.BaseServerComponent;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using BRAVEBEX.Intrusion.Common.IjournalProxy;

namespace Fenlemex.Common.Server.Component
{
    /// <summary>
    /// Derives from the base server component and adds IProxyFenlemex and IJournalProxy; apart from
    /// the lifecycle overrides, its public members are the FillCCure methods, JournalMessage and
    /// the runtime setting properties.
    /// </summary>
    public class FenlemexServerComponent
        :
        BaseServerComponent,
        IProxyFenlemex,
        IJournalProxy
    {
        // Trace Objects
        public static readonly TraceSwitch _fenlemexTraceSwitch = new TraceSwitch("Fenlemex Driver Service", "Fenlemex Driver Service Trace Switch");
        /// <summary>
        /// Shared error log used for failures in Connect, Shutdown, ProcessListeners,
        /// ProcessUDPReceive and Dispose; every other method only writes to Trace, and only when
        /// the switch allows errors.
        /// </summary>
        internal static ErrorLogger _errorHandler = new ErrorLogger(true);

        /// <summary>
        /// The component is its own factory: the base framework gets back this same instance rather
        /// than a new one.
        /// </summary>
        public override ServerComponent CreateServerComponent() { return this; }
        // Windows Service settings
        public override bool RunAsWindowsSerivce { get { return true; } }
        /// <summary>
        /// The same service name string is returned here, by ServiceName and by
        /// InstallerServiceName.
        /// </summary>
        public override string WindowsSerivceName { get { return "FenlemexDriverService"; } }

        // CCure 800 Server installer settings
        public override String ClassName { get { return base.ClassName; } }
        public override String ServiceName { get { return "FenlemexDriverService"; } }
        public override String InstallerDisplayName { get { return "Fenlemex Driver Service"; } }
        public override String InstallerDescription { get { return "Windows Service for Fenlemex Driver"; } }
        public override String InstallerServiceName { get { return "FenlemexDriverService"; } }

        /// <summary>
        /// Listeners keyed by UDP port, one UDPState per open port. Being static, it is shared by
        /// every instance in the process, and it is also the lock object for any change to the
        /// listener set.
        /// </summary>
        private static Dictionary<int, UDPState> _udpReceiveThreads = new Dictionary<int, UDPState>();
        /// <summary>
        /// Most recently accepted feedback for each key from ELCFeedback.GenerateXMLKey.
        /// FilterFeedback checks a new message against the stored entry's DateTime, and
        /// CleanMessageDictionary trims expired entries. It is also its own lock object.
        /// </summary>
        private static Dictionary<string, ELCFeedback> _messageDictionary = new Dictionary<string, ELCFeedback>();
        /// <summary>
        /// Refers to the inner dictionary that WriteDSOToCache created most recently for a type
        /// that had no entry yet; all reads go through _objectCacheDictionary.
        /// </summary>
        private Dictionary<ObjectKey, DataServiceObject> _objectDictionary;
        /// <summary>
        /// Object cache. The outer key is the type, after the LanneDex.NextGen classes are mapped
        /// to their BRAVEBEX counterparts; the inner key is the ObjectKey. Full loads fill it with
        /// objects matching Template = false, and UpdateObject writes changed objects back into it.
        /// </summary>
        private static Dictionary<Type, Dictionary<ObjectKey, DataServiceObject>> _objectCacheDictionary = new Dictionary<Type, Dictionary<ObjectKey, DataServiceObject>>();
        /// <summary>
        /// Each listener starts its own queue worker and stores it here, so this field refers only
        /// to the most recently started one.
        /// </summary>
        private Thread _processRxBytesQueueThread;
        /// <summary>
        /// Started in Initialize, and only when DupMesFilTime is above zero at that moment.
        /// </summary>
        private Thread _cleanMessageDictionaryThread;

        // Runtime Settings
        private int _openPortCount;
        /// <summary>
        /// Milliseconds each queue thread sleeps after it empties its queue.
        /// </summary>
        private int _processRxBytesQueueTime;
        /// <summary>
        /// Seconds within which feedback with the same key is dropped; zero or less turns off both
        /// duplicate filtering and the cleaning thread.
        /// </summary>
        private int _dupMesFilTime;
        /// <summary>
        /// Milliseconds a ButtonState or TagDetected value stays set before it is reset.
        /// </summary>
        private int _triggerReset;
        /// <summary>
        /// Seconds between cleaning passes over the message dictionary.
        /// </summary>
        private int _cleanMesInt;
        /// <summary>
        /// Exact number of expired entries removed in each cleaning pass; it is also the minimum
        /// dictionary size before a pass looks at all.
        /// </summary>
        private int _cleanMesDelCount;

        /// <summary>
        /// Returned by Heartbeat: true after Connect finishes its steps and false after a Dispose
        /// that completes.
        /// </summary>
        private bool _heartBeat;
        /// <summary>
        /// Polled by the listener, queue and cleaning loops; once it is true, each loop exits at
        /// its next check.
        /// </summary>
        private bool _shutDown;

        // Ignored Thread Exceptions
        private List<string> _ignoredThreadExceptions = new List<string>();

        /// <summary>
        /// Does no setup of its own; Connect does all of it.
        /// </summary>
        public FenlemexServerComponent()
            : base()
        {
        }

        /// <summary>
        /// Initialize runs first, so the subscriptions exist and any static dictionary left null is
        /// recreated before LoadCache writes into the cache. ProcessListeners then queries
        /// FenlemexELC objects from the data service directly, so it does not depend on the cache.
        /// The runtime settings must be set before this call, because Initialize reads
        /// DupMesFilTime and ProcessListeners reads OpenPortCount.
        /// </summary>
        public override void Connect()
        {
            try
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.Component.FenlemexServerComponent.Connect()"));
                Initialize();
                // A null key makes LoadCache drop each of the four types and refill it with every
                // object matching Template = false.
                LoadCache(new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC",
                                         "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver",
                                         "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter",
                                         "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag"
                          }, null);
                ProcessListeners();
                // Heartbeat reports true only from this point on; an exception above skips this
                // step and goes to Dispose.
                _heartBeat = true;
                _shutDown = false;
            }
            catch (Exception e)
            {
                string strLogEntry = string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.Connect().  Exception Details: {0}", e.Message);
                _errorHandler.WriteLogEntry(strLogEntry, EventLogEntryType.Error);
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(strLogEntry); }

                // On failure, everything already started is torn down: the subscriptions, the
                // listeners and the shared dictionaries.
                this.Dispose();
            }
        }

        public override void Shutdown()
        {
            try
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.Component.FenlemexServerComponent.Shutdown()"));
            }
            catch (Exception e)
            {
                string strLogEntry = string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.Shutdown().  Exception Details: {0}", e.Message);
                _errorHandler.WriteLogEntry(strLogEntry, EventLogEntryType.Error);
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(strLogEntry); }
            }
            finally
            {
                // Dispose is in finally, so teardown happens even if the trace write above throws.
                this.Dispose();
            }
        }

        /// <summary>
        /// Reports the flag set at the end of Connect and cleared by Dispose; it does not check
        /// whether the listener threads are alive.
        /// </summary>
        public override bool Heartbeat()
        {
            return _heartBeat;
        }

        /// <summary>
        /// Passes straight through to the base implementation; JournalProxyMessage reaches the
        /// journal through this override.
        /// </summary>
        public override void JournalMessage(BRAVEBEX.Intrusion.Common.JournalMessageContract.IJournalHelper journalHelper)
        {
            base.JournalMessage(journalHelper);
        }

        /// <summary>
        /// For each caller object that has a copy in the cache, found by its NotificationObject
        /// key, copies the values of FenlemexELC.NonPersistentCacheProps from the cached copy, so
        /// the caller sees the values held in the cache. Objects with no cached copy come back
        /// unchanged. The same list is changed in place and returned. A null or empty list gives a
        /// ServerResult that carries a DataServiceException.
        /// </summary>
        public ServerResult FillCCureFenlemexELCs(IList<CoreDSO> objects, bool forceRefresh)
        {
            if (objects == null || objects.Count == 0)
            {
                return new ServerResult(new DataServiceException("Fenlemex ELC's cannot be null."));
            }

            try
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    // GetDSOFromCacheByObjectKey maps the LanneDex.NextGen class to its BRAVEBEX
                    // type before the lookup, and returns null when the type or the key is not
                    // cached.
                    DataServiceObject dataServiceObject = GetDSOFromCacheByObjectKey(objects[i].NotificationObject);

                    if (dataServiceObject != null)
                    {
                        foreach (string nonPersistentCacheProp in FenlemexELC.NonPersistentCacheProps)
                        {
                            // Any exception, such as a property missing on either side, ends the
                            // loop and returns the exception; objects earlier in the list keep the
                            // values already copied into them.
                            objects[i][nonPersistentCacheProp] = dataServiceObject[nonPersistentCacheProp];
                        }
                    }
                }
                return new ServerResult(objects);
            }
            catch (Exception ex)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FillCCureFenlemexELCs().  Exception Details: {0}", ex.Message)); }
                return new ServerResult(ex);
            }
        }

        /// <summary>
        /// Same steps as FillCCureFenlemexELCs, using FenlemexIRReceiver.NonPersistentCacheProps.
        /// </summary>
        public ServerResult FillCCureFenlemexIRReceivers(IList<CoreDSO> objects, bool forceRefresh)
        {
            if (objects == null || objects.Count == 0)
            {
                return new ServerResult(new DataServiceException("Fenlemex IR Receiver's cannot be null."));
            }

            try
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    DataServiceObject dataServiceObject = GetDSOFromCacheByObjectKey(objects[i].NotificationObject);

                    if (dataServiceObject != null)
                    {
                        foreach (string nonPersistentCacheProp in FenlemexIRReceiver.NonPersistentCacheProps)
                        {
                            objects[i][nonPersistentCacheProp] = dataServiceObject[nonPersistentCacheProp];
                        }
                    }
                }
                return new ServerResult(objects);
            }
            catch (Exception ex)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FillCCureFenlemexIRReceivers().  Exception Details: {0}", ex.Message)); }
                return new ServerResult(ex);
            }
        }

        /// <summary>
        /// Same steps as FillCCureFenlemexELCs, using FenlemexLFExciter.NonPersistentCacheProps.
        /// </summary>
        public ServerResult FillCCureFenlemexLFExciters(IList<CoreDSO> objects, bool forceRefresh)
        {
            if (objects == null || objects.Count == 0)
            {
                return new ServerResult(new DataServiceException("Fenlemex LF Exciter's cannot be null."));
            }

            try
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    DataServiceObject dataServiceObject = GetDSOFromCacheByObjectKey(objects[i].NotificationObject);

                    if (dataServiceObject != null)
                    {
                        foreach (string nonPersistentCacheProp in FenlemexLFExciter.NonPersistentCacheProps)
                        {
                            objects[i][nonPersistentCacheProp] = dataServiceObject[nonPersistentCacheProp];
                        }
                    }
                }
                return new ServerResult(objects);
            }
            catch (Exception ex)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FillCCureFenlemexLFExciters().  Exception Details: {0}", ex.Message)); }
                return new ServerResult(ex);
            }
        }

        /// <summary>
        /// Same steps as FillCCureFenlemexELCs, using FenlemexTag.NonPersistentCacheProps.
        /// </summary>
        public ServerResult FillCCureFenlemexTags(IList<CoreDSO> objects, bool forceRefresh)
        {
            if (objects == null || objects.Count == 0)
            {
                return new ServerResult(new DataServiceException("Fenlemex Tag's cannot be null."));
            }

            try
            {
                for (int i = 0; i < objects.Count; i++)
                {
                    DataServiceObject dataServiceObject = GetDSOFromCacheByObjectKey(objects[i].NotificationObject);

                    if (dataServiceObject != null)
                    {
                        foreach (string nonPersistentCacheProp in FenlemexTag.NonPersistentCacheProps)
                        {
                            objects[i][nonPersistentCacheProp] = dataServiceObject[nonPersistentCacheProp];
                        }
                    }
                }
                return new ServerResult(objects);
            }
            catch (Exception ex)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FillCCureFenlemexTags().  Exception Details: {0}", ex.Message)); }
                return new ServerResult(ex);
            }
        }
        
        /// <summary>
        /// Handles both create and delete notifications for all four types. LoadCache fetches the
        /// one object again by key: an object that is found is added or replaced, an object no
        /// longer found is removed, and a type not yet cached is loaded in full. ProcessListeners
        /// then runs whatever the type, because an ELC appearing or disappearing changes the set of
        /// wanted ports.
        /// </summary>
        private void CCureFenlemexObjectCreateDelete(object sender, EventArgs eventArgs)
        {
            try
            {
                // sender.GetType().FullName may name a LanneDex.NextGen subtype, which LoadCache
                // maps to its base type for the cache key. If the sender is not a
                // DataServiceObject, the cast gives null and the call throws; the exception is
                // only traced.
                LoadCache(new string[] { sender.GetType().FullName }, (sender as DataServiceObject).ObjectKey);
                ProcessListeners();
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.CCureFenlemexObjectCreateDelete().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// For ELC changes, a change to any of FenlemexELC.PersistentCacheProps reloads that one
        /// object once, however many such properties changed, and a change to Enabled or PortNumber
        /// rebuilds the listener set. The two checks are independent, so one event can trigger
        /// both. ProcessListeners reads from the data service, not the cache, so the order of the
        /// two steps does not change which ports it picks.
        /// </summary>
        private void CCureFenlemexELCObjectChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                // The as-cast gives null for any other event type; the loop then throws, and the
                // catch only traces it.
                ObjectChangedEventArgs thisEvent = eventArgs as ObjectChangedEventArgs;

                foreach (PropertyChangedEventArgs property in thisEvent.ChangedProperties)
                {
                    if (FenlemexELC.PersistentCacheProps.Contains(property.Property))
                    {
                        LoadCache(new string[] { sender.GetType().FullName }, (sender as DataServiceObject).ObjectKey);
                        break;
                    }
                }
                foreach (PropertyChangedEventArgs property in thisEvent.ChangedProperties)
                {
                    if (property.Property == "Enabled" || property.Property == "PortNumber")
                    {
                        ProcessListeners();
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.CCureFenlemexELCObjectChanged().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// ProcessListeners reads only FenlemexELC objects, so an IR receiver change at most
        /// refreshes its cache entry, and only when a property in
        /// FenlemexIRReceiver.PersistentCacheProps changed.
        /// </summary>
        private void CCureFenlemexIRReceiverObjectChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                ObjectChangedEventArgs thisEvent = eventArgs as ObjectChangedEventArgs;

                foreach (PropertyChangedEventArgs property in thisEvent.ChangedProperties)
                {
                    if (FenlemexIRReceiver.PersistentCacheProps.Contains(property.Property))
                    {
                        LoadCache(new string[] { sender.GetType().FullName }, (sender as DataServiceObject).ObjectKey);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.CCureFenlemexIRReceiverObjectChanged().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Same pattern for exciters: a change to any property in
        /// FenlemexLFExciter.PersistentCacheProps reloads just this object in the cache.
        /// </summary>
        private void CCureFenlemexLFExciterObjectChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                ObjectChangedEventArgs thisEvent = eventArgs as ObjectChangedEventArgs;

                foreach (PropertyChangedEventArgs property in thisEvent.ChangedProperties)
                {
                    if (FenlemexLFExciter.PersistentCacheProps.Contains(property.Property))
                    {
                        LoadCache(new string[] { sender.GetType().FullName }, (sender as DataServiceObject).ObjectKey);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.CCureFenlemexLFExciterObjectChanged().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Same pattern for tags: a change to any property in FenlemexTag.PersistentCacheProps
        /// reloads just this object in the cache.
        /// </summary>
        private void CCureFenlemexTagObjectChanged(object sender, EventArgs eventArgs)
        {
            try
            {
                ObjectChangedEventArgs thisEvent = eventArgs as ObjectChangedEventArgs;

                foreach (PropertyChangedEventArgs property in thisEvent.ChangedProperties)
                {
                    if (FenlemexTag.PersistentCacheProps.Contains(property.Property))
                    {
                        LoadCache(new string[] { sender.GetType().FullName }, (sender as DataServiceObject).ObjectKey);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.CCureFenlemexTagObjectChanged().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Prepares the shared state and subscriptions, and is called once for each Connect. Create
        /// and delete notifications for all four types go to one handler. Each type has its own
        /// change handler, because each checks its own PersistentCacheProps list. The list of
        /// ignored exception texts is appended to on every call.
        /// </summary>
        private void Initialize()
        {
            try
            {
                // A component shut down before this one left the shared dictionaries null.
                _udpReceiveThreads = _udpReceiveThreads ?? new Dictionary<int, UDPState>();
                _messageDictionary = _messageDictionary ?? new Dictionary<string, ELCFeedback>();
                _objectCacheDictionary = _objectCacheDictionary ?? new Dictionary<Type, Dictionary<ObjectKey, DataServiceObject>>();

                // Initialize ignored exceptions
                _ignoredThreadExceptions.Add("Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessUDPReceive().  Exception Details: A blocking operation was interrupted by a call to WSACancelBlockingCall");
                _ignoredThreadExceptions.Add("Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessUDPReceive().  Exception Details: Thread was being aborted.");

                // Subscritbing to Change events for Fenlemex objects
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectCreatedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                // Each registration pairs one event type with one fully qualified type name.
                // Dispose removes each handler by event type and handler, so any new handler added
                // here also needs a matching removal there.
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectChangedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC" }, new EventHandler(CCureFenlemexELCObjectChanged), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectDeletedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectCreatedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectChangedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver" }, new EventHandler(CCureFenlemexIRReceiverObjectChanged), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectDeletedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectCreatedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectChangedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter" }, new EventHandler(CCureFenlemexLFExciterObjectChanged), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectDeletedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectCreatedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectChangedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag" }, new EventHandler(CCureFenlemexTagObjectChanged), NotificationReturn.Immediate);
                ClientServerConnection.Instance.RegisterTypeClientCallback(typeof(ObjectDeletedEventArgs), new string[] { "BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag" }, new EventHandler(CCureFenlemexObjectCreateDelete), NotificationReturn.Immediate);

                // FilterFeedback stores entries only when DupMesFilTime is above zero, so with
                // filtering off there is nothing to clean. The value has to be set before Connect
                // for the thread to start.
                if (_dupMesFilTime > 0)
                {
                    _cleanMessageDictionaryThread = new Thread(CleanMessageDictionary);
                    _cleanMessageDictionaryThread.Start();
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.Initialize().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Refreshes the cache for each named type. With a null key, the type's entry is dropped
        /// and refilled with every object matching Template = false. With a key and the type
        /// already cached, only that object is fetched again and then added, replaced or removed.
        /// With a key but no entry for the type, the whole type is loaded as for a null key. The
        /// lock is held for the whole run, and the nested lock in WriteDSOToCache succeeds because
        /// Monitor locks are reentrant on the same thread.
        /// </summary>
        private void LoadCache(string[] objectTypes, ObjectKey objectKey)
        {
            bool lockTaken = false;
            try
            {
                // The UDP threads read the cache under this lock, so they never see it half loaded.
                Monitor.Enter(_objectCacheDictionary, ref lockTaken);

                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Enter:  Fenlemex.Common.Server.Component.FenlemexServerComponent.LoadCache()"));

                foreach (string objectType in objectTypes)
                {
                    Type type = TypeManager.Instance[objectType];
                    // Types in the LanneDex.NextGen namespace are replaced by their base type, so
                    // a change reported for such a subtype updates the entry of its base class.
                    if (type.Namespace == "LanneDex.NextGen.Fenlemex.Common.Objects") type = type.BaseType;

                    if (objectKey != null)
                    {
                        if (_objectCacheDictionary.ContainsKey(type))
                        {
                            // The object is fetched again to get the value that is stored, so an
                            // update makes two fetches. FindDSO returns null both when the object
                            // is gone and when the lookup throws; in either case the entry is
                            // removed.
                            DataServiceObject dso = FindDSO(objectKey);

                            if (dso != null)
                            {
                                if (_objectCacheDictionary[type].ContainsKey(objectKey))
                                {
                                    _objectCacheDictionary[type][objectKey] = FindDSO(objectKey);
                                }
                                else
                                {
                                    _objectCacheDictionary[type].Add(objectKey, FindDSO(objectKey));
                                }
                            }
                            else
                            {
                                if (_objectCacheDictionary[type].ContainsKey(objectKey))
                                {
                                    _objectCacheDictionary[type].Remove(objectKey);
                                }
                            }
                        }
                        else
                        {
                            if (_objectCacheDictionary.ContainsKey(type))
                            {
                                _objectCacheDictionary.Remove(type);
                            }

                            // Only non-template objects are loaded. If the query finds none,
                            // WriteDSOToCache never runs and the type stays without an entry, so
                            // every lookup for it returns null.
                            string filter = "Template = ?";
                            object[] args = { false };

                            // FindDSOCollection returns null on failure. The foreach then throws,
                            // and the catch below ends the whole call, so types later in the array
                            // are not loaded.
                            DataServiceCollection collection = FindDSOCollection(objectType, filter, args);

                            foreach (DataServiceObject dso in collection)
                            {
                                WriteDSOToCache(dso);
                            }
                        }
                    }
                    else
                    {
                        // A full reload removes the type first, so objects deleted since the last
                        // load do not stay in the cache.
                        if (_objectCacheDictionary.ContainsKey(type))
                        {
                            _objectCacheDictionary.Remove(type);
                        }

                        string filter = "Template = ?";
                        object[] args = { false };

                        DataServiceCollection collection = FindDSOCollection(objectType, filter, args);

                        foreach (DataServiceObject dso in collection)
                        {
                            WriteDSOToCache(dso);
                        }
                    }
                }

                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exit:  Fenlemex.Common.Server.Component.FenlemexServerComponent.LoadCache()"));
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.LoadCache().  Exception Details: {0}", e.Message)); }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(_objectCacheDictionary);
            }
        }

        /// <summary>
        /// Makes the open UDP listeners match the enabled, non-template FenlemexELC objects read
        /// directly from the data service. Distinct nonzero ports are collected in query order, up
        /// to OpenPortCount. Running listeners on ports no longer wanted are disposed and removed,
        /// then a listener is opened for each wanted port that has none. Example: OpenPortCount 2
        /// and ELCs on ports 5000, 5000, 5001 and 5002 gives ports 5000 and 5001, and the ELC on
        /// 5002 is traced as ignored.
        /// </summary>
        private void ProcessListeners()
        {
            bool lockTaken = false;
            try
            {
                // The receive threads write the listener dictionary under this lock.
                Monitor.Enter(_udpReceiveThreads, ref lockTaken);

                string filter = "Template = ?";
                object[] args = { false };

                DataServiceCollection fenlemexELCCollection = FindDSOCollection("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC", filter, args);

                List<int> portNumbers = new List<int>();
                List<int> threadsToClose = new List<int>();

                foreach (DataServiceObject dataServiceObject in fenlemexELCCollection)
                {
                    // The query already filters on Template = false; this check applies it again
                    // to each object. The casts throw if Enabled, Template or PortNumber are not
                    // stored as bool and int, and that ends the whole pass.
                    if ((bool) dataServiceObject["Enabled"]
                        && !(bool) dataServiceObject["Template"])
                    {
                        int portNumber = (int) dataServiceObject["PortNumber"];

                        // Port 0 gets no listener. An ELC on a port already collected adds
                        // nothing, so several ELCs can share one listener.
                        if (portNumber != 0 && !portNumbers.Contains(portNumber))
                        {
                            // With OpenPortCount at zero no port is ever added, so every running
                            // listener is then closed.
                            if (portNumbers.Count < _openPortCount)
                            {
                                portNumbers.Add(portNumber);
                            }
                            else
                            {
                                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Open Port Count limit reached!  Ignoring ELC: {0}", (string) dataServiceObject["Name"]));
                            }
                        }
                    }
                }

                foreach (KeyValuePair<int, UDPState> threadParams in _udpReceiveThreads)
                {
                    // Only listeners whose thread reports Running are closed; an entry whose
                    // thread is in any other state stays in the dictionary.
                    if (!portNumbers.Contains(threadParams.Key) && threadParams.Value.UDPReceiveThread.ThreadState == System.Threading.ThreadState.Running)
                    {
                        threadsToClose.Add(threadParams.Key);
                    }
                }

                foreach (int portNumber in threadsToClose)
                {
                    // An error while closing one listener is swallowed, so the remaining ones are
                    // still closed.
                    try
                    {
                        Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Closing UDP Port Number: {0}", portNumber));
                        _udpReceiveThreads[portNumber].Dispose();
                        _udpReceiveThreads.Remove(portNumber);
                    }
                    catch (Exception)
                    {
                    }
                }

                foreach (int portNumber in portNumbers)
                {
                    // Ports that already have an entry are left alone, so an unchanged
                    // configuration reopens nothing.
                    if (!_udpReceiveThreads.ContainsKey(portNumber))
                    {
                        UDPState udpState = new UDPState();

                        udpState.PortNumber = portNumber;
                        // Binds to the port on all local addresses. If the bind fails, the
                        // exception leaves the loop, and ports after this one are not opened until
                        // the next call.
                        udpState.IPEndPoint = new IPEndPoint(IPAddress.Any, udpState.PortNumber);
                        udpState.UdpClient = new UdpClient(udpState.IPEndPoint);
                        udpState.UDPReceiveThread = new Thread(ProcessUDPReceive);
                        // The thread starts before its entry is added, but both happen while this
                        // method holds the dictionary lock, so the new thread's own write to the
                        // dictionary waits until this pass finishes.
                        udpState.UDPReceiveThread.Start(udpState);

                        _udpReceiveThreads.Add(udpState.PortNumber, udpState);

                        Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Listening on UDP Port Number: {0}", portNumber));
                    }
                }
            }
            catch (Exception e)
            {
                string strLogEntry = string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessListeners().  Exception Details: {0}", e.Message);

                if (_ignoredThreadExceptions.Contains(strLogEntry))
                {
                    return;
                }

                _errorHandler.WriteLogEntry(strLogEntry, EventLogEntryType.Error);
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(strLogEntry); }
            }
            finally
            {
                if (lockTaken) Monitor.Exit(_udpReceiveThreads);
            }
        }

        /// <summary>
        /// Body of one listener thread. It starts its own queue thread, then blocks in Receive and
        /// queues each datagram for that thread, so processing does not hold up the next Receive.
        /// The loop checks _shutDown only between datagrams. A listener therefore ends when its
        /// socket is closed during Receive, which throws, or after the next datagram once the flag
        /// is set.
        /// </summary>
        private void ProcessUDPReceive(object threadParams)
        {
            try
            {
                UDPState udpState = (UDPState)threadParams;

                // The queue belongs to this listener alone, so one worker handles this port's
                // datagrams in arrival order, separately from other ports.
                ConcurrentQueue<Byte[]> queue = new ConcurrentQueue<Byte[]>();
                _processRxBytesQueueThread = new Thread(ProcessRxBytesQueue);
                _processRxBytesQueueThread.Start(queue);

                while (!_shutDown)
                {
                    IPEndPoint sourceIP = udpState.IPEndPoint;
                    // Receive overwrites sourceIP with the sender's endpoint, so after the first
                    // datagram IPEndPoint holds the last sender rather than the bound address.
                    Byte[] rxBytes = udpState.UdpClient.Receive(ref sourceIP);
                    udpState.IPEndPoint = sourceIP;

                    // Takes the same lock as ProcessListeners and Dispose, so this write waits
                    // while either of them is changing the listener set.
                    lock (_udpReceiveThreads)
                    {
                        // A listener closed meanwhile is not put back.
                        if (udpState.UdpClient != null)
                        {
                            _udpReceiveThreads[udpState.PortNumber] = udpState;
                        }
                    }

                    // Only the raw bytes are queued; decoding and parsing happen on the queue
                    // thread.
                    queue.Enqueue(rxBytes);
                }
            }
            catch (Exception e)
            {
                string strLogEntry = string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessUDPReceive().  Exception Details: {0}", e.Message);

                // Closing the socket or aborting the thread ends the listener with one of the
                // ignored texts set up in Initialize; in that case the method returns without
                // writing an error log.
                if (_ignoredThreadExceptions.Contains(strLogEntry))
                {
                    return;
                }

                _errorHandler.WriteLogEntry(strLogEntry, EventLogEntryType.Error);
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(strLogEntry); }
            }
        }

        /// <summary>
        /// Empties the queue completely, then sleeps ProcessRxBytesQueueTime milliseconds. With
        /// 100, a datagram waits up to about 100 ms plus the processing of those ahead of it.
        /// ProcessRxBytes runs the whole chain, including the TriggerReset sleeps in the update
        /// methods, so messages on one port are handled strictly one at a time.
        /// </summary>
        private void ProcessRxBytesQueue(object threadParams)
        {
            try
            {
                ConcurrentQueue<Byte[]> queue = (ConcurrentQueue<Byte[]>)threadParams;

                while (!_shutDown)
                {
                    Byte[] rxBytes;

                    while (queue.TryDequeue(out rxBytes))
                    {
                        ProcessRxBytes(rxBytes);
                    }

                    // With a value of 0, Thread.Sleep(0) gives up only the rest of the time slice,
                    // so the loop polls almost continuously.
                    Thread.Sleep(_processRxBytesQueueTime);
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessRxBytesQueue().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Decodes the datagram as ASCII and parses it as XML feedback. A parse failure is traced,
        /// but FilterFeedback still runs with whatever fields were set; feedback whose DeviceId
        /// matches no cached ELC is then dropped there.
        /// </summary>
        private void ProcessRxBytes(Byte[] rxBytes)
        {
            try
            {
                // ASCII decoding turns every byte above 127 into '?', so non-ASCII content does
                // not reach the parser unchanged.
                string xmlMessage = Encoding.ASCII.GetString(rxBytes);

                if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("Received Fenlemex Message:  {0}", xmlMessage)); }

                ELCFeedback elcFeedback = new ELCFeedback();

                try
                {
                    elcFeedback.ParseXMLFeedback(xmlMessage);
                }
                catch (Exception e)
                {
                    if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.ELCFeedback.ParseXMLFeedback().  Exception Details: {0}", e.Message)); }
                }

                FilterFeedback(elcFeedback);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessRxBytes().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Accepts feedback only from an ELC in the cache whose MACAddress equals the feedback's
        /// DeviceId and that is enabled and not a template. With DupMesFilTime above zero, feedback
        /// whose GenerateXMLKey key matches a stored entry younger than DupMesFilTime seconds is
        /// dropped. Otherwise the entry is stored or replaced and the message is processed.
        /// </summary>
        private void FilterFeedback(ELCFeedback elcFeedback)
        {
            try
            {
                // Matching uses Equals on the stored property value, so it is exact: the same type
                // and, for strings, the same case. A null DeviceId matches nothing.
                CoreDSO connectedELC = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC", "MACAddress", elcFeedback.DeviceId);

                if (connectedELC != null)
                {
                    if ((bool) connectedELC["Enabled"] && !(bool) connectedELC["Template"])
                    {
                        if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Found Enabled FenlemexELC: {0}", elcFeedback.DeviceId)); }

                        if (_dupMesFilTime > 0)
                        {
                            string xmlKey = elcFeedback.GenerateXMLKey();

                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Checking Message Dictionary for Key: {0}", xmlKey)); }

                            bool lockTaken = false;

                            // Lock the synchronization object
                            TimeSpan span;
                            try
                            {
                                Monitor.Enter(_messageDictionary, ref lockTaken);
                                if (_messageDictionary.ContainsKey(xmlKey))
                                {
                                    if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Message Dictionary Contains Key: {0}", xmlKey)); }

                                    // Age of the stored entry, measured from its own DateTime to
                                    // the current UTC time, so that DateTime is treated as UTC.
                                    // Example with DupMesFilTime 5: a repeat 3 seconds after the
                                    // stored entry gives 3, which is not above 5, so it is
                                    // dropped; a repeat 6 seconds after is processed and becomes
                                    // the new entry. A dropped repeat leaves the stored entry
                                    // unchanged, so the window counts from the last accepted
                                    // message.
                                    span = (DateTime.Now.ToUniversalTime() - _messageDictionary[xmlKey].DateTime);

                                    if (span.TotalSeconds > _dupMesFilTime)
                                    {
                                        if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Entry expired.  Replacing Entry in Message Dictionary for Key: {0}.  Time Now:  {1}.  Last DateTime:  {2}.  New DateTime:  {3}.  Time Span:  {4}", xmlKey, DateTime.Now.ToUniversalTime(),
                                        _messageDictionary[xmlKey].DateTime, elcFeedback.DateTime,
                                        span.TotalSeconds)); }
                                        _messageDictionary[xmlKey] = elcFeedback;
                                        // ProcessMessage runs while the dictionary lock is held,
                                        // including its TriggerReset sleeps, so queue threads for
                                        // other ports and the cleaner wait for the lock until it
                                        // returns.
                                        ProcessMessage(elcFeedback);
                                    }
                                    else
                                    {
                                        if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Entry is current.  Filtering Message for Key: {0}.  Time Now:  {1}.  Last DateTime:  {2}. Time Span:  {3}", xmlKey, DateTime.Now.ToUniversalTime(),
                                        _messageDictionary[xmlKey].DateTime,
                                        span.TotalSeconds)); }
                                    }
                                }
                                else
                                {
                                    if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Message Dictionary Does Not Contain Key: {0}", xmlKey)); }

                                    // First time this key is seen: the feedback is stored and
                                    // processed.
                                    _messageDictionary.Add(xmlKey, elcFeedback);
                                    ProcessMessage(elcFeedback);
                                }
                            }
                            finally
                            {
                                // Ensure that the lock is released.
                                if (lockTaken) Monitor.Exit(_messageDictionary);
                            }
                        }
                        else
                        {
                            // With filtering off, every accepted feedback is processed, repeats
                            // included.
                            ProcessMessage(elcFeedback);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FilterFeedback().  Exception Details: {0}", e.Message)); }
            }
        }
        
        /// <summary>
        /// Branches on the feedback's Event text. Any Event other than LF, Button1 and Button2, and
        /// any unlisted Source within them, is ignored. Each device and the tag are found in the
        /// cache by an exact property match and must be enabled and not a template; otherwise the
        /// message is dropped without any trace output.
        /// </summary>
        private void ProcessMessage(ELCFeedback elcFeedback)
        {
            try
            {
                if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Processing Message: Event - {0}, Message - {1}, Neuron - {2}", elcFeedback.Event, elcFeedback.Message, elcFeedback.Neuron)); }

                switch (elcFeedback.Event)
                {
                    case "LF":
                        {
                            // For LF events, the exciter is found by LFID equal to the feedback's
                            // Data, and the tag by TagID equal to Neuron.
                            CoreDSO lfCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter", "LFID", elcFeedback.Data);

                            if (lfCDSO != null)
                            {
                                if ((bool) lfCDSO["Enabled"] && !(bool) lfCDSO["Template"])
                                {
                                    CoreDSO tagCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag", "TagID", elcFeedback.Neuron);

                                    if (tagCDSO != null)
                                    {
                                        if ((bool) tagCDSO["Enabled"] && !(bool) tagCDSO["Template"])
                                        {
                                            switch (elcFeedback.Source)
                                            {
                                                // Sources 000000 and 000003 both give LocationIn;
                                                // 000001 and 000002 give the two button states.
                                                case "000000":
                                                    {
                                                        ProcessLFMessage(FenlemexLFMonitorState.LocationIn, lfCDSO, tagCDSO, elcFeedback);
                                                        break;
                                                    }
                                                case "000003":
                                                    {
                                                        ProcessLFMessage(FenlemexLFMonitorState.LocationIn, lfCDSO, tagCDSO, elcFeedback);
                                                        break;
                                                    }
                                                case "000001":
                                                    {
                                                        ProcessLFMessage(FenlemexLFMonitorState.ButtonOne, lfCDSO, tagCDSO, elcFeedback);
                                                        break;
                                                    }
                                                case "000002":
                                                    {
                                                        ProcessLFMessage(FenlemexLFMonitorState.ButtonTwo, lfCDSO, tagCDSO, elcFeedback);
                                                        break;
                                                    }
                                            }
                                        }
                                    }
                                }
                            }

                            break;
                        }
                    case "Button1":
                        {
                            // Source 000000 goes to the ELC whose MACAddress equals DeviceId; any
                            // other Source is matched against the Address of a FenlemexIRReceiver.
                            switch (elcFeedback.Source)
                            {
                                case "000000":
                                    {
                                        CoreDSO elcCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC", "MACAddress", elcFeedback.DeviceId);

                                        if (elcCDSO != null)
                                        {
                                            if ((bool) elcCDSO["Enabled"] && !(bool) elcCDSO["Template"])
                                            {
                                                CoreDSO tagCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag", "TagID", elcFeedback.Neuron);

                                                if (tagCDSO != null)
                                                {
                                                    if ((bool) tagCDSO["Enabled"] && !(bool) tagCDSO["Template"])
                                                    {
                                                        ProcessELCMessage(FenlemexELCMonitorState.ButtonOne, elcCDSO, tagCDSO, elcFeedback);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                default:
                                    {
                                        CoreDSO irCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver", "Address", elcFeedback.Source);

                                        if (irCDSO != null)
                                        {
                                            if ((bool) irCDSO["Enabled"] && !(bool) irCDSO["Template"])
                                            {
                                                CoreDSO tagCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag", "TagID", elcFeedback.Neuron);

                                                if (tagCDSO != null)
                                                {
                                                    if ((bool) tagCDSO["Enabled"] && !(bool) tagCDSO["Template"])
                                                    {
                                                        ProcessIRMessage(FenlemexIRMonitorState.ButtonOne, irCDSO, tagCDSO, elcFeedback);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                            }
                            break;
                        }
                    case "Button2":
                        {
                            // Same routing as Button1, using the ButtonTwo states.
                            switch (elcFeedback.Source)
                            {
                                case "000000":
                                    {
                                        CoreDSO elcCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC", "MACAddress", elcFeedback.DeviceId);

                                        if (elcCDSO != null)
                                        {
                                            if ((bool) elcCDSO["Enabled"] && !(bool) elcCDSO["Template"])
                                            {
                                                CoreDSO tagCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag", "TagID", elcFeedback.Neuron);

                                                if (tagCDSO != null)
                                                {
                                                    if ((bool) tagCDSO["Enabled"] && !(bool) tagCDSO["Template"])
                                                    {
                                                        ProcessELCMessage(FenlemexELCMonitorState.ButtonTwo, elcCDSO, tagCDSO, elcFeedback);
                                                    }
                                                }
                                            }
                                        }

                                        break;
                                    }
                                default:
                                    {
                                        CoreDSO irCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver", "Address", elcFeedback.Source);

                                        if (irCDSO != null)
                                        {
                                            if ((bool) irCDSO["Enabled"] && !(bool) irCDSO["Template"])
                                            {
                                                CoreDSO tagCDSO = GetCDSOFromCacheByProperty("BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag", "TagID", elcFeedback.Neuron);

                                                if (tagCDSO != null)
                                                {
                                                    if ((bool) tagCDSO["Enabled"] && !(bool) tagCDSO["Template"])
                                                    {
                                                        ProcessIRMessage(FenlemexIRMonitorState.ButtonTwo, irCDSO, tagCDSO, elcFeedback);
                                                    }
                                                }
                                            }
                                        }
                                        break;
                                    }
                            }
                            break;
                        }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessMessage().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Sets the ELC's ButtonState with the tag's Neuron as LastTagID, then sets the tag's
        /// ButtonState with the ELC's DeviceId and Name as its last location, which also writes a
        /// tag journal entry. Each update holds its state for TriggerReset milliseconds before
        /// resetting it, and the two run one after the other, so the ELC is back at None before the
        /// tag is set. With TriggerReset at 500, the call takes at least one second.
        /// </summary>
        private void ProcessELCMessage(FenlemexELCMonitorState state, CoreDSO elcCDSO, CoreDSO tagCDSO, ELCFeedback feedback)
        {
            try
            {
                switch (state)
                {
                    case FenlemexELCMonitorState.ButtonOne:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessELCMessage:  Button 1:  ELC - {0}, Tag - {1}", (string) elcCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexELCPropertyStatus(elcCDSO.NotificationObject, FenlemexButtonState.ButtonOne, feedback.Neuron);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.ButtonOne, feedback.DeviceId, (string) elcCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) elcCDSO["Name"]);

                            break;
                        }
                    case FenlemexELCMonitorState.ButtonTwo:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessELCMessage:  Button 2:  ELC - {0}, Tag - {1}", (string) elcCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexELCPropertyStatus(elcCDSO.NotificationObject, FenlemexButtonState.ButtonTwo, feedback.Neuron);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.ButtonTwo, feedback.DeviceId, (string) elcCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) elcCDSO["Name"]);

                            break;
                        }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessELCMessage().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Same as ProcessELCMessage for an IR receiver: the tag's LastLocationName and detected-by
        /// value are the receiver's Name, while LastLocationID is still the feedback's DeviceId.
        /// </summary>
        private void ProcessIRMessage(FenlemexIRMonitorState state, CoreDSO irCDSO, CoreDSO tagCDSO, ELCFeedback feedback)
        {
            try
            {
                switch (state)
                {
                    case FenlemexIRMonitorState.ButtonOne:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessIRMessage:  Button 1:  IR - {0}, Tag - {1}", (string) irCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexIRReceiverPropertyStatus(irCDSO.NotificationObject, FenlemexButtonState.ButtonOne, feedback.Neuron);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.ButtonOne, feedback.DeviceId, (string) irCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) irCDSO["Name"]);

                            break;
                        }
                    case FenlemexIRMonitorState.ButtonTwo:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessIRMessage:  Button 2:  IR - {0}, Tag - {1}", (string) irCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexIRReceiverPropertyStatus(irCDSO.NotificationObject, FenlemexButtonState.ButtonTwo, feedback.Neuron);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.ButtonTwo, feedback.DeviceId, (string) irCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) irCDSO["Name"]);

                            break;
                        }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessIRMessage().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// LocationIn sets the exciter's TagDetected and writes a location journal entry, then
        /// updates the tag with ButtonState None, which records the location without a tag journal
        /// entry. The button cases keep TagDetected false and write the journal entry on the tag
        /// instead. In every case the tag's LastLocationID is the exciter's Address.
        /// </summary>
        private void ProcessLFMessage(FenlemexLFMonitorState state, CoreDSO lfCDSO, CoreDSO tagCDSO, ELCFeedback feedback)
        {
            try
            {
                switch (state)
                {
                    case FenlemexLFMonitorState.LocationIn:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessLFMessage:  LF - Location:  LF - {0}, Tag - {1}", (string) lfCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexLFExciterPropertyStatus(lfCDSO.NotificationObject, true, FenlemexButtonState.None, feedback.Neuron, lfCDSO.ObjectIdentifier, (string) lfCDSO["Name"], (string) tagCDSO["Name"]);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.None, (string) lfCDSO["Address"], (string) lfCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) lfCDSO["Name"]);

                            break;
                        }
                    case FenlemexLFMonitorState.ButtonOne:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessLFMessage:  LF - Button 1:  LF - {0}, Tag - {1}", (string) lfCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexLFExciterPropertyStatus(lfCDSO.NotificationObject, false, FenlemexButtonState.ButtonOne, feedback.Neuron, lfCDSO.ObjectIdentifier, (string) lfCDSO["Name"], (string) tagCDSO["Name"]);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.ButtonOne, (string) lfCDSO["Address"], (string) lfCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) lfCDSO["Name"]);

                            break;
                        }
                    case FenlemexLFMonitorState.ButtonTwo:
                        {
                            if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format("ProcessLFMessage:  LF - Button 2:  LF - {0}, Tag - {1}", (string) lfCDSO["Name"], (string) tagCDSO["Name"])); }

                            UpdateCCureFenlemexLFExciterPropertyStatus(lfCDSO.NotificationObject, false, FenlemexButtonState.ButtonTwo, feedback.Neuron, lfCDSO.ObjectIdentifier, (string) lfCDSO["Name"], (string) tagCDSO["Name"]);
                            UpdateCCureFenlemexTagPropertyStatus(tagCDSO.NotificationObject, FenlemexButtonState.ButtonTwo, (string) lfCDSO["Address"], (string) lfCDSO["Name"], tagCDSO.ObjectIdentifier, (string) tagCDSO["Name"], (string) lfCDSO["Name"]);

                            break;
                        }
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.ProcessLFMessage().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Sets ButtonState and LastTagID, waits TriggerReset milliseconds on the calling thread,
        /// then sets ButtonState back to None; LastTagID keeps its new value. Each UpdateObject
        /// call sends its own change notification, so clients see the state go up and then back
        /// down.
        /// </summary>
        private void UpdateCCureFenlemexELCPropertyStatus(ObjectKey objectKey, FenlemexButtonState buttonState, string lastTagID)
        {
            try
            {
                UpdateObject(objectKey, new string[] { "ButtonState", "LastTagID" }, new object[] { buttonState, lastTagID });

                Thread.Sleep(_triggerReset);

                UpdateObject(objectKey, new string[] { "ButtonState" }, new object[] { FenlemexButtonState.None });
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.UpdateCCureFenlemexELCPropertyStatus().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Same set-wait-reset sequence as for an ELC, applied to an IR receiver object.
        /// </summary>
        private void UpdateCCureFenlemexIRReceiverPropertyStatus(ObjectKey objectKey, FenlemexButtonState buttonState, string lastTagID)
        {
            try
            {
                UpdateObject(objectKey, new string[] { "ButtonState", "LastTagID" }, new object[] { buttonState, lastTagID });

                Thread.Sleep(_triggerReset);

                UpdateObject(objectKey, new string[] { "ButtonState" }, new object[] { FenlemexButtonState.None });
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.UpdateCCureFenlemexIRReceiverPropertyStatus().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// TagDetected is set together with ButtonState and LastTagID, and both TagDetected and
        /// ButtonState are reset after TriggerReset milliseconds. The journal entry is written
        /// before the wait and only when tagDetected is true, so button presses at an exciter are
        /// not journaled here.
        /// </summary>
        private void UpdateCCureFenlemexLFExciterPropertyStatus(ObjectKey objectKey, bool tagDetected, FenlemexButtonState buttonState, string lastTagID, ObjectIdentifier primaryObjectIdentifier, string primaryObjectName, string fenlemexTagName)
        {
            try
            {
                UpdateObject(objectKey, new string[] { "TagDetected", "ButtonState", "LastTagID" }, new object[] { tagDetected, buttonState, lastTagID });

                if (tagDetected)
                {
                    JournalFenlemexLocationActivity(primaryObjectIdentifier, primaryObjectName, fenlemexTagName);
                }

                Thread.Sleep(_triggerReset);

                UpdateObject(objectKey, new string[] { "TagDetected", "ButtonState" }, new object[] { false, FenlemexButtonState.None });
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.UpdateCCureFenlemexLFExciterPropertyStatus().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Records the last location and briefly sets ButtonState. A journal entry is written only
        /// for an actual button state, so a location update that passes None changes LastLocationID
        /// and LastLocationName without a journal entry. The reset call still runs and sends a
        /// second notification even when the state was already None.
        /// </summary>
        private void UpdateCCureFenlemexTagPropertyStatus(ObjectKey objectKey, FenlemexButtonState buttonState, string lastLocationID, string lastLocationName, ObjectIdentifier primaryObjectIdentifier, string primaryObjectName, string fenlemexDetectedBy)
        {
            try
            {
                UpdateObject(objectKey, new string[] { "ButtonState", "LastLocationID", "LastLocationName" }, new object[] { buttonState, lastLocationID, lastLocationName });

                if (buttonState != FenlemexButtonState.None)
                {
                    JournalFenlemexTagActivity(primaryObjectIdentifier, primaryObjectName, buttonState, fenlemexDetectedBy);
                }

                Thread.Sleep(_triggerReset);

                UpdateObject(objectKey, new string[] { "ButtonState" }, new object[] { FenlemexButtonState.None });
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.UpdateCCureFenlemexTagPropertyStatus().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Builds a journal entry for a tag seen at an exciter. A new CoreDSO for the identifier
        /// passed in, named with primaryObjectName, is registered as both Target and Primary, and
        /// TagName and PrimaryObjectName fill the FenlemexFormatString_1 format. The message is
        /// sent as DoNotPersist.
        /// </summary>
        private void JournalFenlemexLocationActivity(ObjectIdentifier primaryObjectIdentifier, string primaryObjectName, string fenlemexTagName)
        {
            try
            {
                /* Journal Target/Primary Object */
                Dictionary<BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType, List<INotifier>> objectDictionary = new Dictionary<BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType, List<INotifier>>();
                CoreDSO dso = new CoreDSO(primaryObjectIdentifier);
                dso["Name"] = primaryObjectName;
                List<INotifier> notifierList = new List<INotifier>();
                // The same notifier list instance serves both contract types.
                notifierList.Add(dso.ToDataServiceObject());
                objectDictionary.Add(BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType.Target, notifierList);
                objectDictionary.Add(BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType.Primary, notifierList);
                Dictionary<string, object> parameterDictionary = new Dictionary<string, object>();
                parameterDictionary.Add("TagName", fenlemexTagName);
                parameterDictionary.Add("PrimaryObjectName", primaryObjectName);

                JournalProxyMessage("FenlemexJournal", "FenlemexFormatString_1", objectDictionary, BRAVEBEX.Intrusion.Common.JournalMessageContract.PersistMessage.DoNotPersist, parameterDictionary);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.JournalFenlemexLocationActivity().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Like JournalFenlemexLocationActivity, but the primary object is the tag, and
        /// ButtonState, PrimaryObjectName and DetectedBy are the parameters for
        /// FenlemexFormatString_2.
        /// </summary>
        private void JournalFenlemexTagActivity(ObjectIdentifier primaryObjectIdentifier, string primaryObjectName, FenlemexButtonState buttonState, string fenlemexDetectedBy)
        {
            try
            {
                /* Journal Target/Primary Object */
                Dictionary<BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType, List<INotifier>> objectDictionary = new Dictionary<BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType, List<INotifier>>();
                CoreDSO dso = new CoreDSO(primaryObjectIdentifier);
                dso["Name"] = primaryObjectName;
                List<INotifier> notifierList = new List<INotifier>();
                notifierList.Add(dso.ToDataServiceObject());
                objectDictionary.Add(BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType.Target, notifierList);
                objectDictionary.Add(BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType.Primary, notifierList);
                Dictionary<string, object> parameterDictionary = new Dictionary<string, object>();
                parameterDictionary.Add("ButtonState", buttonState);
                parameterDictionary.Add("PrimaryObjectName", primaryObjectName);
                parameterDictionary.Add("DetectedBy", fenlemexDetectedBy);

                JournalProxyMessage("FenlemexJournal", "FenlemexFormatString_2", objectDictionary, BRAVEBEX.Intrusion.Common.JournalMessageContract.PersistMessage.DoNotPersist, parameterDictionary);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.JournalFenlemexTagActivity().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Wraps the arguments in a JournalHelper and sends it through JournalMessage, which
        /// forwards to the base component. Failures are traced and not rethrown, so a journal error
        /// does not stop the status updates that follow.
        /// </summary>
        private void JournalProxyMessage(string messageTypeProperty, string messageFormatProperty, Dictionary<BRAVEBEX.Intrusion.Common.JournalMessageContract.ContractType, List<INotifier>> contractSpecificObjects, BRAVEBEX.Intrusion.Common.JournalMessageContract.PersistMessage persistMessage, Dictionary<string, object> msgFormatParameterDictionary)
        {
            try
            {
                JournalHelper journalHelper = new JournalHelper();
                journalHelper.MessageTypeProperty = messageTypeProperty;
                journalHelper.MessageFormatProperty = messageFormatProperty;
                journalHelper.ContractSpecificObjects = contractSpecificObjects;
                journalHelper.MsgPersistOption = persistMessage;
                journalHelper.MsgFormatParameterDictionary = msgFormatParameterDictionary;

                JournalMessage(journalHelper);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.JournalProxyMessage().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Finds the cached object with this key. The four LanneDex.NextGen class types named below
        /// are mapped to the BRAVEBEX types used as cache keys, then the values for that type are
        /// scanned. Returns null when the type is not cached, the key is absent, or anything
        /// throws, for example on a null key.
        /// </summary>
        private DataServiceObject GetDSOFromCacheByObjectKey(ObjectKey objectKey)
        {
            try
            {
                Type type = objectKey.ClassType;
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexELC"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC"];
                }
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexIRReceiver"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver"];
                }
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexLFExciter"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter"];
                }
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexTag"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag"];
                }

                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_objectCacheDictionary, ref lockTaken);

                    if (_objectCacheDictionary.ContainsKey(type))
                    {
                        // A linear scan over the values rather than an inner dictionary lookup;
                        // the == operator on ObjectKey decides the match.
                        var results = _objectCacheDictionary[type].Values.Where(dso => dso.ObjectKey == objectKey);
                        if (results.Count() > 0)
                        {
                            return results.First();
                        }
                        else return null;
                    }
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_objectCacheDictionary);
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.GetDSOFromCacheByObjectKey().  Exception Details: {0}", e.Message)); }
            }
            return null;
        }

        /// <summary>
        /// Returns a new CoreDSO built from the first cached object of the type whose property
        /// equals propertyValue, or null. When several objects match, the dictionary's enumeration
        /// order decides which one comes first. A null propertyValue never matches, because Equals
        /// on a non-null value with null is false.
        /// </summary>
        private CoreDSO GetCDSOFromCacheByProperty(string objectType, string propertyName, object propertyValue)
        {
            try
            {
                Type type = TypeManager.Instance[objectType];

                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_objectCacheDictionary, ref lockTaken);

                    if (_objectCacheDictionary.ContainsKey(type))
                    {
                        var results = _objectCacheDictionary[type].Values.Where(dso => dso[propertyName] != null && dso[propertyName].Equals(propertyValue));
                        if (results.Count() > 0)
                        {
                            return new CoreDSO(results.First());
                        }
                        else return null;
                    }
                    else return null;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_objectCacheDictionary);
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.GetCDSOFromCacheByProperty().  Exception Details: {0}", e.Message)); }
            }
            return null;
        }

        /// <summary>
        /// Same search as GetCDSOFromCacheByProperty, but it returns the cached instance itself, so
        /// changes to the result change the cache.
        /// </summary>
        private DataServiceObject GetDSOFromCacheByProperty(string objectType, string propertyName, object propertyValue)
        {
            try
            {
                Type type = TypeManager.Instance[objectType];

                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_objectCacheDictionary, ref lockTaken);

                    if (_objectCacheDictionary.ContainsKey(type))
                    {
                        var results = _objectCacheDictionary[type].Values.Where(dso => dso[propertyName] != null && dso[propertyName].Equals(propertyValue));
                        if (results.Count() > 0)
                        {
                            return results.First();
                        }
                        else return null;
                    }
                    else return null;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_objectCacheDictionary);
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.GetDSOFromCacheByProperty().  Exception Details: {0}", e.Message)); }
            }
            return null;
        }

        /// <summary>
        /// Stores the object under its mapped type and key, replaces any entry with the same key,
        /// and creates the inner dictionary the first time a type is seen. Returns true on success
        /// and false when anything throws, such as for a null object.
        /// </summary>
        private bool WriteDSOToCache(DataServiceObject dsObject)
        {
            try
            {
                Type type = dsObject.ClassType;
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexELC"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexELC"];
                }
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexIRReceiver"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexIRReceiver"];
                }
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexLFExciter"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexLFExciter"];
                }
                if (type.ToString() == ("LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexTag"))
                {
                    type = TypeManager.Instance["BRAVEBEX.Enterprise.Fenlemex.Common.Objects.FenlemexTag"];
                }

                bool lockTaken = false;
                try
                {
                    Monitor.Enter(_objectCacheDictionary, ref lockTaken);

                    if (_objectCacheDictionary.ContainsKey(type))
                    {
                        if (_objectCacheDictionary[type].ContainsKey(dsObject.ObjectKey))
                        {
                            _objectCacheDictionary[type][dsObject.ObjectKey] = dsObject;
                        }
                        else _objectCacheDictionary[type].Add(dsObject.ObjectKey, dsObject);
                    }
                    else
                    {
                        // The new inner dictionary is also kept in _objectDictionary.
                        _objectDictionary = new Dictionary<ObjectKey, DataServiceObject>();
                        _objectDictionary.Add(dsObject.ObjectKey, dsObject);
                        _objectCacheDictionary.Add(type, _objectDictionary);
                    }

                    if (_fenlemexTraceSwitch.TraceVerbose) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Writing DSO to Cache - DSO:  {0}", dsObject["Name"])); }
                    return true;
                }
                finally
                {
                    if (lockTaken) Monitor.Exit(_objectCacheDictionary);
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.WriteDSOToCache().  Exception Details: {0}", e.Message)); }
            }
            return false;
        }

        /// <summary>
        /// Fetches the current object from the data service. Any exception is traced and turned
        /// into null, so a caller cannot tell a failed lookup from a missing object.
        /// </summary>
        private DataServiceObject FindDSO(ObjectKey objectKey)
        {
            DataServiceObject dsObject = null;

            try
            {
                dsObject = (DataServiceObject)ClientServerConnection.Instance.FindObject(objectKey);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FindDSO().  Exception Details: {0}", e.Message)); }
            }
            return dsObject;
        }

        /// <summary>
        /// Queries the data service for a type, given by name, using a where clause with positional
        /// arguments; returns null on any exception.
        /// </summary>
        private DataServiceCollection FindDSOCollection(string objectType, string whereClause, object[] args)
        {
            DataServiceCollection dsCollection = null;

            try
            {
                Type type = TypeManager.Instance[objectType];
                dsCollection = (DataServiceCollection)ClientServerConnection.Instance.FindCollection(type, whereClause, args);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.FindDSOCollection().  Exception Details: {0}", e.Message)); }
            }
            return dsCollection;
        }

        /// <summary>
        /// Changes properties on the cached object in place, pairing properties[i] with values[i]
        /// and recording each old and new value. It then writes the object back to the cache and
        /// notifies all clients with one ObjectChangedEventArgs that carries every change under a
        /// new Guid. Returns the notification result, or null when the object is not cached or
        /// anything fails. values must have at least as many entries as properties; properties set
        /// before a failure stay set on the cached object.
        /// </summary>
        private ServerResult UpdateObject(ObjectKey objectKey, string[] properties, object[] values)
        {
            ServerResult response = null;

            try
            {
                DataServiceObject dsObject = GetDSOFromCacheByObjectKey(objectKey);
                List<PropertyChangedEventArgs> changedProperties = new List<PropertyChangedEventArgs>();

                int i = 0;

                foreach (string property in properties)
                {
                    // The old value is read before the assignment below, so each change record
                    // holds the value being replaced.
                    changedProperties.Add(new PropertyChangedEventArgs(property, dsObject[property], values[i]));
                    dsObject[property] = values[i];
                    i++;
                }

                WriteDSOToCache(dsObject);

                response = ClientServerConnection.Instance.Notify(dsObject, new ObjectChangedEventArgs(objectKey.ClassType, Guid.NewGuid(), "", changedProperties.ToArray()), false, NotificationType.NotifyAll);
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.UpdateObject().  Exception Details: {0}", e.Message)); }
            }
            return response;
        }

        /// <summary>
        /// Wakes every second. Once more than CleanMesInt seconds have passed since the last pass
        /// and the dictionary holds at least CleanMesDelCount entries, it removes exactly
        /// CleanMesDelCount of the oldest entries older than DupMesFilTime seconds, but only if at
        /// least that many have expired. Example with CleanMesDelCount 100: with 150 entries of
        /// which 120 have expired, the 100 oldest are removed; with only 80 expired, nothing is
        /// removed.
        /// </summary>
        private void CleanMessageDictionary()
        {
            try
            {
                DateTime startDateTime = DateTime.Now.ToUniversalTime();

                while (!_shutDown)
                {
                    // The check runs between one-second sleeps, so with CleanMesInt 60 a pass
                    // happens on the first tick after more than 60 seconds have passed.
                    if ((DateTime.Now.ToUniversalTime() - startDateTime).TotalSeconds > _cleanMesInt)
                    {
                        if (_messageDictionary.Count >= _cleanMesDelCount)
                        {
                            bool lockTaken = false;
                            try
                            {
                                Monitor.Enter(_messageDictionary, ref lockTaken);
                                // Ordering by DateTime puts the oldest expired entries first;
                                // entries with a null value are skipped.
                                var oldestFirst = _messageDictionary
                                    .Where(message => message.Value != null && (DateTime.Now.ToUniversalTime() - message.Value.DateTime).TotalSeconds > _dupMesFilTime)
                                    .OrderBy(message => message.Value.DateTime);

                                // Count runs the query once here and ToList runs it again below,
                                // both while the lock is held.
                                if (oldestFirst.Count() >= _cleanMesDelCount)
                                {
                                    List<KeyValuePair<string, ELCFeedback>> oldestMessages = oldestFirst.ToList();

                                    for (int i = 0; i < _cleanMesDelCount; i++)
                                    {
                                        _messageDictionary.Remove(oldestMessages[i].Key);
                                    }
                                }
                            }
                            finally
                            {
                                if (lockTaken) Monitor.Exit(_messageDictionary);
                            }
                        }

                        // The interval starts again after each pass, whether or not anything was
                        // removed.
                        startDateTime = DateTime.Now.ToUniversalTime();
                    }

                    // This one-second sleep also limits how late the thread notices _shutDown.
                    Thread.Sleep(1000);
                }
            }
            catch (Exception e)
            {
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.CleanMessageDictionary().  Exception Details: {0}", e.Message)); }
            }
        }

        /// <summary>
        /// Stops and releases what Connect set up. _shutDown is set first, so the loops end at
        /// their next check. Each handler registered in Initialize is removed under the event type
        /// it was registered for. Each listener's UDPState is disposed while the listener lock is
        /// held. The static dictionaries are then set to null, which affects every instance in the
        /// process, and Heartbeat turns false.
        /// </summary>
        private void Dispose()
        {
            try
            {
                _shutDown = true;
                ClientServerConnection.Instance.UnregisterClientCallback(typeof(ObjectCreatedEventArgs), CCureFenlemexObjectCreateDelete);
                ClientServerConnection.Instance.UnregisterClientCallback(typeof(ObjectChangedEventArgs), CCureFenlemexELCObjectChanged);
                ClientServerConnection.Instance.UnregisterClientCallback(typeof(ObjectChangedEventArgs), CCureFenlemexIRReceiverObjectChanged);
                ClientServerConnection.Instance.UnregisterClientCallback(typeof(ObjectChangedEventArgs), CCureFenlemexLFExciterObjectChanged);
                ClientServerConnection.Instance.UnregisterClientCallback(typeof(ObjectChangedEventArgs), CCureFenlemexTagObjectChanged);
                ClientServerConnection.Instance.UnregisterClientCallback(typeof(ObjectDeletedEventArgs), CCureFenlemexObjectCreateDelete);

                lock (_udpReceiveThreads)
                {
                    foreach (UDPState udpState in _udpReceiveThreads.Values)
                    {
                        udpState.Dispose();
                    }
                }

                if (_udpReceiveThreads != null)
                {
                    _udpReceiveThreads = null;
                }
                if (_messageDictionary != null)
                {
                    _messageDictionary = null;
                }
                if (_objectCacheDictionary != null)
                {
                    _objectCacheDictionary = null;
                }
                if (_objectDictionary != null)
                {
                    _objectDictionary = null;
                }

                // Reached only when nothing above threw, so a failed teardown leaves Heartbeat
                // returning true.
                _heartBeat = false;
            }
            catch (Exception e)
            {
                string strLogEntry = string.Format(CultureInfo.InvariantCulture, "Exception:  Fenlemex.Common.Server.Component.FenlemexServerComponent.Dispose().  Exception Details: {0}", e.Message);

                if (_ignoredThreadExceptions.Contains(strLogEntry))
                {
                    return;
                }

                _errorHandler.WriteLogEntry(strLogEntry, EventLogEntryType.Error);
                if (_fenlemexTraceSwitch.TraceError) { Trace.WriteLine(strLogEntry); }
            }
        }

        /// <summary>
        /// Largest number of UDP ports ProcessListeners opens. It is read on each pass, so a new
        /// value applies at the next listener rebuild.
        /// </summary>
        public int OpenPortCount
        {
            set
            {
                _openPortCount = value;
            }
            get
            {
                return _openPortCount;
            }
        }

        /// <summary>
        /// Sleep in milliseconds between queue drains. It is read on every loop, so a new value
        /// applies immediately.
        /// </summary>
        public int ProcessRxBytesQueueTime
        {
            set
            {
                _processRxBytesQueueTime = value;
            }
            get
            {
                return _processRxBytesQueueTime;
            }
        }

        /// <summary>
        /// Duplicate window in seconds. Above zero, it turns on filtering in FilterFeedback and, if
        /// set before Connect, the cleaning thread.
        /// </summary>
        public int DupMesFilTime
        {
            set
            {
                _dupMesFilTime = value;
            }
            get
            {
                return _dupMesFilTime;
            }
        }

        /// <summary>
        /// Hold time in milliseconds for each ButtonState or TagDetected change. It also delays
        /// every later message on the same queue thread, because each update sleeps for this long.
        /// </summary>
        public int TriggerReset
        {
            set
            {
                _triggerReset = value;
            }
            get
            {
                return _triggerReset;
            }
        }

        /// <summary>
        /// Seconds between cleaning passes, read on each one-second tick of the cleaning thread.
        /// </summary>
        public int CleanMesInt
        {
            set
            {
                _cleanMesInt = value;
            }
            get
            {
                return _cleanMesInt;
            }
        }

        /// <summary>
        /// Number of entries removed per cleaning pass and the minimum count before a pass looks at
        /// the dictionary; with zero, passes remove nothing.
        /// </summary>
        public int CleanMesDelCount
        {
            set
            {
                _cleanMesDelCount = value;
            }
            get
            {
                return _cleanMesDelCount;
            }
        }

    }
}
