/*
 * Provides client behaviour for CCureFenlemexIRReceiver objects. The edit control is the entry
 * point, and the three view executors are removed after base registration. Export and
 * find-in-audit-log executors are registered at most once each. State images come from the base
 * class first, using the monitor state of a lone selected receiver. When the base class has no
 * image, or defaults are requested, a local switch maps known states to embedded resources.
 */
using Fenlemex.Common.Definitions;
using Fenlemex.CCure.Client.Properties;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.Core;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;

namespace Fenlemex.CCure.Client
{
	[LanneDex.CrossFire.Client.Core.ClientComponentAttribute(typeof(CCureFenlemexIRReceiver), DefaultVerb = "LanneDex.CrossFire.Client.ClientComponentsFramework.EditExecutor", IconResourceName = "FenlemexIRReceiver", ImageResourceName = "FenlemexIRReceiver_Unknown")]
	public sealed class CCureFenlemexIRReceiverClientComponent : PlatformClientComponent
	{
		[ClientComponentEditUI]
		public Control ClientComponentEditUI
		{
			// Each call returns a freshly constructed edit control.
			get
			{
				return new CCureFenlemexIRReceiverEditControl();
			}
		}

		public CCureFenlemexIRReceiverClientComponent ()
		{
		}

		public override void RegisterExecutors()
		{
			// The removals depend on base registration having already filled the executor
			// collection.
			base.RegisterExecutors();
			base.Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.PopupViewExecutor");
			base.Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.ViewCurrentTabExecutor");
			base.Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.ViewExecutor");
		}

		protected override void RegisterAdvancedExecutors(bool separator)
		{
			if (!base.Executors.Contains(ExportSelectionExecutor.MenuID))
			{
				base.Executors.Add(ExportSelectionExecutor.MenuID, new ExportSelectionExecutor());
			}
			// The Contains check stops a second registration of the same menu ID when this method
			// runs again.
			if (!base.Executors.Contains(FindInAuditLogExecutor.MenuID))
			{
				base.Executors.Add(FindInAuditLogExecutor.MenuID, new FindInAuditLogExecutor(separator));
				return;
			}
		}

		public override Image StateImage(int stateEnumValue, bool defaults)
		{
			Image image = null;
			if (!defaults)
			{
				// For example, with two receivers selected, the incoming stateEnumValue is passed
				// through unchanged.
				if (base.DataObjects.Count == 1)
				{
					CCureFenlemexIRReceiver item = base.DataObjects[0] as CCureFenlemexIRReceiver;
					if (item != null)
					{
						stateEnumValue = (int)item.MonitorState;
					}
				}
				image = base.StateImage(stateEnumValue, defaults);
				if (image != null)
				{
					return image;
				}
			}
			// This branch runs when defaults is true, or when the base class returned no image.
			if (image == null || defaults)
			{
				try
				{
					switch ((FenlemexIRMonitorState)stateEnumValue)
					{
						case FenlemexIRMonitorState.Unknown:
						{
							return Resources.FenlemexIRReceiver_Unknown;
						}
						case FenlemexIRMonitorState.Alert:
						{
							return Resources.FenlemexIRReceiver_Button1;
						}
						case FenlemexIRMonitorState.Locked:
						{
							return Resources.FenlemexIRReceiver_Button2;
						}
					}
				}
				catch
				{
				}
			}
			// Null means the state was not one of the three mapped values, or loading a resource
			// threw.
			return null;
		}
	}
}
