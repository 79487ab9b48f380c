/*
 * Tests the client components of the four Fenlemex object types. One test checks that a
 * component's state image follows the ButtonState of the object selected in it, and for the LF
 * exciter its TagDetected flag. It learns which image was read by swapping a recording resource
 * manager into the client assembly by reflection. The other test checks which executors
 * RegisterExecutors leaves, with export and audit-log entries only for the ELC and IR receiver
 * components. Both tests create the component and object from the InlineData types, so one body
 * covers every row.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Fenlemex.CCure.Client;
using Fenlemex.Common.Definitions;
using LanneDex.CrossFire.Client.ClientComponentsFramework;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using Xunit;

namespace Fenlemex.Tests.CCureClient
{
    public class ClientComponentTests
    {
        [Theory]
        [InlineData(typeof(CCureFenlemexELCClientComponent), typeof(CCureFenlemexELC), "FenlemexELC")]
        [InlineData(typeof(CCureFenlemexIRReceiverClientComponent), typeof(CCureFenlemexIRReceiver), "FenlemexIRReceiver")]
        [InlineData(typeof(CCureFenlemexLFExciterClientComponent), typeof(CCureFenlemexLFExciter), "FenlemexLFExciter")]
        [InlineData(typeof(CCureFenlemexTagClientComponent), typeof(CCureFenlemexTag), "FenlemexTag")]
        public void StateImageShowsTheSelectedObjectsButtonState(Type componentType, Type objectType, string prefix)
        {
            PlatformClientComponent component = (PlatformClientComponent)Activator.CreateInstance(componentType);
            DataServiceObject selected = (DataServiceObject)Activator.CreateInstance(objectType);
            component.DataObjects.Add(selected);
            // Install replaces the static manager of the client's generated Resources class, so
            // every resource read through that class afterwards in this process goes through
            // RecordingResources.
            RecordingResources resources = RecordingResources.Install();

            // ButtonState as the server writes it; the state passed in is replaced by the object's.
            foreach (var state in new[] { Tuple.Create(FenlemexButtonState.None, "_Unknown"), Tuple.Create(FenlemexButtonState.ButtonOne, "_Button1"), Tuple.Create(FenlemexButtonState.ButtonTwo, "_Button2") })
            {
                // For example, with prefix "FenlemexTag" and ButtonTwo, the image read must be
                // "FenlemexTag_Button2".
                selected["ButtonState"] = state.Item1;
                Assert.NotNull(component.StateImage(-1, false));
                Assert.Equal(prefix + state.Item2, resources.Last);
            }
            // TagDetected is set after the loop, while ButtonState still holds ButtonTwo, so the
            // expected image shows that TagDetected wins over the button state.
            if (selected is CCureFenlemexLFExciter)
            {
                selected["TagDetected"] = true;
                Assert.NotNull(component.StateImage(-1, false));
                Assert.Equal("FenlemexLFExciter_TagDetected", resources.Last);
            }
        }

        [Theory]
        [InlineData(typeof(CCureFenlemexELCClientComponent), true)]
        [InlineData(typeof(CCureFenlemexIRReceiverClientComponent), true)]
        [InlineData(typeof(CCureFenlemexLFExciterClientComponent), false)]
        [InlineData(typeof(CCureFenlemexTagClientComponent), false)]
        public void RegisterExecutorsDropsTheViewsAndAddsExportAndAuditLogToELCAndIR(Type componentType, bool advanced)
        {
            PlatformClientComponent component = (PlatformClientComponent)Activator.CreateInstance(componentType);
            component.RegisterExecutors();
            // The edit executor is keyed by its type's full name, the other two by their MenuID
            // constants.
            string[] expected = advanced
                ? new[] { typeof(EditExecutor).FullName, ExportSelectionExecutor.MenuID, FindInAuditLogExecutor.MenuID }
                : new[] { typeof(EditExecutor).FullName };
            // Keys is copied through an ArrayList to get an array, and Assert.Equal compares
            // element by element, so the order in which Keys lists them must match too.
            Assert.Equal(expected, new System.Collections.ArrayList(component.Executors.Keys).ToArray());
        }

        /// <summary>Takes the place of the client's resource manager and notes the last object read.</summary>
        private class RecordingResources : ResourceManager
        {
            /// <summary>
            /// The base name must match the generated Resources class, so that base.GetObject still
            /// finds the real resources in the client assembly.
            /// </summary>
            private RecordingResources(Assembly assembly)
                : base("Fenlemex.CCure.Client.Properties.Resources", assembly)
            {
            }

            public string Last { get; private set; }

            public static RecordingResources Install()
            {
                Assembly assembly = typeof(CCureNavPane).Assembly;
                RecordingResources resources = new RecordingResources(assembly);
                // The generated class uses its private static resourceMan field when it is set, so
                // this manager serves its reads for the rest of the process.
                assembly.GetType("Fenlemex.CCure.Client.Properties.Resources").GetField("resourceMan", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, resources);
                return resources;
            }

            public override object GetObject(string name, CultureInfo culture)
            {
                // Only the latest name is kept, so each check of Last must come straight after the
                // StateImage call it is about.
                Last = name;
                return base.GetObject(name, culture);
            }
        }
    }
}
