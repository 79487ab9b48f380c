/*
 * Adds a ribbon tab to the host client holding one group with four drop-down menu buttons, one
 * each for the ELC, IR receiver, LF exciter and tag device types. The host calls Initialize, which
 * stores the application services and instance id, then builds the ribbon and creates an empty
 * command binding list. The ribbon root is published through RibbonElement. Each button stores its
 * device type's full name in Tag. A shared mouse-up handler uses that name to build the button's
 * drop-down on first use; on later clicks it re-evaluates whether each menu item is enabled.
 */
using System.Collections.Generic;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Input;
using Fenlemex.Victor.Objects;
using TORLEVO.Enterprise.Client.Core.DsoSupport;
using TORLEVO.Enterprise.Client.Core.Misc;
using TORLEVO.Enterprise.Client.Framework.Interfaces;
using System.Windows.Controls.Ribbon;
using TORLEVO.Enterprise.Client.Framework;

namespace Fenlemex.Victor.Client
{
    /// <summary>
    /// Acts as both the system client the host initializes and the ribbon add-in that exposes
    /// bindings and a ribbon element.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1711:IdentifiersShouldNotHaveIncorrectSuffix")]
    public class RibbonBarElements : ISystemClient, IRibbonAddin
    {
        #region Horizon Client required methods and properties
        /// <summary>
        /// Read by the mouse-up handler when it builds drop-downs and checks verbs. It must
        /// therefore be set before any button is created.
        /// </summary>
        private IAppServices _appServices = null;
        public string InstanceId
        { get; private set; }

        /// <summary>
        /// The order matters: the services are stored first because CreateRibbonElements calls the
        /// drop-down handler, which needs _appServices.
        /// </summary>
        public void Initialize(IAppServices appServices, string uniqueInstance, DataSet optionalArgs)
        {
            // hold a copy of app services
            _appServices = appServices;
            // save our unique instance id
            InstanceId = uniqueInstance;

            CreateRibbonElements();
            // Runs after the ribbon is built and only replaces bindings with a new empty list.
            WireUpCommands();
        }

        /// <summary>
        /// No work is done at shutdown.
        /// </summary>
        public void Shutdown()
        {
        }

        /// <summary>
        /// No work is done at startup.
        /// </summary>
        public void Startup()
        {
        }
        #endregion

        #region Horizon IRibbonAddin Members

