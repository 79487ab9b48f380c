/*
 * Publishes two callable methods, GetVerbs and GetJournalToAlertMaps, to the host framework, and
 * describes four device types to it. PublishEventsAndMethods builds a publication DataSet with one
 * row per method, registers a handler for each, then publishes; Shutdown unregisters the same two
 * handlers. GetVerbs reads the context and selection from its argument DataSet and returns verbs
 * whose handlers pass the work to GuiStaticLibrary routines. UITypeNames maps each type and verb
 * name to an assembly and class, and AddInInfo describes the add-in itself. ContextMenuCollection,
 * one of those classes, turns the verbs fetched through GuiStaticLibrary into WPF menu items split
 * into groups by separators.
 */
using System.Reflection;
using TORLEVO.Enterprise.Client.Framework.Interfaces;
using TORLEVO.Enterprise.Client.Framework;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Data;
using TORLEVO.Enterprise.Client.Framework.AddIn;
using TORLEVO.Enterprise.Client.Core.Misc;
using LanneDex.CrossFire.Common.DataServiceLayer;
using Fenlemex.Victor.Objects;
using System.AddIn;
using Fenlemex.Common.Definitions;

namespace Fenlemex.Victor.Client
{
	/// <summary>
	/// The AddIn attribute uses the name FenlemexAddIn, the same literal used in the method rows,
	/// handler registrations, verbs, AddInInfo and ContextMenuCollection.
	/// </summary>
	[AddIn("FenlemexAddIn")]
	public class FenlemexAddIn : AddInBase
	{
    /// <summary>
    /// Handlers are registered before the publication is passed on, so both published methods
    /// already have handlers when the publication is handed over.
    /// </summary>
    public override void PublishEventsAndMethods()
    {
      DataSet publication = Utilities.CreatePublication(base.InstanceId);

      DataTable methodTable = publication.Tables["Methods"];
      DataRowCollection methodRows = methodTable.Rows;

      // Each row holds the add-in name, the method name, comma-separated argument directions,
      // argument types and argument names, then a description. The three lists line up by
      // position, so for GetVerbs Context, Datatype, Instance and ExecuteVerb are inputs and Verbs
      // is the output.
      methodRows.Add(new object[]
      {
        "FenlemexAddIn", "GetVerbs", "in,in,in,in,out", "string,string,CoreDSO[],string,List<AddInVerb>", "Context,Datatype,Instance,ExecuteVerb,Verbs",
        "Retrieve this addins list of supported verbs."   // Description
      });

      // Both arguments are outputs only; GetJournalToAlertMaps writes AlertSourceType and
      // JournalToAlertMap and reads nothing from the incoming DataSet.
      methodRows.Add(new object[] 
      { 
        "FenlemexAddIn", "GetJournalToAlertMaps", "out,out", 
        "Type[],Dictionary<string, EnumInfo[]>[]", 
        "AlertSourceType,JournalToAlertMap",
        "get the datatypes and the Alert Messages that it supports" 
      });

      // client method definitions
      RegisterMethodHandler("FenlemexAddIn", "GetVerbs", new TORLEVOMethodHandler(GetVerbs));
      RegisterMethodHandler("FenlemexAddIn", "GetJournalToAlertMaps", new TORLEVOMethodHandler(GetJournalToAlertMaps));

      PublishEventsAndMethods(InstanceId, publication);
    }




    #region TORLEVO Methods


