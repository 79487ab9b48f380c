/*
 * Declares the settable properties, plus one read-only monitor state, that an implementing object
 * must provide on top of its four inherited base interfaces.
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
    public interface ICCureFenlemexIRReceiver : IObject, IDataServiceObject, IImportableEntity, IImportable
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
		/// This property is read-only through this interface, so its value comes from the
		/// implementation rather than from callers.
		/// </summary>
		global::Fenlemex.Common.Definitions.FenlemexIRMonitorState MonitorState { get; }
		/// <summary>
		/// Address and LastTagID are unconstrained strings at this level, and whether null or empty
		/// is accepted is left to the implementation.
		/// </summary>
		string Address { get; set; }
		string LastTagID { get; set; }
		global::Fenlemex.Common.Definitions.FenlemexButtonState ButtonState { get; set; }
	
    }
}
