// Stand-in for the platform's journal (the message formats and log types of
// LanneDex.CrossFire.Common.DataServiceLayer and .Shared, and LanneDex.CrossFire.Common.Objects.Journaling):
// a journal entry is the text of a message format filled with the values set for its tags, written to
// the trace and kept in a list. Not the platform's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using LanneDex.CrossFire.Common.Shared;

namespace LanneDex.CrossFire.Common.DataServiceLayer
{
    public enum LogFormatTranslationOptions
    {
        None,
        Translate,
    }

    /// <summary>A tag of a message format: the name of the value that fills one placeholder.</summary>
    public class FormatTagData
    {
        public FormatTagData(string tag)
            : this(tag, LogFormatTranslationOptions.None)
        {
        }

        public FormatTagData(string tag, LogFormatTranslationOptions translationOption)
        {
            Tag = tag;
        }

        public string Tag { get; private set; }
    }

    /// <summary>One message of a journal: its id, its text and the tags filling the text's placeholders in order.</summary>
    public class MessageFormatBase
    {
        public virtual int MessageId
        {
            get { return 0; }
        }

        public virtual string FormatKey
        {
            get { return GetType().FullName; }
        }

        public virtual string DefaultFormatString
        {
            get { return string.Empty; }
        }

        public virtual FormatTagData[] MessageItemTags
        {
            get { return new FormatTagData[0]; }
        }
    }
}

namespace LanneDex.CrossFire.Common.Shared
{
    /// <summary>A journal: its messages are the subclasses of FormatBaseType.</summary>
    public abstract class JournalLogTypeBase
    {
        public abstract Type FormatBaseType { get; }
    }

    public interface IHybridMessageFormat
    {
        List<string> RelatedFormatTypeFullNames { get; }
    }
}

namespace LanneDex.CrossFire.Common.ObjectDefinitions
{
    public enum JournalLogProcessControlEnum
    {
        Log,
        LogAndForward,
        Forward,
        Discard,
    }
}

namespace LanneDex.CrossFire.Common.Objects
{
    /// <summary>One journal entry of a journal type, sent once its message code is set.</summary>
    public class Journaling
    {
        private static readonly List<Journaling> _sent = new List<Journaling>();
        private readonly Type _journalLogType;
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>();
        private int _messageId;

        public Journaling(Type journalLogType)
        {
            _journalLogType = journalLogType;
        }

        /// <summary>The entries sent so far, oldest first.</summary>
        public static Journaling[] Sent
        {
            get
            {
                lock (_sent)
                {
                    return _sent.ToArray();
                }
            }
        }

        public bool NoForward { get; set; }

        public DateTime ServerUTC { get; set; }

        public DateTime ServerDateTime { get; set; }

        public DateTime MessageUTC { get; set; }

        public DateTime MessageDateTime { get; set; }

        public JournalLogProcessControlEnum PersistOption { get; set; }

        public DataServiceObject PrimaryObject { get; set; }

        public string PrimaryObjectName { get; set; }

        public ObjectKey PrimaryObjectKey { get; set; }

        /// <summary>The entry's text, once sent.</summary>
        public string Text { get; private set; }

        /// <summary>Sets the value of one tag of the message with that id.</summary>
        public void SetMessageCode(string tag, string value, int messageId)
        {
            _values[tag] = value;
            _messageId = messageId;
        }

        /// <summary>
        /// Writes the entry: the DefaultFormatString of the journal type's format with the message id,
        /// filled in MessageItemTags order with the values set for those tags (a value marked
        /// Translate is written as its text: there is no translation here).
        /// </summary>
        public void Send()
        {
            Type formatBaseType = ((JournalLogTypeBase)Activator.CreateInstance(_journalLogType)).FormatBaseType;
            MessageFormatBase format = formatBaseType.Assembly.GetTypes()
                .Where(t => t.IsSubclassOf(formatBaseType) && !t.IsAbstract)
                .Select(t => (MessageFormatBase)Activator.CreateInstance(t))
                .FirstOrDefault(f => f.MessageId == _messageId);
            if (format == null)
            {
                Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Journal {0}: no message {1}, nothing sent", _journalLogType.Name, _messageId));
                return;
            }

            Text = string.Format(CultureInfo.InvariantCulture, format.DefaultFormatString,
                format.MessageItemTags.Select(t => _values.ContainsKey(t.Tag) ? _values[t.Tag] : null).ToArray<object>());
            lock (_sent)
            {
                _sent.Add(this);
            }
            Trace.WriteLine(string.Format(CultureInfo.InvariantCulture, "Journal {0} {1:yyyy-MM-dd HH:mm:ss} [{2}] {3}", _journalLogType.Name, MessageDateTime, PrimaryObjectName, Text));
        }
    }
}