    /// <summary>
    /// Return the list of AddInVerb objects based on this addin.
    /// </summary>
    public DataSet GetVerbs(DataSet methodArgs)
    {
      // Each verb is tagged with this literal add-in name.
      string addInName = "FenlemexAddIn";
      // When Datatype is absent it defaults to the full name of FenlemexELCLite, so a call without
      // it yields verbs for that type.
      string dataType = Utilities.GetArgValue<string>(methodArgs, "Datatype", typeof(FenlemexELCLite).FullName);
      // Context defaults to ContextMenu. Enum.Parse as called here is case-sensitive and throws
      // ArgumentException for a string that names no VerbContext member.
      string stringContext = Utilities.GetArgValue<string>(methodArgs, "Context",  VerbContext.ContextMenu.ToString());
      VerbContext context = (VerbContext)Enum.Parse(typeof(VerbContext), stringContext);
      // The as cast leaves instances null when Instance is missing or holds anything other than a
      // CoreDSO array.
      CoreDSO[] instances = Utilities.GetArgValue<object>(methodArgs, "Instance",  null) as CoreDSO[];
      // isMultiSelection is true only for a selection of two or more objects. A single selection or
      // a null Instance leaves it false, so Edit is offered only when exactly one object, or none,
      // is selected.
      bool isMultiSelection = instances != null && instances.Length > 1;

      List<AddInVerb> verbs = new List<AddInVerb>();

      // ContextMenu and LiveGrid get the same five verbs, each with a null image and a null
      // handler. A context outside the three branches returns an empty Verbs list.
      if (context == VerbContext.ContextMenu || context == VerbContext.LiveGrid)
      {
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyCreate", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("LanneDex.CrossFire.Common.Core.DenyCreate"),  null, 0, true, null));
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyRead", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("LanneDex.CrossFire.Common.Core.DenyRead"),  null, 0, true, null));
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyUpdate", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("LanneDex.CrossFire.Common.Core.DenyUpdate"), null, 0, true, null));
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyDelete", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("LanneDex.CrossFire.Common.Core.DenyDelete"), null, 0, true, null));
        // DenyFindInMap is used as key and resource name without the
        // LanneDex.CrossFire.Common.Core prefix that the other four carry.
        verbs.Add(new AddInVerb(addInName, dataType, instances, "DenyFindInMap", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("DenyFindInMap"), null, 0, true, null));
      }
      else if (context == VerbContext.Toolbar)
      {
        System.Windows.Controls.Image newImage = null;
        System.Windows.Controls.Image showAllImage = null;
        // Both toolbar images are fetched at GuiStaticLibrary's small icon size.
        newImage = TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceImage("_5_Device_Main_icon_New_design", GuiStaticLibrary.SmallIconSize);
        showAllImage = TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceImage("_5_Device_Main_icon_Show_All_design", GuiStaticLibrary.SmallIconSize);

        // The toolbar verbs reuse the DenyCreate and DenyRead keys but take their display text
        // from the New and ShowAll resources. ShowAll passes 1 where New passes 0.
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyCreate", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("New"), newImage, 0, true, ExecuteVerb_New));
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyRead", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("ShowAll"), showAllImage, 1, true, ExecuteVerb_ShowAll));
      }
      else if (context == VerbContext.GUI)
      {
        System.Windows.Controls.Image editImage = null;
        System.Windows.Controls.Image deleteImage = null;
        editImage = TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceImage("_5_Device_Main_icon_Edit_design", GuiStaticLibrary.SmallIconSize);
        deleteImage = TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceImage("_5_Device_Main_icon_Delete_design", GuiStaticLibrary.SmallIconSize);

        if (!isMultiSelection)
        {
          verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyUpdate", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("Edit"), editImage, 0, true, ExecuteVerb_Edit));
        }
        // Delete is added for any selection size, including a multiple selection where Edit is
        // left out.
        verbs.Add(new AddInVerb(addInName, dataType, instances, "LanneDex.CrossFire.Common.Core.DenyDelete", TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString("Delete"), deleteImage, 0, true, ExecuteVerb_Delete));
      }

      // The list is written back under Verbs, the name declared as output in the publication, and
      // the same DataSet is returned to the caller.
      Utilities.SetArgValue(ref methodArgs, "Verbs", verbs);
      return methodArgs;
    }
    #endregion

    #region VerbHandlers

		/// <summary>
		/// Handles the New Verb syncronously
		/// </summary>
		/// <returns>Success of the execution of the verb.</returns>
		private bool ExecuteVerb_New(object sender, EventArgs e)
		{
			// The sender is expected to be the AddInVerb itself; for any other sender the as cast
			// passes null on to ProcessNewVerb.
			return GuiStaticLibrary.ProcessNewVerb(sender as AddInVerb, this.HostSystem);
		}

		/// <summary>
		/// Handles the Edit Verb syncronously
		/// </summary>
		/// <returns>Success of the execution of the verb.</returns>
		private bool ExecuteVerb_Edit(object sender, EventArgs e)
		{
			return GuiStaticLibrary.ProcessEditVerb(sender as AddInVerb, this.HostSystem);
		}

