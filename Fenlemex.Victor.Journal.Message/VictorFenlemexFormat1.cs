/*
 * Builds the journal message for a located Fenlemex tag. The constructor collects the primary
 * object and three values. The overrides give this format's identifiers, its default text and the
 * tags that describe each value.
 */
using System.Collections.Generic;
using LanneDex.CrossFire.Common.DataServiceLayer;
using Fenlemex.Common.Definitions;

namespace Fenlemex.Victor.Journal.Message
{
    public class VictorFenlemexFormat1 : VictorFenlemexFormat
    {
        public VictorFenlemexFormat1() { }
        public VictorFenlemexFormat1(CoreDSO primaryDSO, object tagName)
        {
            List<CoreDSO> dsos = new List<CoreDSO> { primaryDSO };
            // Values follow the order of MessageItemTags. For example, tagName "T-7" and a primary
            // object named "Reader 3" give "Fenlemex Tag 'T-7' has been located by 'Reader 3'."
            // The third value is always the detected state.
            List<object> values = new List<object> { tagName, primaryDSO["Name"], FenlemexTagDetectedState.detected };
            BuildJournalMessage(dsos, values);
        }
        /// <summary>
        /// ObjectID and MessageId are both 1, and FormatKey ends in _1. VictorFenlemexFormat2 uses
        /// 2 for all three.
        /// </summary>
        public override int ObjectID { get { return 1; } }
        public override int MessageId { get { return 1; } }
        public override string FormatKey { get { return "VictorFenlemexFormatString_1"; } }
        public override string DefaultFormatString
        {
            get
            {
                return "Fenlemex Tag '{0}' has been located by '{1}'.";
            }
        }

        public override FormatTagData[] MessageItemTags
        {
            get
            {
                // Only the detected-state tag is marked for translation. The two name tags are
                // passed through as they are.
                return new List<FormatTagData>()
                {
                    new FormatTagData(TAG_FenlemexTagName),
                    new FormatTagData("PrimaryObjectName"),
                    new FormatTagData(TAG_FenlemexTagDetectedState, LogFormatTranslationOptions.Translate)
                }.ToArray();
            }
        }
    }
}
