/*
 * Holds the tag-name constants for the Fenlemex journal message formats. The numbered formats
 * derive from this class and use these names in their tag lists.
 */
using TORLEVO.Enterprise.Common.Journal;

namespace Fenlemex.Victor.Journal.Message
{
    public class VictorFenlemexFormat : CoreMessageFormatBase
    {
        public const string TAG_FenlemexTagName = "TagName";

        public const string TAG_FenlemexButtonState = "ButtonState";
        public const string TAG_FenlemexDetectedBy = "DetectedBy";
        public const string TAG_FenlemexTagDetectedState = "TagDetectedState";
    }
}
