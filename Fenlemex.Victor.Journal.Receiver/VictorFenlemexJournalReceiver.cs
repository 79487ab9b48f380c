using System;
using BRAVEBEX.Intrusion.Common.JournalMessageContract;
using TORLEVO.Enterprise.Common.Journal;
using Fenlemex.Victor.Journal.Message;
using Fenlemex.Common.Definitions;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using System.Collections.Generic;

namespace Fenlemex.Victor.Journal.Receiver
{
    public class VictorFenlemexJournalReceiver : IJournalMessageContract
    {
        /// <summary>
        /// Main method which will be called from Victor to raise a message
        /// </summary>
        public void JournalMessage(IJournalHelper journalHelper)
        {
            // Every exception is swallowed so a bad message never reaches the caller; failures
            // leave no trace here.
            try
            {
                if (journalHelper.MessageObjects.Count > 0 )
                {
                   

                    TORLEVO.Enterprise.Common.Journal.JournalTransport journalTransport = new TORLEVO.Enterprise.Common.Journal.JournalTransport();

                    DateTime dateTime = journalHelper.MessageTime;
                    // ToUniversalTime treats a value of unspecified kind as local time, so the UTC
                    // fields depend on the host's time zone.
                    journalTransport.ServerUTC = dateTime.ToUniversalTime();

                    // Set the message journal time.
                    // Do not use UTC time here
                    journalTransport.ServerDateTime = dateTime;

                    // Set the Message Time
                    journalTransport.MessageUTC = dateTime.ToUniversalTime();

                    // Set or use the message adjusted time
                    journalTransport.MessageDateTime = dateTime;

                    // Who to send this message to
                    NotificationType notificationType = NotificationType.NotificationJournalMessage;

				    // A persist option not listed here keeps the default of journal message, the
				    // same as VictorAndExtrasNormal.
				    switch (journalHelper.MsgPersistOption)
                    {
                        case PersistMessage.VictorAndExtrasNormal:   notificationType =  NotificationType.NotificationJournalMessage; break;
                        case PersistMessage.VictorNormMsgOnly:       notificationType =    NotificationType.NotificationMessage; break;
                        case PersistMessage.ExtrasNormMsgOnly:       notificationType =    NotificationType.NotificationJournalExtraMessage; break;
                        case PersistMessage.NoJournal:               notificationType =    NotificationType.NotificationNone; break;
                    }

                    // Set the message notification type
                    journalTransport.PersistOption = notificationType;

                    // Set the journal the message goes to
                    journalTransport.JournalType = typeof(VictorFenlemexJournal);
                   
                    CoreDSO deviceDSO = null;

                    // Set the object that raised the message
                    if (journalHelper.MessageObjects.Count > 0)
                    {
                        // The first message object is taken as the device that raised the message;
                        // the cast throws if the item is not a DataServiceObject.
                        deviceDSO = new CoreDSO((DataServiceObject)journalHelper.MessageObjects[0]);
                    }

                    // Set the format string that we require
                    switch (journalHelper.MessageFormatProperty)
                    {
					    case "FenlemexFormatString_1":
                            // Set the message
                            journalTransport.Format = new VictorFenlemexFormat1(deviceDSO, ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["TagName"].ToString());
                            break;

					    case "FenlemexFormatString_2":
                            // Set the message
                            journalTransport.Format = new VictorFenlemexFormat2(deviceDSO, (FenlemexButtonState)((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["ButtonState"], ((Dictionary<string, object>)journalHelper.MsgFormatParameterDictionary)["DetectedBy"].ToString());
                            break;

                        default:
                            // Unknown format names leave without calling Send on the transport
                            // built above, so nothing is sent for them.
                            return;
                    }

                    // Send the message
                    journalTransport.Send();
                }
            }
            catch (Exception)
            {
            }
        }




        /// <summary>
        /// Returns the message type handled by this class
        /// </summary>
        public string MessageType()
        {
            // This string must match the message type the host uses to route messages to this
            // receiver.
            return "FenlemexJournal";
        }


        /// <summary>
        /// Returns the contract type
        /// </summary>
        public ContractType MessageContractType
        {
            // We are using these standard messages so return as this contract type
            get { return ContractType.Normal; }
        }
    }
}
