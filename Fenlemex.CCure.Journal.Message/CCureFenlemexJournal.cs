namespace Fenlemex.CCure.Journal.Message
{
    using LanneDex.CrossFire.Common.DataServiceLayer;
    using LanneDex.CrossFire.Common.Shared;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// Journal log type for the integration's messages; its formats are the classes derived from
    /// CCureFenlemexFormat.
    /// </summary>
    public class CCureFenlemexJournal : JournalLogTypeBase, IHybridMessageFormat
    {
        public override Type FormatBaseType
        {
            get
            {
                return typeof(CCureFenlemexFormat);
            }
        }

        /// <summary>
        /// A new empty list is returned on every call, so no related format types are declared.
        /// </summary>
        public List<string> RelatedFormatTypeFullNames
        {
            get
            {
                return new List<string>();
            }
        }
    }
}
