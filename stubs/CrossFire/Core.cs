// Stand-in for the platform's core library (LanneDex.CrossFire.Common.Core): the error logger,
// the type manager and the notification types. Not the platform's code; written from its callers.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Linq;

namespace LanneDex.CrossFire.Common.Core
{
    /// <summary>An object that notifications and journal messages can carry.</summary>
    public interface INotifier
    {
    }

    [Flags]
    public enum NoAuditDetailAttributeOptions
    {
        AllClients = 1,
        AllOperators = 2,
    }

    /// <summary>Writes log entries to the trace.</summary>
    public class ErrorLogger : IDisposable
    {
        public delegate void TraceLevelUpdatedEventHandler(string assemblyName, string switchName, int level);

        public event TraceLevelUpdatedEventHandler TraceLevelUpdatedEvent;

        public ErrorLogger(bool enabled)
        {
        }

        public void WriteLogEntry(string entry, EventLogEntryType entryType)
        {
            Trace.WriteLine(string.Format("{0}: {1}", entryType, entry));
        }

        public void Dispose()
        {
            TraceLevelUpdatedEvent = null;
        }
    }

    /// <summary>Finds a type by its full name among the assemblies loaded in this program.</summary>
    public class TypeManager
    {
        private static readonly TypeManager _instance = new TypeManager();
        private readonly ConcurrentDictionary<string, Type> _types = new ConcurrentDictionary<string, Type>();

        public static TypeManager Instance
        {
            get { return _instance; }
        }

        public Type this[string typeFullName]
        {
            get
            {
                Type type;
                if (_types.TryGetValue(typeFullName, out type))
                {
                    return type;
                }

                type = AppDomain.CurrentDomain.GetAssemblies()
                    .Select(a => a.GetType(typeFullName, false))
                    .FirstOrDefault(t => t != null);
                if (type != null)
                {
                    _types[typeFullName] = type;
                }

                return type;
            }
        }
    }
}
