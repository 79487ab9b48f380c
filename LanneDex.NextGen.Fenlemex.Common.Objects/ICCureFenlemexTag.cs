/*
 * Declares the properties an implementing object must expose beyond its four inherited base
 * interfaces. It adds TagID and the last-location fields to the members shared with the sibling
 * interfaces.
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
    public interface ICCureFenlemexTag : IObject, IDataServiceObject, IImportableEntity, IImportable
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
		/// Unlike every other property in this interface, this one is get-only, so any change to it
		/// must come from the implementation.
		/// </summary>
		global::Fenlemex.Common.Definitions.FenlemexTagMonitorState MonitorState { get; }
		string TagID { get; set; }
		/// <summary>
		/// LastLocationID and LastLocationName are separate settable strings, and nothing here
		/// keeps them consistent with each other.
		/// </summary>
		string LastLocationID { get; set; }
		string LastLocationName { get; set; }
		global::Fenlemex.Common.Definitions.FenlemexButtonState ButtonState { get; set; }
	
    }
}
