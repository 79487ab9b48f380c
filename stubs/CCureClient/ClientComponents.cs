// Stand-in for the platform's administration client framework (LanneDex.CrossFire.Client.Core and
// LanneDex.CrossFire.Client.ClientComponentsFramework): the client component base class, its
// attributes and executors, and the contracts between an edit control and the host's edit form.
// Not the platform's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace LanneDex.CrossFire.Client.Core
{
    /// <summary>Marks a client component and names the object type it handles.</summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class ClientComponentAttribute : Attribute
    {
        public ClientComponentAttribute(Type objectType)
        {
            ObjectType = objectType;
        }

        public Type ObjectType { get; private set; }

        /// <summary>The full type name of the executor run when an object is opened.</summary>
        public string DefaultVerb { get; set; }

        public string IconResourceName { get; set; }

        public string ImageResourceName { get; set; }
    }
}

namespace LanneDex.CrossFire.Client.ClientComponentsFramework
{
    /// <summary>Marks the property that builds the edit control of a client component.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ClientComponentEditUIAttribute : Attribute
    {
    }

    /// <summary>A command of a client component, kept in its Executors under its menu ID.</summary>
    public abstract class Executor
    {
    }

    public class EditExecutor : Executor
    {
    }

    public class ViewExecutor : Executor
    {
    }

    public class PopupViewExecutor : Executor
    {
    }

    public class ViewCurrentTabExecutor : Executor
    {
    }

    public class ExportSelectionExecutor : Executor
    {
        public static readonly string MenuID = typeof(ExportSelectionExecutor).FullName;
    }

    public class FindInAuditLogExecutor : Executor
    {
        public static readonly string MenuID = typeof(FindInAuditLogExecutor).FullName;

        public FindInAuditLogExecutor(bool separator)
        {
        }
    }

    /// <summary>The client side of an object type: its commands, its state images and the selected objects.</summary>
    public abstract class PlatformClientComponent
    {
        private readonly OrderedDictionary _executors = new OrderedDictionary();
        private readonly List<IDataServiceObject> _dataObjects = new List<IDataServiceObject>();

        /// <summary>The executors by menu ID (the executor's full type name).</summary>
        public OrderedDictionary Executors
        {
            get { return _executors; }
        }

        /// <summary>The objects selected in the host.</summary>
        public List<IDataServiceObject> DataObjects
        {
            get { return _dataObjects; }
        }

        /// <summary>Registers the edit and view executors, then the advanced ones.</summary>
        public virtual void RegisterExecutors()
        {
            foreach (Executor executor in new Executor[] { new EditExecutor(), new ViewExecutor(), new PopupViewExecutor(), new ViewCurrentTabExecutor() })
            {
                Executors[executor.GetType().FullName] = executor;
            }
            RegisterAdvancedExecutors(true);
        }

        protected virtual void RegisterAdvancedExecutors(bool separator)
        {
        }

        /// <summary>The image an operator chose for a state; the stand-in keeps none, so components use their own.</summary>
        public virtual Image StateImage(int stateEnumValue, bool defaults)
        {
            return null;
        }
    }

    /// <summary>The action categories an action control offers.</summary>
    [Flags]
    public enum ActionFilterTypes
    {
        AllActions = 0xFFFF,
        ActionFilterTypesAllBitSet = AllActions,
        All = AllActions,
    }

    public class ClientComponentFormBehavior
    {
        public bool PartitionEnabled { get; set; }
    }

    public class SaveObjectEventArgs : EventArgs
    {
        public SaveObjectEventArgs(IDataServiceObject dataObject)
        {
            DataObject = dataObject;
            CancelArgs = new CancelEventArgs();
        }

        public IDataServiceObject DataObject { get; private set; }

        public CancelEventArgs CancelArgs { get; private set; }
    }

    /// <summary>What the host's edit form takes from an edit control.</summary>
    public interface IClientComponentControlBuilder
    {
        ClientComponentFormBehavior Behavior { get; }

        BindingSource ComponentBindingSource { get; }

        ErrorProvider ComponentErrorProvider { get; }

        HelpProvider ComponentHelpProvider { get; }

        ToolTip ComponentToolTip { get; }

        IDataServiceObject DataObject { get; set; }

        string HelpNameSpace { get; }

        string HelpKeyWord { get; }
    }

    /// <summary>What the host's edit form calls when the user saves or cancels.</summary>
    public interface IClientComponentControlEvents
    {
        void Canceled(object sender, EventArgs args);

        void Saved(object sender, SaveObjectEventArgs args);

        void Saving(object sender, SaveObjectEventArgs args);
    }

    /// <summary>A tab the host adds to an edit control's tab control.</summary>
    public interface ICommonTab
    {
        TabPage Page { get; }
    }

    public interface ISupportedCommonTabs
    {
        ICommonTab[] CommonTabs { get; }

        TabControl CrossfireControlTabControl { get; }
    }

    public class StateImagesPage : TabPage, ICommonTab
    {
        public StateImagesPage()
        {
            Name = "tabPageStateImages";
            Text = "State Images";
        }

        public TabPage Page
        {
            get { return this; }
        }
    }
}
