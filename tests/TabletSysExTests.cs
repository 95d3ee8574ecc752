/*
 * Writes SysEx to tablet 1's source port file and reads MidiService's reply from its destination
 * file, while collecting every MidiActivity type in a queue. Each test starts its own service
 * through StartMidiService. Restart tests can then shut one service down and start another against
 * the same stored registry choices. The tests cover the ping echo, the licence reply, errors with
 * no reply for malformed messages, and the reopening of stored connections.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using MKConnect.Model;
using MKConnect.Services;
using MKConnect.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A tablet's SysEx through MidiService, tablet 1's source and destination connected as the
    /// window connects them.
    /// </summary>
    public class TabletSysExTests : IDisposable
    {
        private readonly TestPorts ports = new TestPorts();
        private readonly string source;
        private readonly string destination;
        private readonly ConcurrentQueue<MKMidiServiceActivityType> activity = new ConcurrentQueue<MKMidiServiceActivityType>();
        private MidiService midiService;

        public TabletSysExTests()
        {
            // An extra input is made before "Tablet in". The restored source index checked later
            // is therefore 2, while the single output gives destination index 1.
            ports.Port("in", "A other in");
            source = ports.Port("in", "Tablet in");
            destination = ports.Port("out", "Tablet out");
        }

        private void StartMidiService()
        {
            midiService = new MidiService();
            // Only the activity type is kept, so tests check which kinds happened, not their order
            // or data.
            midiService.MidiActivity += (sender, e) => activity.Enqueue(((MidiActivityEventArgs)e).type);
        }

        private void ConnectTablet1()
        {
            Assert.True(midiService.ConnectTabletToMidiSource(Tablets.Tablet_1, "Tablet in"));
            Assert.True(midiService.ConnectTabletToMidiDestination(Tablets.Tablet_1, "Tablet out"));
        }

        private byte[] Reply()
        {
            // A reply counts as soon as any byte lands in the file. WaitFor handles window
            // messages while it waits.
            Assert.True(TestPorts.WaitFor(() => new FileInfo(destination).Length > 0));
            return File.ReadAllBytes(destination);
        }

        [Fact]
        public void PingIsAnsweredOnTheTabletsDestination()
        {
            StartMidiService();
            ConnectTablet1();

            // A ping is answered with the same seven bytes.
            TestPorts.Append(source, 0xF0, 0x00, 0x01, 0x00, 0x01, 0x03, 0xF7);

            Assert.Equal(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x01, 0x03, 0xF7 }, Reply());
            Assert.Contains(MKMidiServiceActivityType.Receive, activity);
        }

        [Fact]
        public void LicenseCheckGetsThePasswordOnlyForALicensedProduct()
        {
            StartMidiService();
            ConnectTablet1();

            // Nothing is stored yet, so the product is unlicensed and the reply holds only the six
            // header bytes and F7.
            TestPorts.Append(source, 0xF0, 0x00, 0x01, 0x00, 0x04, 0x02, 0x01, 0x00, 252, 0xF7);
            Assert.Equal(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x04, 0x02, 0xF7 }, Reply());

            // The destination file is emptied so that Reply waits for the second answer and does
            // not return the first.
            File.WriteAllBytes(destination, new byte[0]);
            new ProductService().UpdateProduct(new MKProduct(MKProductType.MKTransportTrial) { licensed = true });
            TestPorts.Append(source, 0xF0, 0x00, 0x01, 0x00, 0x04, 0x02, 0x01, 0x00, 252, 0xF7);
            // Once MKTransportTrial is stored as licensed, the same request gets seven more bytes
            // before the closing F7.
            Assert.Equal(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x04, 0x02, 6, 9, 5, 2, 0, 8, 1, 0xF7 }, Reply());
        }

        /// <summary>
        /// Compared with the ping F0 00 01 00 01 03 F7: nothing after the header, 0x07 where the
        /// ping has 0x01, the 0x03 left out, and 0x09 in place of 0x03.
        /// </summary>
        [Theory]
        [InlineData(new byte[] { 0xF0, 0x00, 0x01, 0xF7 })]
        [InlineData(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x07, 0x03, 0xF7 })]
        [InlineData(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x01, 0xF7 })]
        [InlineData(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x01, 0x09, 0xF7 })]
        public void ABadMessageIsAnErrorWithNoReply(byte[] sysEx)
        {
            StartMidiService();
            ConnectTablet1();

            TestPorts.Append(source, sysEx);

            Assert.True(TestPorts.WaitFor(() => activity.Contains(MKMidiServiceActivityType.Error)));
            Assert.Empty(File.ReadAllBytes(destination));
        }

        [Fact]
        public void AfterARestartTheStoredSourceIsAnsweredWithNoNewConnect()
        {
            StartMidiService();
            ConnectTablet1();
            // After shutdown, the second service is given no Connect call, so its answer can only
            // come from the stored source and destination names.
            midiService.Shutdown();

            StartMidiService();
            TestPorts.Append(source, 0xF0, 0x00, 0x01, 0x00, 0x01, 0x03, 0xF7);

            Assert.Equal(new byte[] { 0xF0, 0x00, 0x01, 0x00, 0x01, 0x03, 0xF7 }, Reply());
        }

        [Fact]
        public void StoredChoicesAreReopenedOrStoredAsUnassigned()
        {
            StartMidiService();
            ConnectTablet1();
            midiService.Shutdown();

            StartMidiService();
            Assert.Equal(2, midiService.RestoredSourceMidiConnection(Tablets.Tablet_1));
            Assert.Equal(1, midiService.RestoredDestinationMidiConnection(Tablets.Tablet_1));

            // Once its port file is gone, the stored destination cannot be reopened. Restore gives
            // -1 and stores "Unassigned" over the old name.
            File.Delete(destination);
            Assert.Equal(-1, midiService.RestoredDestinationMidiConnection(Tablets.Tablet_1));
            Assert.Equal("Unassigned", new ModifyRegistry().Read("tablet1MidiToName"));

            // A name matching no port makes the connect return false, and "Unassigned" is stored
            // for that source.
            Assert.False(midiService.ConnectTabletToMidiSource(Tablets.Tablet_1, "No such port"));
            Assert.Equal("Unassigned", new ModifyRegistry().Read("tablet1MidiFromName"));
        }

        public void Dispose()
        {
            // midiService is only set by StartMidiService, hence the null check.
            midiService?.Shutdown();
            ports.Dispose();
        }
    }
}
