/*
 * Declares the property set an implementing object must expose beyond its four inherited
 * interfaces. It repeats the GUID-through-Template members found in the sibling interfaces and
 * adds LFID and TagDetected.
 */
using System;
using LanneDex.CrossFire.Common.Objects;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.ObjectDefinitions;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using LanneDex.CrossFire.Common.Core.Transactions;
using LanneDex.CrossFire.Common.ObjectQueries;
using LanneDex.CrossFire.Common.Core.Logic;
using LanneDex.CrossFire.Common.Core.Data;
using LanneDex.CrossFire.Common.Core.Tools;
using LanneDex.CrossFire.Common.Core;
using LanneDex.CrossFire.Common.DataAccessLayer;
using Fenlemex.Common.Definitions;


namespace LanneDex.NextGen.Fenlemex.Common.Objects
{    
    public interface ICCureFenlemexLFExciter : IObject, IDataServiceObject, IImportableEntity, IImportable
    {
        System.Guid GUID { get; set; }
		int PartitionID { get; set; }
		System.DateTime LastModifiedTime { get; set; }
		int LastModifiedByID { get; set; }
		string Name { get; set; }
		string Description { get; set; }
		bool Enabled { get; set; }
		bool Template { get; set; }
		/// <summary>
		/// Only MonitorState lacks a setter, so callers can read it but cannot assign it through
		/// this interface.
		/// </summary>
		global::Fenlemex.Common.Definitions.FenlemexLFMonitorState MonitorState { get; }
		string Address { get; set; }
		string LFID { get; set; }
		string LastTagID { get; set; }
		/// <summary>
		/// TagDetected can be set independently of LastTagID, because the contract does not tie the
		/// two values together.
		/// </summary>
		bool TagDetected { get; set; }
		global::Fenlemex.Common.Definitions.FenlemexButtonState ButtonState { get; set; }
	
    }
}
