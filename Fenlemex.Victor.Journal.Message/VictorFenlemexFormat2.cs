/*
 * Builds the journal message for a button pressed on a Fenlemex tag. Here the primary object is
 * the tag itself, and the device that detected it is passed as a separate value.
 */
using System.Collections.Generic;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace Fenlemex.Victor.Journal.Message
{
    public class VictorFenlemexFormat2 : VictorFenlemexFormat
    {
        public VictorFenlemexFormat2() { }
        public VictorFenlemexFormat2(CoreDSO primaryDSO, object buttonName, object deviceName)
        {
            List<CoreDSO> dsos = new List<CoreDSO> { primaryDSO };
            // The button name comes first, then the tag's Name, then the device name. This order
            // matches the ButtonState, PrimaryObjectName and DetectedBy entries in
            // MessageItemTags.
            List<object> values = new List<object> { buttonName, primaryDSO["Name"], deviceName };
            BuildJournalMessage(dsos, values);
        }
        /// <summary>
        /// These identifiers and the FormatKey suffix are 2, which keeps this format apart from
        /// VictorFenlemexFormat1.
        /// </summary>
        public override int ObjectID { get { return 2; } }
        public override int MessageId { get { return 2; } }
        public override string FormatKey { get { return "VictorFenlemexFormatString_2"; } }
        public override string DefaultFormatString
        {
            get
            {
                // Example: button "Panic", tag "T-7", device "Reader 3" gives "'Panic' pressed on
                // Fenlemex Tag 'T-7'.  Detected by 'Reader 3'."
                return "'{0}' pressed on Fenlemex Tag '{1}'.  Detected by '{2}'.";
            }
        }

        public override FormatTagData[] MessageItemTags
        {
            get
            {
                // The button state is the only tag marked for translation. The tag name and
                // detecting device stay as given.
                return new List<FormatTagData>()
                {
                    new FormatTagData(TAG_FenlemexButtonState, LogFormatTranslationOptions.Translate),
                    new FormatTagData("PrimaryObjectName"),
                    new FormatTagData(TAG_FenlemexDetectedBy)
                }.ToArray();
            }
        }
    }
}
