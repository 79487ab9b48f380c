/*
 * Describes message 1, reporting that a tag was located. It gives the message id, the key for the
 * format string, the default text and the tags listed for that text's placeholders.
 */
namespace Fenlemex.CCure.Journal.Message
{
    using LanneDex.CrossFire.Common.DataServiceLayer;
    using System.Collections.Generic;

    public class CCureFenlemexFormat1 : CCureFenlemexFormat
    {
        public override int MessageId
        {
            get
            {
                return 1;
            }
        }

        public override string FormatKey
        {
            get
            {
                return "CCureFenlemexFormatString_1";
            }
        }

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
                // A new list and array are built on each read, so every caller gets its own array.
                List<FormatTagData> tags = new List<FormatTagData>();

                // Two tags are listed for the two placeholders in the default text: the tag name
                // first, then PrimaryObjectName.
                tags.Add(new FormatTagData(TAG_FenlemexTagName, LogFormatTranslationOptions.None));
                tags.Add(new FormatTagData("PrimaryObjectName", LogFormatTranslationOptions.None));

                return tags.ToArray();
            }
        }
    }
}
