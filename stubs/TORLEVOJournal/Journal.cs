// Stand-in for the other platform's journal (TORLEVO.Enterprise.Common.Journal), free of WPF:
// a message format built from its objects and values, its journal type, and the transport that
// writes one journal entry per message to the trace and to a list. Not the platform's code;
// written from its callers here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.Shared;

namespace TORLEVO.Enterprise.Common.Journal
{
    /// <summary>A message format; a message is built from its objects (the first raised it) and its values.</summary>
    public class CoreMessageFormatBase : MessageFormatBase
    {
        public virtual int ObjectID
        {
            get { return 0; }
        }

        internal List<CoreDSO> Objects { get; private set; }

        internal List<object> Values { get; private set; }

        /// <summary>Keeps the message's objects and its values, given in MessageItemTags order.</summary>
        protected void BuildJournalMessage(List<CoreDSO> objects, List<object> values)
        {
            Objects = objects;
            Values = values;
        }
    }

    public abstract class CoreJournalLogTypeBase : JournalLogTypeBase
    {
        public abstract string Name { get; }
    }

    /// <summary>Carries one message of a journal type to the journal.</summary>
    public class JournalTransport
    {
        private static readonly List<JournalTransport> _sent = new List<JournalTransport>();

        /// <summary>The entries sent so far, oldest first.</summary>
        public static JournalTransport[] Sent
        {
            get
            {
                lock (_sent)
                {
                    return _sent.ToArray();
                }
            }
        }

        public DateTime ServerUTC { get; set; }

        public DateTime ServerDateTime { get; set; }

        public DateTime MessageUTC { get; set; }

        public DateTime MessageDateTime { get; set; }

        public NotificationType PersistOption { get; set; }

        public Type JournalType { get; set; }

        public CoreMessageFormatBase Format { get; set; }

        /// <summary>The entry's primary object name and text, once sent.</summary>
        public string PrimaryObjectName { get; private set; }

        public string Text { get; private set; }

        /// <summary>
        /// Writes the entry: the format's DefaultFormatString filled with its values (a value marked
        /// Translate is written as its text: there is no translation here), the name of its first
        /// object and the time. A transport with no format carries no message.
        /// </summary>
        public void Send()
        {
            if (Format == null || Format.Values == null)
            {
                Trace.WriteLine("Journal: a transport with no message, nothing sent");
                return;
            }

            Text = string.Format(CultureInfo.InvariantCulture, Format.DefaultFormatString, Format.Values.ToArray());
            PrimaryObjectName = Format.Objects.Count > 0 ? (string)Format.Objects[0]["Name"] : null;
            lock (_sent)
            {
                _sent.Add(this);
            }
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Journal {0} {1:yyyy-MM-dd HH:mm:ss} [{2}] {3}",
                ((CoreJournalLogTypeBase)Activator.CreateInstance(JournalType)).Name, MessageDateTime, PrimaryObjectName, Text));
        }
    }
}
