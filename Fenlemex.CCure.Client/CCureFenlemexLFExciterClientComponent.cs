/*
 * Links the CCureFenlemexLFExciter object type to the client framework. The attribute sets the
 * default edit verb and icon names, and the edit UI property supplies the edit control. Executor
 * registration drops the view actions, and StateImage picks the picture for an exciter's monitor
 * state, asking the base lookup first and then using the bundled resources.
 */
#region

using System.Drawing;
using System.Windows.Forms;
using Fenlemex.Common.Definitions;
using Fenlemex.CCure.Client.Properties;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Client.Core;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;

#endregion

namespace Fenlemex.CCure.Client
{
  [ClientComponent(typeof (CCureFenlemexLFExciter), DefaultVerb = "LanneDex.CrossFire.Client.ClientComponentsFramework.EditExecutor", IconResourceName = "FenlemexLFExciter", ImageResourceName = "FenlemexLFExciter_Unknown")]
  public sealed class CCureFenlemexLFExciterClientComponent : PlatformClientComponent
  {
    #region Constructors

    public CCureFenlemexLFExciterClientComponent()
    {
    }

    #endregion

    #region Public Properties

    /// <summary>
    ///   Client Component Edit UI.
    /// </summary>
    [ClientComponentEditUI]
    public Control ClientComponentEditUI
    {
      // A new control is built on every read, so no two callers share one instance.
      get { return new CCureFenlemexLFExciterEditControl(); }
    }
    #endregion

    #region Overrides

    public override void RegisterExecutors()
    {
      // Called first so that the Remove calls below act on the full inherited executor set.
      base.RegisterExecutors();
      Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.PopupViewExecutor");
      Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.ViewCurrentTabExecutor");
      Executors.Remove("LanneDex.CrossFire.Client.ClientComponentsFramework.ViewExecutor");
    }

    /// <summary>
    ///   Returns the Component state image.
    /// </summary>
    /// <param name="stateEnumValue"> Selected state enumeration value. </param>
    /// <param name="defaults"> Defines whether or not the default images should be returned. </param>
    /// <returns> Image if any. </returns>
    public override Image StateImage(int stateEnumValue, bool defaults)
    {
      if (!defaults)
      {
        // With no selection or several selected objects, the value passed in is kept. For one
        // exciter, its current MonitorState replaces it, so an exciter in TagDetected gets the
        // TagDetected image whatever value was passed.
        if (DataObjects.Count == 1)
        {
          var exciter = DataObjects[0] as CCureFenlemexLFExciter;
          if (exciter != null)
            stateEnumValue = (int)exciter.MonitorState;
        }

        var image = base.StateImage(stateEnumValue, defaults);
        if (image != null)
          return image;
      }

      try
      {
        // Reached when defaults is true or the base returned null; states other than these four
        // return null.
        switch ((FenlemexLFMonitorState)stateEnumValue)
        {
          case FenlemexLFMonitorState.TagDetected:
            return Resources.FenlemexLFExciter_TagDetected;
          case FenlemexLFMonitorState.Button1:
            return Resources.FenlemexLFExciter_Button1;
          case FenlemexLFMonitorState.Button2:
            return Resources.FenlemexLFExciter_Button2;
          case FenlemexLFMonitorState.Unknown:
            return Resources.FenlemexLFExciter_Unknown;
        }
      }
      catch
      {
      }

      return null;
    }

    #endregion
  }
}
