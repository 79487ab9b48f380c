/*
 * Sets up the client component for CCureFenlemexTag objects, with editing as the default verb. It
 * supplies an edit control, takes three view executors out of the base set, and picks a state
 * icon. StateImage first asks the base class for an image, using the tag's monitor state when
 * exactly one tag is selected. If that returns nothing, or defaults are requested, it falls back
 * to bundled images for three monitor states.
 */
namespace Fenlemex.CCure.Client {
    using System.Windows.Forms;
    using LanneDex.CrossFire.Client.ClientComponentsFramework;
    using LanneDex.CrossFire.Client.Core;
    using LanneDex.NextGen.Fenlemex.Common.Objects;

	[ClientComponentAttribute(typeof(LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexTag), DefaultVerb = "LanneDex.CrossFire.Client.ClientComponentsFramework.EditExecutor", IconResourceName = "FenlemexTag", ImageResourceName = "FenlemexTag_Unknown")]
    public sealed class CCureFenlemexTagClientComponent : PlatformClientComponent {
        public CCureFenlemexTagClientComponent() {
        }

        [ClientComponentEditUIAttribute()]
        public Control ClientComponentEditUI {
            get {
                // A new edit control is built on every read of this property, so each caller gets
                // its own instance.
                return new CCureFenlemexTagEditControl();
            }
        }

        public override void RegisterExecutors() {
            // The base registration runs first so the removals below act on the executors it adds.
            base.RegisterExecutors();
            this.Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.PopupViewExecutor");
            this.Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.ViewCurrentTabExecutor");
            this.Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.ViewExecutor");
        }

        public override System.Drawing.Image StateImage(int stateEnumValue, bool defaults) {
            System.Drawing.Image image = null;
            if (!defaults) {
                // The caller's state value is replaced only when exactly one data object is
                // selected and it is a tag; with zero or several objects, the passed value is used
                // as is.
                if (this.DataObjects.Count == 1) {
                    LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexTag tag = this.DataObjects[0] as LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexTag;
                    if (tag != null) {
                        stateEnumValue = (int)tag.MonitorState;
                    }
                }
                image = base.StateImage(stateEnumValue, defaults);
                if (image != null) {
                    return image;
                }
            }
            // This branch is reached when defaults is true or the base returned null. The state
            // maps to an embedded image, e.g. ButtonHolder2 gives FenlemexTag_Button2.
            if (defaults || image == null) {
                try {
                    switch ((Common.Definitions.FenlemexTagMonitorState)stateEnumValue) {
                            
                        case Common.Definitions.FenlemexTagMonitorState.NotAvailable:
                            return Properties.Resources.FenlemexTag_Unknown;
                            
                        case Common.Definitions.FenlemexTagMonitorState.ButtonHolder1:
                            return Properties.Resources.FenlemexTag_Button1;
                            
                        case Common.Definitions.FenlemexTagMonitorState.ButtonHolder2:
                            return Properties.Resources.FenlemexTag_Button2;
                    }
                }
                catch {
                }
            }
            // Any state not matched above, or an exception thrown during the lookup, yields null.
            return null;
        }
    }
}