        [SuppressMessage("Microsoft.Design", "CA1002:DoNotExposeGenericLists")]
        [SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly")]
        public List<CommandBinding> bindings { get; set; }
        /// <summary>
        /// Holds the Ribbon root built by CreateRibbonElements.
        /// </summary>
        public DependencyObject RibbonElement { get; set; }

        #endregion

        #region Local methods, etc
        /// <summary>
        /// Shows a message box naming the event source.
        /// </summary>
        public void ExecFenlemexAddInButton(object sender, ExecutedRoutedEventArgs e)
        {
            MessageBox.Show(@"SystemValues command executed by " + e.Source.ToString());
        }

        /// <summary>
        /// Reports the command as always executable.
        /// </summary>
        public void FenlemexAddInButtonCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        /// <summary>
        /// Shared by all four menu buttons. It also works when called directly with null event
        /// args, because it never reads e.
        /// </summary>
        private void ribbonMenuButton_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var rmb = sender as RibbonMenuButton;
            if (rmb != null)
            {
                string tagValue = string.Empty;

                // Tag is converted with "as", so a non-string Tag yields null rather than an
                // exception.
                if (rmb.Tag != null)
                {
                    tagValue = rmb.Tag as string;
                }

                // With no items yet, the drop-down is filled from the "FenlemexAddIn" add-in,
                // using the button's type name to choose which entries it gets.
                if (rmb.Items.Count == 0)
                {
                    GuiStaticLibrary.BuildRibbonDropDown(_appServices, "FenlemexAddIn",
                                                                tagValue, rmb);
                }
                else
                {
                    // Once the items exist, each click only refreshes the enabled state of each
                    // RibbonMenuItem from its verb.
                    foreach (var item in rmb.Items)
                    {
                        var ribbonMenuItem = item as RibbonMenuItem;
                        if (ribbonMenuItem != null)
                        {
                            // Menu items built for the drop-down carry their AddInVerb in Tag.
                            // CanExecute decides whether the item can be clicked right now.
                            var addInVerb = ribbonMenuItem.Tag as AddInVerb;
                            ribbonMenuItem.IsEnabled = addInVerb.CanExecute(_appServices);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds the tab, then the group, then the four buttons in a fixed order: ELC, IR
        /// receiver, LF exciter, tag. Each button repeats the same set of steps.
        /// </summary>
        private void CreateRibbonElements()
        {
            var ribbonTop = new Ribbon();

            #region Setup Tab
            // Create a Fenlemex addin tab
            RibbonTab ribbonTabSystemSetup = new RibbonTab();
            ribbonTabSystemSetup.Name = @"Setup";
            ribbonTabSystemSetup.Header = ManagedResources.FindResourceString(@"FenlemexAddInString_GroupTab");
            ribbonTop.Items.Add(ribbonTabSystemSetup);
            #endregion

            #region FENLEMEX
            // Create a Fenlemex
            RibbonGroup ribbonGroupFenlemex = new RibbonGroup();
            ribbonGroupFenlemex.Name = @"Fenlemex";
            ribbonGroupFenlemex.Header = ManagedResources.FindResourceString(@"FenlemexAddInString_GroupTitle");
            // The automation id reuses the group's fixed Name.
            AutomationProperties.SetAutomationId(ribbonGroupFenlemex, ribbonGroupFenlemex.Name);
            ribbonTabSystemSetup.Items.Add(ribbonGroupFenlemex);

            #region ELC
            // Create Fenlemex ELCLite button
            var addInMenuItemFenlemexElcLite = new RibbonMenuButton();
            // The full type name is what the drop-down handler passes on when building this
            // button's menu.
            addInMenuItemFenlemexElcLite.Tag = typeof(FenlemexELCLite).FullName;
            addInMenuItemFenlemexElcLite.Name = @"FenlemexELC";
            addInMenuItemFenlemexElcLite.Label = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexELCButtonName");
            // The same image key is loaded at two sizes, once for the small slot and once for the
            // large slot.
            addInMenuItemFenlemexElcLite.SmallImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexELC", GuiStaticLibrary.SmallIconSize);
            addInMenuItemFenlemexElcLite.LargeImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexELC", GuiStaticLibrary.LargeIconSize);
            addInMenuItemFenlemexElcLite.ToolTipTitle = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexELCTooltip");
            addInMenuItemFenlemexElcLite.ToolTipDescription = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexELCTooltipDescription");
            addInMenuItemFenlemexElcLite.PreviewMouseLeftButtonUp += ribbonMenuButton_PreviewMouseLeftButtonUp;
            // Calling the handler directly fills the drop-down as soon as the button is made,
            // since it starts with zero items.
            ribbonMenuButton_PreviewMouseLeftButtonUp(addInMenuItemFenlemexElcLite, null);
            // The id comes from the localized label, so it changes whenever the label's resource
            // text changes.
            AutomationProperties.SetAutomationId(addInMenuItemFenlemexElcLite, addInMenuItemFenlemexElcLite.Label);
            ribbonGroupFenlemex.Items.Add(addInMenuItemFenlemexElcLite);

            #endregion



            #region IR Receiver
            // Create Fenlemex IR Receiver button
            var addInMenuItemFenlemexIRReceiverLite = new RibbonMenuButton();
            // Same setup as the ELC button, keyed to FenlemexIRReceiverLite.
            addInMenuItemFenlemexIRReceiverLite.Tag = typeof(FenlemexIRReceiverLite).FullName;
            addInMenuItemFenlemexIRReceiverLite.Name = @"FenlemexIRReceiver";
            addInMenuItemFenlemexIRReceiverLite.Label = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexIRReceiverButtonName");
            addInMenuItemFenlemexIRReceiverLite.SmallImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexIRReceiver", GuiStaticLibrary.SmallIconSize);
            addInMenuItemFenlemexIRReceiverLite.LargeImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexIRReceiver", GuiStaticLibrary.LargeIconSize);
            addInMenuItemFenlemexIRReceiverLite.ToolTipTitle = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexIRReceiverTooltip");
            addInMenuItemFenlemexIRReceiverLite.ToolTipDescription = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexIRReceiverTooltipDescription");
            addInMenuItemFenlemexIRReceiverLite.PreviewMouseLeftButtonUp += ribbonMenuButton_PreviewMouseLeftButtonUp;
            // Fills this button's drop-down right away, just as for the ELC button.
            ribbonMenuButton_PreviewMouseLeftButtonUp(addInMenuItemFenlemexIRReceiverLite, null);
            AutomationProperties.SetAutomationId(addInMenuItemFenlemexIRReceiverLite, addInMenuItemFenlemexIRReceiverLite.Label);
            ribbonGroupFenlemex.Items.Add(addInMenuItemFenlemexIRReceiverLite);

            #endregion



            #region LF Exciter
            // Create Fenlemex LF Exciter button
            var addInMenuItemFenlemexLFExciterLite = new RibbonMenuButton();
            // Same setup, keyed to FenlemexLFExciterLite.
            addInMenuItemFenlemexLFExciterLite.Tag = typeof(FenlemexLFExciterLite).FullName;
            addInMenuItemFenlemexLFExciterLite.Name = @"FenlemexLFExciter";
            addInMenuItemFenlemexLFExciterLite.Label = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexLFExciterButtonName");
            addInMenuItemFenlemexLFExciterLite.SmallImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexLFExciter", GuiStaticLibrary.SmallIconSize);
            addInMenuItemFenlemexLFExciterLite.LargeImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexLFExciter", GuiStaticLibrary.LargeIconSize);
            addInMenuItemFenlemexLFExciterLite.ToolTipTitle = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexLFExciterTooltip");
            addInMenuItemFenlemexLFExciterLite.ToolTipDescription = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexLFExciterTooltipDescription");
            addInMenuItemFenlemexLFExciterLite.PreviewMouseLeftButtonUp += ribbonMenuButton_PreviewMouseLeftButtonUp;
            // Fills this button's drop-down right away.
            ribbonMenuButton_PreviewMouseLeftButtonUp(addInMenuItemFenlemexLFExciterLite, null);
            AutomationProperties.SetAutomationId(addInMenuItemFenlemexLFExciterLite, addInMenuItemFenlemexLFExciterLite.Label);
            ribbonGroupFenlemex.Items.Add(addInMenuItemFenlemexLFExciterLite);

            #endregion



            #region Tag
            // Create Fenlemex Tag button
            var addInMenuItemFenlemexTagLite = new RibbonMenuButton();
            // Same setup, keyed to FenlemexTagLite.
            addInMenuItemFenlemexTagLite.Tag = typeof(FenlemexTagLite).FullName;
            addInMenuItemFenlemexTagLite.Name = @"FenlemexTag";
            addInMenuItemFenlemexTagLite.Label = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexTagButtonName");
            addInMenuItemFenlemexTagLite.SmallImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexTag", GuiStaticLibrary.SmallIconSize);
            addInMenuItemFenlemexTagLite.LargeImageSource = ManagedResources.FindResourceImageSource(@"FenlemexAddInImage_FenlemexTag", GuiStaticLibrary.LargeIconSize);
            addInMenuItemFenlemexTagLite.ToolTipTitle = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexTagTooltip");
            addInMenuItemFenlemexTagLite.ToolTipDescription = ManagedResources.FindResourceString(@"FenlemexAddInString_FenlemexTagTooltipDescription");
            addInMenuItemFenlemexTagLite.PreviewMouseLeftButtonUp += ribbonMenuButton_PreviewMouseLeftButtonUp;
            // Fills this button's drop-down right away.
            ribbonMenuButton_PreviewMouseLeftButtonUp(addInMenuItemFenlemexTagLite, null);
            AutomationProperties.SetAutomationId(addInMenuItemFenlemexTagLite, addInMenuItemFenlemexTagLite.Label);
            ribbonGroupFenlemex.Items.Add(addInMenuItemFenlemexTagLite);

            #endregion


            #endregion

            // Assigned last, so RibbonElement only ever holds a fully built ribbon.
            RibbonElement = ribbonTop;
        }

        /// <summary>
        /// Creates an empty list and adds no bindings.
        /// </summary>
        private void WireUpCommands()
        {
            // Create a pool of command bindings
            bindings = new List<CommandBinding>();
        }

        #endregion
    }
}