		/// <summary>
		/// Handles the Delete Verb syncronously
		/// </summary>
		/// <returns>Success of the execution of the verb.</returns>
		private bool ExecuteVerb_Delete(object sender, EventArgs e)
		{
			// Unlike New, Edit and ShowAll, Delete is processed without passing the host system.
			return GuiStaticLibrary.ProcessDeleteVerb((sender as AddInVerb));
		}

    /// <summary>
    /// Handles the ShowAll Verb syncronously
    /// </summary>
    /// <returns>Success of the execution of the verb.</returns>
    private bool ExecuteVerb_ShowAll(object sender, EventArgs e)
    {
      return GuiStaticLibrary.ProcessShowAllVerb(sender as AddInVerb, HostSystem);
    }

    private bool ExecuteVerb_View(object sender, EventArgs e)
    {
      return GuiStaticLibrary.ProcessViewVerb(sender as AddInVerb, this.HostSystem);
    }

		#endregion

    #region Startup/Shutdown
		/// <summary>
		/// Startup has no work to do; handler registration happens in PublishEventsAndMethods.
		/// </summary>
		public override void Startup()
		{
		}

		public override void Shutdown()
		{
      // Both method handlers registered at publish time are unregistered here.
      UnregisterMethodHandler("FenlemexAddIn", "GetVerbs", new TORLEVOMethodHandler(GetVerbs));
      // New delegate instances over the same methods of this object compare equal to the ones
      // registered earlier under .NET delegate equality.
      UnregisterMethodHandler("FenlemexAddIn", "GetJournalToAlertMaps", new TORLEVOMethodHandler(GetJournalToAlertMaps));
		}
		#endregion

		#region Properties

