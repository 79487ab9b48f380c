/*
 * Base class for the integration's message formats, holding tag names that the derived formats
 * list as message item tags.
 */
namespace Fenlemex.CCure.Journal.Message
{
    using LanneDex.CrossFire.Common.DataServiceLayer;

    public class CCureFenlemexFormat : MessageFormatBase
    {
        public const string TAG_FenlemexTagName = "TagName";
        public const string TAG_FenlemexButtonState = "ButtonState";
        public const string TAG_FenlemexDetectedBy = "DetectedBy";
    }
}
