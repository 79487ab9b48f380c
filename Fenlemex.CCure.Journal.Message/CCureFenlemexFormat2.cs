/*
 * Describes message 2, reporting a button press on a tag and what detected it. It follows the same
 * pattern as message 1, with its own id, key, default text and three tags.
 */
namespace Fenlemex.CCure.Journal.Message
{
    using LanneDex.CrossFire.Common.DataServiceLayer;
    using System.Collections.Generic;

    public class CCureFenlemexFormat2 : CCureFenlemexFormat
    {
        public override int MessageId
        {
            get
            {
                return 2;
            }
        }

        public override string FormatKey
        {
            get
            {
                return "CCureFenlemexFormatString_2";
            }
        }

        public override string DefaultFormatString
        {
            get
            {
                // The three placeholders here are matched by the three tags added below.
                return "'{0}' pressed on Fenlemex Tag '{1}'.  Detected by '{2}'.";
            }
        }

        public override FormatTagData[] MessageItemTags
        {
            get
            {
                List<FormatTagData> tags = new List<FormatTagData>();

                // The tags are added in this order: button state, PrimaryObjectName as the tag,
                // then the detector. Adding, removing or reordering a tag changes which value is
                // listed for each placeholder.
                tags.Add(new FormatTagData(TAG_FenlemexButtonState, LogFormatTranslationOptions.None));
                tags.Add(new FormatTagData("PrimaryObjectName", LogFormatTranslationOptions.None));
                tags.Add(new FormatTagData(TAG_FenlemexDetectedBy, LogFormatTranslationOptions.None));

                return tags.ToArray();
            }
        }
    }
}
