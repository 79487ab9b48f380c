/*
 * Drives the host's edit form for each Fenlemex client object type. Each test opens a form on a
 * new object, types into named controls and checks which tabs appear, which values a save refuses
 * and with what error text, and what reaches the store. A refused field is read from the edit UI's
 * error provider. A save that shows a modal message box is caught by a timer that closes the box
 * and keeps its caption. Saved objects stay in the store for the life of the shared fixture, which
 * is why each test uses names and addresses of its own.
 */
using System.Linq;
using System.Resources;
using System.Windows.Forms;
using CCureClientHost;
using Fenlemex.CCure.Client;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using Xunit;

namespace Fenlemex.Tests.CCureClient
{
    /// <summary>The edit controls in the host's edit form (under Xvfb), saving into the store.</summary>
    [Collection("Component")]
    public class EditorTests
    {
        /// <summary>
        /// Built once from the client assembly; Open picks a component from it by the data object's
        /// runtime type.
        /// </summary>
        private static readonly ClientComponents Components = ClientComponents.Load(new[] { typeof(CCureNavPane).Assembly });
        /// <summary>
        /// The expected error texts come from the client's own resources, so changing a message
        /// there does not break these tests.
        /// </summary>
        private static readonly ResourceManager Texts = new ResourceManager("Fenlemex.CCure.Client.Properties.Resources", typeof(CCureNavPane).Assembly);

        [Fact]
        public void ELCDeviceShowsItsTabsRefusesBadFieldsAndSaves()
        {
            // A normal, non-template ELC shows the triggers tab between the general and
            // state-image tabs.
            using (EditorForm form = Open(new CCureFenlemexELC { Name = "Client ELC", Enabled = true }))
            {
                Assert.Equal(new[] { "tabPageGeneral", "tabPageTriggers", "tabPageStateImages" }, TabNames(form));
                // A MAC with five groups instead of six is refused.
                Assert.Equal(Texts.GetString("InvalidMac"), Refused(form, "textBoxMACAddress", "00:00:00:00:02"));
                // Each bad value is replaced with a good one before the next field is tried, so
                // the final save meets no refused field.
                Type(form, "textBoxMACAddress", "00:00:00:00:02:0A");
                Assert.Equal(Texts.GetString("InvalidPortNumber"), Refused(form, "textBoxPortNumber", "0"));
                Type(form, "textBoxPortNumber", "27201");
                Assert.Equal(Texts.GetString("InvalidTime"), Refused(form, "textBoxCommTimeOut", ""));
                Type(form, "textBoxCommTimeOut", "30");
                // Null means the save succeeded and no message box was shown.
                Assert.Null(Save(form));
                // Read back from the store by name, the MAC is kept in exactly the form typed.
                Assert.Equal("00:00:00:00:02:0A", ((CCureFenlemexELC)Find(typeof(CCureFenlemexELC), "Client ELC"))["MACAddress"]);
            }
        }

        [Fact]
        public void ELCRefusesAUsedNameOrMACAndAnEmptiedPortGets7777Back()
        {
            // Saves the ELC whose name and MAC the next form repeats.
            Save(Open(new CCureFenlemexELC { Name = "Client ELC 2", MACAddress = "00:00:00:00:02:0B", PortNumber = 27202, CommTimeOut = 30 }));
            using (EditorForm form = Open(new CCureFenlemexELC { Name = "Client ELC 2", MACAddress = "00:00:00:00:02:0B", PortNumber = 27203, CommTimeOut = 30 }))
            {
                // A save under a name already in use shows a message box captioned "Error" and is
                // not saved.
                Assert.Equal("Error", Save(form));
                // A new name is typed so that the next refusal comes from the MAC alone.
                Type(form, "textBoxName", "Client ELC 3");
                Assert.Equal(Texts.GetString("AddressNotUnique"), Refused(form, "textBoxMACAddress", "00:00:00:00:02:0B"));

                Type(form, "textBoxPortNumber", "");
                // Moving focus into the port box and then out of it is what makes the form put
                // back 7777 for the emptied port.
                form.ActiveControl = Find(form, "textBoxPortNumber");
                form.ActiveControl = Find(form, "textBoxMACAddress");
                Assert.Equal("7777", Find(form, "textBoxPortNumber").Text);

                // A number too long for an Int32 is replaced like any other text that does not parse.
                Type(form, "textBoxPortNumber", "99999999999");
                // Here no focus change comes between typing and the check.
                Assert.Equal("7777", Find(form, "textBoxPortNumber").Text);
            }
        }

        [Fact]
        public void ELCTemplateLosesTriggers()
        {
            using (EditorForm form = Open(new CCureFenlemexELC { Name = "Client ELC Template", Template = true }))
            {
                // A template ELC loses the triggers tab and keeps the other two.
                Assert.Equal(new[] { "tabPageGeneral", "tabPageStateImages" }, TabNames(form));
            }
        }

