// Stand-in for the platform's control library (LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary),
// the client actions and the navigation framework. Not the platform's code; written from its callers here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using LanneDex.CrossFire.Common.DataServiceLayer;

namespace LanneDex.CrossFire.Client.ClientComponentsFramework.ControlLibrary
{
    public class TextBox : System.Windows.Forms.TextBox
    {
    }

    /// <summary>The trigger grid of an object: keeps its settings.</summary>
    public class ActionControl : Control
    {
        public ActionFilterTypes ActionFilterType { get; set; }

        public bool EnablePropertyValueColumns { get; set; }

        public bool EnableScheduleColumn { get; set; }

        public bool Resettable { get; set; }

        public IDataServiceObject DataObject { get; set; }

        public List<string> ValidProperties { get; set; }

        public void AddActionConstraint(Type actionType, bool allowed, string propertyName, object[] propertyValues, bool negate)
        {
        }
    }
}

namespace LanneDex.CrossFire.Client.Actions
{
    /// <summary>The client's action that activates an event.</summary>
    public class ActivateEvent
    {
    }
}

namespace LanneDex.CrossFire.Client.NavigationFramework
{
    public interface IPane
    {
        string PaneName { get; }

        Image PaneIcon { get; }
    }

    /// <summary>A pane of the host's navigator listing the objects of its types.</summary>
    public interface INavigationPane
    {
        Type ActiveType { get; set; }

        bool QuickFind { get; }

        bool SearchBuilder { get; }

        ICollection<Type> SupportedTypes { get; }
    }
}

// A namespace the edit controls import without naming a type of it.
namespace LanneDex.NextGen.Common.Definitions { internal static class NamespaceMarker { } }
