/*
 * Describes the "Fenlemex" navigation pane: its name, its icon, the four object types it can list
 * and which type is active. ActiveType starts as the ELC type and can be changed by whoever hosts
 * the pane. Quick find is switched on and the search builder is off.
 */
namespace Fenlemex.CCure.Client {

    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using LanneDex.CrossFire.Client.NavigationFramework;
    using LanneDex.NextGen.Fenlemex.Common.Objects;

	public class CCureNavPane : INavigationPane, IPane {
        private Type _activeType = typeof(LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexELC);
        public CCureNavPane() {
        }

        public string PaneName {
            get {
                return "Fenlemex";
            }
        }

        public System.Drawing.Image PaneIcon {
            get {
                // The icon resource is converted to an Image on every read. The as cast yields
                // null if the conversion does not produce an Image.
                System.ComponentModel.TypeConverter conv = new System.Drawing.IconConverter();
                return conv.ConvertTo(Properties.Resources.FenlemexNavPane, typeof(System.Drawing.Image)) as System.Drawing.Image;
            }
        }

        public System.Type ActiveType {
            get {
                return this._activeType;
            }
            set {
                this._activeType = value;
            }
        }

        public bool QuickFind {
            get {
                return true;
            }
        }

        public bool SearchBuilder {
            get {
                return false;
            }
        }

        public System.Collections.Generic.ICollection<System.Type> SupportedTypes {
            get {
                // A fresh list is built on each read, so a caller that changes the returned
                // collection does not change what the pane reports next time.
                System.Collections.Generic.IList<System.Type> types = new List<Type>();
                types.Add(typeof(LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexELC));
                types.Add(typeof(LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexIRReceiver));
                types.Add(typeof(LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexLFExciter));
                types.Add(typeof(LanneDex.NextGen.Fenlemex.Common.Objects.CCureFenlemexTag));
                return types;
            }
        }
    }
}