        [Fact]
        public void IRReceiverRefusesABadOrUsedAddressAndSavesAGoodOne()
        {
            using (EditorForm form = Open(new CCureFenlemexIRReceiver { Name = "Client IR" }))
            {
                // The refused address differs from the accepted 0002A1 only in having G in place
                // of A.
                Assert.Equal(Texts.GetString("InvalidAddress"), Refused(form, "textBoxAddress", "0002G1"));
                Type(form, "textBoxAddress", "0002A1");
                Assert.Null(Save(form));
            }
            using (EditorForm form = Open(new CCureFenlemexIRReceiver { Name = "Client IR 2" }))
            {
                // A different object may not take an address that is already saved, so uniqueness
                // is checked against the store.
                Assert.Equal(Texts.GetString("AddressNotUnique"), Refused(form, "textBoxAddress", "0002A1"));
            }
        }

        [Fact]
        public void LFExciterRefusesABadAddressOrLFIDAndSavesAGoodOne()
        {
            using (EditorForm form = Open(new CCureFenlemexLFExciter { Name = "Client LF", LFID = "0002C1" }))
            {
                // The three-character forms of the address and of the LFID are both refused with
                // the InvalidAddress text, while the six-character forms are accepted.
                Assert.Equal(Texts.GetString("InvalidAddress"), Refused(form, "textBoxAddress", "2B1"));
                Type(form, "textBoxAddress", "0002B1");
                Assert.Equal(Texts.GetString("InvalidAddress"), Refused(form, "textBoxLFID", "2C1"));
                Type(form, "textBoxLFID", "0002C1");
                Assert.Null(Save(form));
            }
        }

        [Fact]
        public void TagRefusesABadTagIDUnlessATemplateAndSavesAGoodOne()
        {
            using (EditorForm form = Open(new CCureFenlemexTag { Name = "Client Tag" }))
            {
                // A four-character tag ID is refused on a normal tag.
                Assert.Equal(Texts.GetString("InvalidAddress"), Refused(form, "textTagID", "2001"));
                Type(form, "textTagID", "002001");
                Assert.Null(Save(form));
            }
            using (EditorForm form = Open(new CCureFenlemexTag { Name = "Client Tag Template", Template = true, TagID = "2002" }))
            {
                // The same four-character form saves on a template, so the tag ID check does not
                // apply to templates.
                Assert.Null(Save(form));
            }
        }

        private static EditorForm Open(DataServiceObject dataObject)
        {
            EditorForm form = new EditorForm(Components[dataObject.GetType()], dataObject);
            // The form is shown, not only built, so that its controls are created and can take
            // focus as the focus moves above need.
            form.Show();
            return form;
        }

        private static Control Find(Form form, string name)
        {
            // The search covers nested controls, and Single throws if the name is missing or found
            // twice, so a renamed control fails the test here.
            return form.Controls.Find(name, true).Single();
        }

        private static void Type(Form form, string name, string text)
        {
            Find(form, name).Text = text;
        }

        private static string[] TabNames(EditorForm form)
        {
            // Names come in the order in which the tab control holds its pages.
            return ((ISupportedCommonTabs)form.EditUI).CrossfireControlTabControl.TabPages.Cast<TabPage>().Select(p => p.Name).ToArray();
        }

        /// <summary>Types the text, saves and returns the error the refused save put on that box.</summary>
        private static string Refused(EditorForm form, string name, string text)
        {
            Type(form, name, text);
            Assert.False(form.Save());
            // ErrorProvider.GetError gives an empty string for a control with no error, so a
            // refusal reported on another box shows here as a mismatch against the expected text.
            return ((IClientComponentControlBuilder)form.EditUI).ComponentErrorProvider.GetError(Find(form, name));
        }

        /// <summary>Saves; returns null when saved, else the caption of the message box it showed (closed here).</summary>
        private static string Save(EditorForm form)
        {
            string caption = null;
            // The timer runs on the UI thread. While Save waits inside a modal box, that box's
            // message loop still delivers Tick, so the handler can close the box and let Save
            // return.
            using (Timer timer = new Timer { Interval = 50 })
            {
                timer.Tick += delegate
                {
                    // The open forms are copied first, because closing a dialog changes
                    // Application.OpenForms while it is being enumerated.
                    foreach (Form dialog in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        caption = dialog.Text;
                        dialog.Close();
                    }
                };
                timer.Start();
                bool saved = form.Save();
                // A box must appear exactly when the save fails, so a failed save without a box,
                // or a box after a success, fails here.
                Assert.Equal(saved, caption == null);
                return caption;
            }
        }

        private static DataServiceObject Find(System.Type type, string name)
        {
            // The query matches on Name, and Single requires exactly one stored object of that
            // type with that name.
            return ((DataServiceCollection)ClientServerConnection.Instance.FindCollection(type, "Name = ?", name)).Single();
        }
    }
}
