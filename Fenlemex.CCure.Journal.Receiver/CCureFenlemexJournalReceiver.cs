/*
 * Turns an incoming journal message into a Journaling record of type CCureFenlemexJournal and
 * sends it. JournalMessage copies the message time into the server and message timestamps and maps
 * the persist option onto a process-control value. It then takes the first message object as the
 * primary object and fills message codes from the parameter dictionary, chosen by format name.
 * Messages with no objects, or with an unknown format, are never sent. MessageType and
 * MessageContractType identify the receiver to its host.
 */
using System;
using System.Collections.Generic;

using BRAVEBEX.Intrusion.Common.JournalMessageContract;
using LanneDex.CrossFire.Common.Objects;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using Fenlemex.CCure.Journal.Message;

namespace Fenlemex.CCure.Journal.Receiver
{
    public class CCureFenlemexJournalReceiver : IJournalMessageContract
    {
        public void JournalMessage(IJournalHelper journalHelper)
        {
            // With no message objects nothing is built or sent; the read of index 0 further down
            // depends on this check.
            if (journalHelper.MessageObjects.Count > 0)
            {
                LanneDex.CrossFire.Common.Objects.Journaling journaling = new LanneDex.CrossFire.Common.Objects.Journaling(typeof(CCureFenlemexJournal));

                journaling.NoForward = true;

                DateTime dateTime = journalHelper.MessageTime;

                // ToUniversalTime treats a DateTime of Unspecified kind as local time, and the
                // same value feeds both the server and message fields.
                journaling.ServerUTC = dateTime.ToUniversalTime();

                journaling.ServerDateTime = dateTime;

                journaling.MessageUTC = dateTime.ToUniversalTime();

                journaling.MessageDateTime = dateTime;

                // Log is also what stays in place when the persist option matches none of the four
                // cases.
                JournalLogProcessControlEnum processControlEnum = JournalLogProcessControlEnum.Log;

                switch (journalHelper.MsgPersistOption)
                {
                    case PersistMessage.Log:
                        processControlEnum = JournalLogProcessControlEnum.Log;
                        break;
                    case PersistMessage.LogAndBroadcast:
                        processControlEnum = JournalLogProcessControlEnum.LogAndForward;
                        break;
                    case PersistMessage.Broadcast:
                        processControlEnum = JournalLogProcessControlEnum.Forward;
                        break;
                    case PersistMessage.Discard:
                        processControlEnum = JournalLogProcessControlEnum.Discard;
                        break;
                    default:
                        break;
                }

                journaling.PersistOption = processControlEnum;

                // The cast throws InvalidCastException if the first object is not a
                // DataServiceObject.
                LanneDex.CrossFire.Common.DataServiceLayer.DataServiceObject obj = (LanneDex.CrossFire.Common.DataServiceLayer.DataServiceObject)(journalHelper.MessageObjects[0]);

                journaling.PrimaryObject = obj;

                // A null Name value throws NullReferenceException here, before anything is sent.
                journaling.PrimaryObjectName = obj["Name"].ToString();

                journaling.PrimaryObjectKey = obj.ObjectKey;

                // The third SetMessageCode argument is the format number, 1 or 2. Every key read
                // in a case must be present, or the dictionary indexer throws
                // KeyNotFoundException.
                switch (journalHelper.MessageFormatProperty)
                {

                    case "FenlemexFormatString_1":
                        journaling.SetMessageCode("TagName", ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["TagName"].ToString(), 1);
                        journaling.SetMessageCode("PrimaryObjectName", ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["PrimaryObjectName"].ToString(), 1);
                        break;
                    case "FenlemexFormatString_2":
                        journaling.SetMessageCode("ButtonState", ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["ButtonState"].ToString(), 2);
                        journaling.SetMessageCode("PrimaryObjectName", ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["PrimaryObjectName"].ToString(), 2);
                        journaling.SetMessageCode("DetectedBy", ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["DetectedBy"].ToString(), 2);
                        break;
                    default:
                        // An unrecognised format returns before Send, so the partly filled record
                        // is dropped.
                        return;
                }
                journaling.Send();
            }
            return;
        }

        #region IJournalMessageContract Members

        public string MessageType()
        {
            // Fixed message-type name this receiver reports to its host.
            return "FenlemexJournal";
        }

        public ContractType MessageContractType
        {
            get {
                return (ContractType.IJournalMessage);
            }
            
        }

        #endregion
    }
}
