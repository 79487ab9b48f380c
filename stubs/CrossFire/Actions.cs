// Stand-in for the platform's actions (LanneDex.CrossFire.Common.Actions): the action an action
// item runs and the item's interface. Not the platform's code; written from its callers here.
using LanneDex.CrossFire.Common.Actions;

namespace LanneDex.CrossFire.Common.Actions
{
    /// <summary>An action configured for an object, as the clients' trigger grids see it.</summary>
    public interface IActionItem
    {
        bool MarkForDeletion { get; }

        object ActionObject { get; }
    }

    /// <summary>The action that activates an event.</summary>
    public class ActivateEvent
    {
    }
}

namespace LanneDex.CrossFire.Common.Objects
{
    public partial class ActionItem : IActionItem
    {
        /// <summary>Set when the user removed the item and it is deleted on the next save.</summary>
        public bool MarkForDeletion { get; set; }

        public object ActionObject { get; set; }
    }
}
