/*
 * Exercises saving, reading, copying and deleting the CCure Fenlemex object types through
 * ClientServerConnection.Instance while the shared component runs. Make builds a fresh, valid
 * object of the kind named by a string, using a hex suffix from a static counter so names and
 * addresses do not collide between calls. Save goes through the fixture's Save and records the
 * object, and Dispose deletes the recorded objects in reverse order after each test. Tests either
 * break one property and check the refusal message and reason code, or send datagrams and read the
 * component's state back through the store.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BRAVEBEX.Enterprise.Fenlemex.Common.Objects;
using Fenlemex.Common.Definitions;
using LanneDex.CrossFire.Common.ClientInterfaceLayer;
using LanneDex.CrossFire.Common.DataServiceLayer;
using LanneDex.CrossFire.Common.Objects;
using LanneDex.NextGen.Fenlemex.Common.Objects;
using Xunit;
using F = Fenlemex.Tests.ComponentFixture;

namespace Fenlemex.Tests.Objects
{
    /// <summary>The CCure objects saved to and read from the stand-in store, beside the connected component.</summary>
    [Collection("Component")]
    public class CCureObjectTests : IDisposable
    {
        /// <summary>
        /// The counter is static and only ever incremented, so every Make call in the test run gets
        /// a new value. Starting at 0x5C00 means the first suffix is 5C01.
        /// </summary>
        private static int _next = 0x5C00;
        private readonly ComponentFixture _fixture;
        /// <summary>
        /// Objects are kept in save order. Dispose walks the list backwards, so action items saved
        /// after the object they point at are deleted before it.
        /// </summary>
        private readonly List<DataServiceObject> _saved = new List<DataServiceObject>();

        public CCureObjectTests(ComponentFixture fixture)
        {
            _fixture = fixture;
        }

        private static ClientServerConnection Store
        {
            get { return ClientServerConnection.Instance; }
        }

        [Theory]
        [InlineData("ELC", "MACAddress", "5C-00-00-00-00-01", "Invalid Mac", DataServiceLayerExceptionCode.ObjectNotValid)]
        [InlineData("ELC", "PortNumber", 0, "Invalid Port Number", DataServiceLayerExceptionCode.ObjectNotValid)]
        [InlineData("ELC", "CommTimeOut", 1000, "Invalid Time", DataServiceLayerExceptionCode.ObjectNotValid)]
        [InlineData("IR", "Address", "5C00G1", "Invalid Address", DataServiceLayerExceptionCode.ObjectNotValid)]
        [InlineData("LF", "Address", "5C01", "Invalid Address", DataServiceLayerExceptionCode.GeneralError)]
        [InlineData("LF", "LFID", "", "Invalid Address", DataServiceLayerExceptionCode.GeneralError)]
        [InlineData("Tag", "TagID", "tag", "Invalid Address", DataServiceLayerExceptionCode.GeneralError)]
        public void BadFormatIsRefusedUnlessTemplate(string kind, string property, object value, string reason, DataServiceLayerExceptionCode code)
        {
            DataServiceObject dso = Make(kind);
            dso[property] = value;

            // SaveObject is called directly rather than through Save, so the refused object is not
            // recorded for deletion.
            DataServiceException e = Assert.Throws<DataServiceException>(() => Store.SaveObject(dso));
            Assert.Equal(reason, e.Message);
            Assert.Equal(code, e.ReasonCode);

            // The same invalid value saves once the object is a template. For example, the LF
            // Address "5C01" has only four hex digits and is refused with GeneralError, yet it
            // saves as a template. This time the object goes through Save so Dispose removes it.
            dso["Template"] = true;
            Save(dso);
        }

        [Theory]
        [InlineData("ELC", "Name", "Name Not Unique")]
        [InlineData("ELC", "MACAddress", "Invalid Mac")]
        [InlineData("IR", "Name", "Name Not Unique")]
        [InlineData("IR", "Address", "Address Not Unique")]
        [InlineData("LF", "Name", "Name Not Unique")]
        [InlineData("LF", "Address", "Address Not Unique")]
        [InlineData("LF", "LFID", "Address Not Unique")]
        [InlineData("Tag", "Name", "Name Not Unique")]
        [InlineData("Tag", "TagID", "Port Number Not Unique")]
        public void ValueUsedByAnotherObjectIsRefused(string kind, string property, string reason)
        {
            // Make gave second its own name and addresses, so copying one property from first
            // makes that property the only collision. The expected messages come from the store as
            // asserted; for example, a Tag sharing a TagID is refused as "Port Number Not Unique".
            DataServiceObject first = Save(Make(kind)), second = Make(kind);
            second[property] = first[property];

            DataServiceException e = Assert.Throws<DataServiceException>(() => Store.SaveObject(second));
            Assert.Equal(reason, e.Message);
            Assert.Equal(DataServiceLayerExceptionCode.ObjectNotUnique, e.ReasonCode);
        }

        /// <summary>Only for the ELC, whose maximum (50) is the smallest.</summary>
        [Fact]
        public void NewELCPastTheMaximumIsRefusedWhileAnExistingOneSaves()
        {
            // This tops the non-template ELC count up to 50 from whatever earlier tests left
            // behind. If 50 or more already exist, the loop adds none.
            for (int count = Elcs().Count; count < 50; count++)
            {
                Save(Make("ELC"));
            }

            // A new ELC at the maximum is refused with ObjectNotValid, not ObjectNotUnique.
            DataServiceException e = Assert.Throws<DataServiceException>(() => Store.SaveObject(Make("ELC")));
            Assert.Equal("Max Objects Reached", e.Message);
            Assert.Equal(DataServiceLayerExceptionCode.ObjectNotValid, e.ReasonCode);

            // An ELC that is already stored still saves at the limit, so the maximum applies only
            // to new objects. It is saved directly because it is not an object this test should
            // record again.
            DataServiceObject existing = Elcs().Last();
            existing["Description"] = "saved at the maximum";
            Store.SaveObject(existing);
        }

        [Theory]
        [InlineData("ELC")]
        [InlineData("IR")]
        [InlineData("LF")]
        [InlineData("Tag")]
        public void ReadingLoadsTheActionItemsIntoTheContainer(string kind)
        {
            DataServiceObject dso = Save(Make(kind));
            ActionItem item = Save(new ActionItem { SourceID = (int)dso["ObjectID"], SourceType = dso.ClassType.FullName });
            // The second action item has the same ObjectID but names FenlemexTag as its
            // SourceType. The read container must hold only the first item, so a matching ID alone
            // is not enough.
            Save(new ActionItem { SourceID = (int)dso["ObjectID"], SourceType = typeof(FenlemexTag).FullName });

            DataServiceObject read = (DataServiceObject)Store.FindObject(dso.ObjectKey);

            Assert.Equal(new[] { item.ObjectKey }, read.Container.Cast<DataServiceObject>().Select(a => a.ObjectKey));
        }

        [Theory]
        [InlineData("ELC", "Description,Enabled,MACAddress,PortNumber")]
        [InlineData("IR", "Description,Enabled,Address")]
        [InlineData("LF", "Description,Enabled,Address,LFID")]
        [InlineData("Tag", "Description,Enabled,TagID")]
        public void CopyToCopiesItsFieldsAndRefusesAnotherType(string kind, string fields)
        {
            // target is a fresh instance of the same runtime type, so its fields start unset. The
            // later null check shows Name is not among the copied fields.
            DataServiceObject source = Make(kind), target = (DataServiceObject)Activator.CreateInstance(source.GetType());
            source["Description"] = "copied";

            source.CopyTo(target);

            Assert.Equal(fields.Split(',').Select(f => source[f]), fields.Split(',').Select(f => target[f]));
            Assert.Null(target["Name"]);
            // CopyTo refuses an instance of the source's base type with ArgumentException.
            Assert.Throws<ArgumentException>(() => source.CopyTo((DataServiceObject)Activator.CreateInstance(source.GetType().BaseType)));
        }

        [Fact]
        public void ReadingTheELCAndTagShowsTheStateTheComponentHolds()
        {
            _fixture.Settle();
            CCureFenlemexELC elc = Save((CCureFenlemexELC)Make("ELC"));
            CCureFenlemexTag tag = Save((CCureFenlemexTag)Make("Tag"));
            // The mark is taken after both saves and before sending. The list returned for it
            // therefore covers the datagram's effects.
            int mark = _fixture.Mark();
            F.Send(F.PortA, elc.MACAddress, "000000", "Button1", "000000", tag.TagID);
            // Waiting for the tag's ButtonState to return to None means the press has been fully
            // handled before the store is read.
            _fixture.WaitForChange(mark, tag.Name, "ButtonState", FenlemexButtonState.None);

            CCureFenlemexELC readELC = (CCureFenlemexELC)Store.FindObject(elc.ObjectKey);
            // The tag is looked up by TagID through a FenlemexTag query, and the result comes back
            // castable to CCureFenlemexTag.
            CCureFenlemexTag readTag = (CCureFenlemexTag)((DataServiceCollection)Store.FindCollection(typeof(FenlemexTag), "TagID = ?", tag.TagID)).Single();

            Assert.Equal(tag.TagID, readELC.LastTagID);
            Assert.Equal(elc.Name, readTag.LastLocationName);

            // An object in the proxy filter context is left out of the request.
            CCureFenlemexTag filtered = (CCureFenlemexTag)Store.FindObject(tag.ObjectKey);
            // Both LastLocationName values are cleared to null so the proxy method below has to
            // fill them again.
            readTag.LastLocationName = filtered.LastLocationName = null;
            RemoteServiceRequestProxyObjectAttribute proxy = (RemoteServiceRequestProxyObjectAttribute)Attribute.GetCustomAttribute(typeof(CCureFenlemexTag), typeof(RemoteServiceRequestProxyObjectAttribute));
            // This invokes, by reflection, the non-public static method named by the class's
            // RemoteServiceRequestProxyObjectAttribute, passing both wrapped objects. The object
            // in the filter context ends up with "" rather than the null set above.
            typeof(CCureFenlemexTag).GetMethod(proxy.MethodName, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[]
                { new List<CoreDSO> { new CoreDSO(readTag), new CoreDSO(filtered) { ContextId = CCureFenlemexTag.RemoteProxyFilterContextID } }, new List<string>(), false });
            Assert.Equal(new[] { elc.Name, "" }, new[] { readTag.LastLocationName, filtered.LastLocationName });
        }

        [Fact]
        public void DeletedCCureTagIsNoLongerMatched()
        {
            _fixture.Settle();
            CCureFenlemexELC elc = Save((CCureFenlemexELC)Make("ELC"));
            CCureFenlemexTag tag = Save((CCureFenlemexTag)Make("Tag")), other = Save((CCureFenlemexTag)Make("Tag"));
            int mark = _fixture.Mark();
            F.Send(F.PortA, elc.MACAddress, "000000", "Button1", "000000", tag.TagID);
            _fixture.WaitForChange(mark, tag.Name, "ButtonState", FenlemexButtonState.None);

            Store.DeleteObject(tag);
            mark = _fixture.Mark();
            F.Send(F.PortA, elc.MACAddress, "000000", "Button1", "000000", tag.TagID);
            // The send to the other tag gives WaitForChange a change to end on. The deleted tag's
            // absence from the list is therefore checked only after a later datagram has been
            // handled.
            F.Send(F.PortA, elc.MACAddress, "000000", "Button2", "000000", other.TagID);

            Assert.DoesNotContain(_fixture.WaitForChange(mark, other.Name, "ButtonState", FenlemexButtonState.ButtonTwo), c => c.Name == tag.Name);
        }

        public void Dispose()
        {
            foreach (DataServiceObject dso in Enumerable.Reverse(_saved))
            {
                Store.DeleteObject(dso);
            }
        }

        /// <summary>A valid, enabled new object of the kind, with a name and addresses of its own.</summary>
        private static DataServiceObject Make(string kind)
        {
            // X4 gives four uppercase hex digits; for example, 0x5C01 becomes "5C01". That
            // produces the MAC "5C:00:00:00:5C:01", IR and LF addresses "5C5C01", the LFID
            // "5D5C01" and the TagID "5E5C01".
            string n = (++_next).ToString("X4");
            switch (kind)
            {
                case "ELC":
                    return new CCureFenlemexELC { Name = "Obj ELC " + n, MACAddress = "5C:00:00:00:" + n.Insert(2, ":"), PortNumber = 27190, Enabled = true };
                case "IR":
                    return new CCureFenlemexIRReceiver { Name = "Obj IR " + n, Address = "5C" + n, Enabled = true };
                case "LF":
                    return new CCureFenlemexLFExciter { Name = "Obj LF " + n, Address = "5C" + n, LFID = "5D" + n, Enabled = true };
                // Any kind other than ELC, IR or LF produces a tag.
                default:
                    return new CCureFenlemexTag { Name = "Obj Tag " + n, TagID = "5E" + n, Enabled = true };
            }
        }

        private static DataServiceCollection Elcs()
        {
            // Only non-template ELCs are counted, so templates saved by the format test do not
            // count toward the maximum of 50.
            return (DataServiceCollection)Store.FindCollection(typeof(CCureFenlemexELC), "Template = ?", false);
        }

        private T Save<T>(T dso) where T : DataServiceObject
        {
            // The method returns the argument itself, typed as T, so callers keep the concrete
            // class without a cast.
            _saved.Add(F.Save(dso));
            return dso;
        }
    }
}
