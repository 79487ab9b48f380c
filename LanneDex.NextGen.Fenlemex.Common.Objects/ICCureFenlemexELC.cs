/*
 * Declares the property contract an implementing object must expose on top of the four base
 * interfaces it inherits. Every member is a property, and there are no methods or events of its
 * own.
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
    public interface ICCureFenlemexELC : IObject, IDataServiceObject, IImportableEntity, IImportable
    {
        System.Guid GUID { get; set; }
		int PartitionID { get; set; }
		System.DateTime LastModifiedTime { get; set; }
		int LastModifiedByID { get; set; }
		string Name { get; set; }
		string Description { get; set; }
		bool Enabled { get; set; }
		bool Template { get; set; }
		LanneDex.CrossFire.Common.DataServiceLayer.CommunicationStateEnum CommunicationStatus { get; set; }
		/// <summary>
		/// MonitorState is the only member here without a setter, so code holding this interface
		/// can read it but never assign it.
		/// </summary>
		global::Fenlemex.Common.Definitions.FenlemexELCMonitorState MonitorState { get; }
		/// <summary>
		/// The interface puts no format, range or null rule on these values, so any checks belong
		/// to the implementing class.
		/// </summary>
		string MACAddress { get; set; }
		int PortNumber { get; set; }
		int CommTimeOut { get; set; }
		string LastTagID { get; set; }
		global::Fenlemex.Common.Definitions.FenlemexButtonState ButtonState { get; set; }
	
    }
}