    /// <summary>
    /// Each row binds a type name and a verb name to an assembly path and a class name, and every
    /// row points at this executing assembly's location.
    /// </summary>
    public override DataSet UITypeNames
    {
      get
      {
        // GenerateArgs creates the DataSet with its first table and first row; later rows are
        // appended to that table through Tables[0]. Editor classes are named by string literal,
        // the others through typeof.
        DataSet data = Utilities.GenerateArgs(
          "Type",           typeof(FenlemexELCLite).FullName,
          "Verb",           "Edit",
          "Assembly",       Assembly.GetExecutingAssembly().Location,
          "Class",          "Fenlemex.Victor.Client.FenlemexELCEditor");

        DataTable table = data.Tables[0];

        // Only FenlemexELCLite gets a Toolbar row; the IRReceiver, LFExciter and Tag types each
        // get Edit, ContextMenu and ClassImage rows.
        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexELCLite).FullName,
          "Verb",           "Toolbar",
          "Assembly",       Assembly.GetExecutingAssembly().Location,
          "Class",          typeof(RibbonBarElements).FullName);
        
        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexELCLite).FullName,
          "Verb",           "ContextMenu",
          "Assembly",       Assembly.GetExecutingAssembly().Location, 
          "Class",          typeof(ContextMenuCollection).FullName);

        // For these non-generic types ToString returns the same full name as FullName, so
        // ClassImage rows key the same type string as the other rows.
        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexELCLite).ToString(),
          "Verb",           "ClassImage",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(FenlemexELCClassImage).FullName);


        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexIRReceiverLite).FullName,
          "Verb",           "Edit",
          "Assembly",       Assembly.GetExecutingAssembly().Location,
          "Class",          "Fenlemex.Victor.Client.FenlemexIRReceiverEditor");

        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexIRReceiverLite).FullName,
          "Verb",           "ContextMenu",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(ContextMenuCollection).FullName);

        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexIRReceiverLite).ToString(),
          "Verb",           "ClassImage",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(FenlemexIRReceiverClassImage).FullName);


		    Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexLFExciterLite).FullName,
          "Verb",           "Edit",
          "Assembly",       Assembly.GetExecutingAssembly().Location,
          "Class",          "Fenlemex.Victor.Client.FenlemexLFExciterEditor");

		    Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexLFExciterLite).FullName,
          "Verb",           "ContextMenu",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(ContextMenuCollection).FullName);

		    Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexLFExciterLite).ToString(),
          "Verb",           "ClassImage",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(FenlemexLFExciterClassImage).FullName);


		    Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexTagLite).FullName,
          "Verb",           "Edit",
          "Assembly",       Assembly.GetExecutingAssembly().Location,
          "Class",          "Fenlemex.Victor.Client.FenlemexTagEditor");

		    Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexTagLite).FullName,
          "Verb",           "ContextMenu",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(ContextMenuCollection).FullName);

        Utilities.AddRowToTable(ref table,
          "Type",           typeof(FenlemexTagLite).ToString(),
          "Verb",           "ClassImage",
          "Assembly",       Assembly.GetExecutingAssembly().Location,  
          "Class",          typeof(FenlemexTagClassImage).FullName);
        return data;
      }
    }

    public override DataSet AddInInfo
    {
      get
      {
        // The display name is read from the add-in's local resources by key, so it follows their
        // localisation.
        string displayName = base.LocalResources["FenlemexAddInString_AddInDisplayName"];


        DataSet returnSet = new DataSet("AddInInfo");
        // The invariant culture keeps the DataSet's locale-dependent formatting independent of the
        // user's culture.
        returnSet.Locale = CultureInfo.InvariantCulture;

        // The table name includes the instance id, so each instance of this multi-instance add-in
        // gets its own name; an instance id of 7 gives FenlemexAddIn.7.
        string tableName = "FenlemexAddIn." + this.InstanceId;
        // The four Role lists are parallel to TypeList by position: all four types share one tab
        // key and one group key and each has its own icon key, so adding a type means adding an
        // entry to every list.
        DataTable addInTable = Utilities.GenerateTable(tableName,
            "AddInName", "FenlemexAddIn",
            "AddInInstance", InstanceId,
            "DisplayName", displayName,
            "TypeList", new Type[] { typeof(FenlemexELCLite), typeof(FenlemexIRReceiverLite), typeof(FenlemexLFExciterLite), typeof(FenlemexTagLite) },
            "MultiInstance", true,
            "Unloadable", true,
            "IsHost", false,
            "IsGUI", true,
            "GUIPosition", "",

            "HasVerbs", true,
            "RoleBaseTypeList", new Type[] { typeof(FenlemexELCLite), typeof(FenlemexIRReceiverLite), typeof(FenlemexLFExciterLite), typeof(FenlemexTagLite) },
            "RoleTabTypeList", new string[] { "FenlemexAddInString_GroupTab", "FenlemexAddInString_GroupTab", "FenlemexAddInString_GroupTab", "FenlemexAddInString_GroupTab" },
            "RoleGroupTypeList", new string[] { "FenlemexAddInString_GroupName", "FenlemexAddInString_GroupName", "FenlemexAddInString_GroupName", "FenlemexAddInString_GroupName" },
            "RoleIconTypeList", new string[] { "FenlemexAddInImage_FenlemexELC", "FenlemexAddInImage_FenlemexIRReceiver", "FenlemexAddInImage_FenlemexLFExciter", "FenlemexAddInImage_FenlemexTag" }
            );
        returnSet.Tables.Add(addInTable);
        return returnSet;
      }
    }

    /// <summary>
    /// This function gets the Alert Maps (and translation maps.)  
    /// </summary>
    public DataSet GetJournalToAlertMaps(DataSet methodArgs)
    {
      // Only the LFExciter and Tag types are declared as alert sources.
      Type[] alertSourceTypes = {typeof(FenlemexLFExciterLite), typeof(FenlemexTagLite)};

      // Both maps use the same journal message name as key. This first map lists only the True
      // value of FenlemexTagDetectedState; the second carries translations for the Unknown,
      // Button1 and Button2 values of FenlemexButtonState.
      Dictionary<string, EnumInfo[]> journal2AlertMap = new Dictionary<string, EnumInfo[]>()
      {
        {
          "Fenlemex.Victor.Journal.Message.VictorFenlemexJournal", new EnumInfo[] // journal
          {
            new EnumInfo()
            {
              // EnumValueNames and TranslatedEnumValueNames pair up by position, so the two arrays
              // must stay the same length and order.
              EnumType = typeof(FenlemexTagDetectedState),
              TranslatedEnumTypeName = TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString(typeof(FenlemexTagDetectedState).FullName),
              EnumValueNames = new string[] { "True" },
              TranslatedEnumValueNames = new string[] { LanneDex.NextGen.AccessMisc.AccessMisc.GetSecurityObjectDefinitionResourceName(typeof(FenlemexTagDetectedState), FenlemexTagDetectedState.True) },
              InheritTimeZoneFromParent = true
            }
          }
        }
      };

      Dictionary<string, EnumInfo[]> journal2TranslatedMessages = new Dictionary<string, EnumInfo[]>()
      {
        {
          "Fenlemex.Victor.Journal.Message.VictorFenlemexJournal", new EnumInfo[] // journal
          {
            new EnumInfo()
            {
              EnumType = typeof(FenlemexButtonState),
              TranslatedEnumTypeName = TORLEVO.Enterprise.Client.Framework.ManagedResources.FindResourceString(typeof(FenlemexButtonState).FullName),
              EnumValueNames = new string[] { FenlemexButtonState.Unknown.ToString(), FenlemexButtonState.Button1.ToString(), FenlemexButtonState.Button2.ToString() },
              TranslatedEnumValueNames = new string[]
              {
                LanneDex.NextGen.AccessMisc.AccessMisc.GetSecurityObjectDefinitionResourceName(typeof(FenlemexButtonState), FenlemexButtonState.Unknown),
                LanneDex.NextGen.AccessMisc.AccessMisc.GetSecurityObjectDefinitionResourceName(typeof(FenlemexButtonState), FenlemexButtonState.Button1),
                LanneDex.NextGen.AccessMisc.AccessMisc.GetSecurityObjectDefinitionResourceName(typeof(FenlemexButtonState), FenlemexButtonState.Button2)
              },
              InheritTimeZoneFromParent = true
            }
          }
        }
      };


      Utilities.SetArgValue(ref methodArgs, "AlertSourceType", alertSourceTypes);
      // The output array holds the alert map at index 0 and the translated-message map at index 1.
      Utilities.SetArgValue(ref methodArgs, "JournalToAlertMap", new Dictionary<string, EnumInfo[]>[] {journal2AlertMap, journal2TranslatedMessages});

      return methodArgs;
    }
    #endregion
	}


	/// <summary>
	/// UITypeNames names this class for the ContextMenu verb of all four device types.
	/// </summary>
	public class ContextMenuCollection : System.Windows.Controls.ContextMenu, TORLEVO.Enterprise.Client.Framework.Interfaces.ISystemClient
	{
		public ContextMenuCollection()
			: base()
		{
		}

		#region TORLEVOCore interface functions

		public string InstanceId { get; private set; }

		public void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
		{
			_appServices = appServices;
			InstanceId = uniqueInstance;

			// Verbs are fetched under the same add-in name used by FenlemexAddIn, and items are
			// added in the order returned.
			List<AddInVerb> verbs = GuiStaticLibrary.GetListVerbsForContextMenu(appServices, optionalArgs, "FenlemexAddIn");

			// A separator is added only when the group number rises. With verbs in groups 0, 0, 1
			// the loop adds two items, a separator, then the third item; no separator precedes
			// group 0, and a drop to a lower group adds none.
			int currentGroup = 0;
			foreach (AddInVerb verb in verbs)
			{
				if (verb.GroupNumber > currentGroup)
				{
					this.Items.Add(new System.Windows.Controls.Separator());
					currentGroup = verb.GroupNumber;
				}

				System.Windows.Controls.MenuItem item = new System.Windows.Controls.MenuItem();
				item.Header = verb.DisplayName;
				item.Icon = verb.Icon;
				// The enabled state is computed once, while the menu is built, from the verb's
				// CanExecute with the given services.
				item.IsEnabled = verb.CanExecute(appServices);
				// A click runs the verb's own Execute handler directly, and Tag keeps the verb
				// reachable from the menu item.
				item.Click += verb.Execute;
				item.Tag = verb;

				this.Items.Add(item);
			}
		}

		public void Shutdown()
		{
		}

		public void Startup()
		{
		}
		#endregion

		/// <summary>
		/// Set in Initialize; the menu-building loop uses the appServices parameter rather than
		/// this field.
		/// </summary>
		private IAppServices _appServices = null;
	}
}
