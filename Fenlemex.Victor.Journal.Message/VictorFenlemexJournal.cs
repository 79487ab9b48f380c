/*
 * Defines the journal log type for Fenlemex messages. FormatBaseType names VictorFenlemexFormat as
 * the base of its message formats. Name reports the runtime class name.
 */
using TORLEVO.Enterprise.Common.Journal;
using System;
using System.Collections.Generic;

namespace Fenlemex.Victor.Journal.Message
{
    /// <summary>
    /// Journal log type that groups every message format deriving from VictorFenlemexFormat.
    /// </summary>
    public class VictorFenlemexJournal : CoreJournalLogTypeBase
    {
        public override Type FormatBaseType
        {
            get
            {
                return typeof(VictorFenlemexFormat);
            }
        }

        public override string Name
        {
            get
            {
                // GetType returns the runtime type, so a derived class would report its own name.
                return GetType().Name;
            }
        }
        public List<string> RelatedFormatTypeFullNames
        {
            // A new empty list is returned on every read, so items added by a caller are not kept.
            get { return new List<string>(); }
        }
    }
}
