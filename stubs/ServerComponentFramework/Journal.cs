// Stand-in for the platform's journal contract (BRAVEBEX.Intrusion.Common.JournalMessageContract and
// .IjournalProxy): what a server component hands to the journal and what a receiver reads.
// Not the platform's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Linq;
using BRAVEBEX.Intrusion.Common.JournalMessageContract;
using LanneDex.CrossFire.Common.Core;

namespace BRAVEBEX.Intrusion.Common.JournalMessageContract
{
    public enum ContractType
    {
        Normal,
        Target,
        Primary,
        IJournalMessage,
    }

    public enum PersistMessage
    {
        DoNotPersist,
        Log,
        LogAndBroadcast,
        Broadcast,
        Discard,
        VictorAndExtrasNormal,
        VictorNormMsgOnly,
        ExtrasNormMsgOnly,
        NoJournal,
    }

    public interface IJournalHelper
    {
        string MessageTypeProperty { get; }

        string MessageFormatProperty { get; }

        PersistMessage MsgPersistOption { get; }

        object MsgFormatParameterDictionary { get; }

        IList<INotifier> MessageObjects { get; }

        DateTime MessageTime { get; }
    }

    /// <summary>A receiver of journal messages of one message type.</summary>
    public interface IJournalMessageContract
    {
        void JournalMessage(IJournalHelper journalHelper);

        string MessageType();

        ContractType MessageContractType { get; }
    }
}

namespace BRAVEBEX.Intrusion.Common.IjournalProxy
{
    /// <summary>A server component that writes journal messages.</summary>
    public interface IJournalProxy
    {
    }

    /// <summary>One journal message: its type, format, objects and format parameters.</summary>
    public class JournalHelper : IJournalHelper
    {
        private readonly DateTime _messageTime = DateTime.Now;

        public string MessageTypeProperty { get; set; }

        public string MessageFormatProperty { get; set; }

        public PersistMessage MsgPersistOption { get; set; }

        public Dictionary<ContractType, List<INotifier>> ContractSpecificObjects { get; set; }

        public Dictionary<string, object> MsgFormatParameterDictionary { get; set; }

        object IJournalHelper.MsgFormatParameterDictionary
        {
            get { return MsgFormatParameterDictionary; }
        }

        /// <summary>The Primary objects of ContractSpecificObjects; the first raised the message.</summary>
        public IList<INotifier> MessageObjects
        {
            get
            {
                List<INotifier> primary;
                return ContractSpecificObjects != null && ContractSpecificObjects.TryGetValue(ContractType.Primary, out primary)
                    ? primary
                    : new List<INotifier>();
            }
        }

        public DateTime MessageTime
        {
            get { return _messageTime; }
        }
    }
}
