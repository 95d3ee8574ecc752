/*
 * Runs a DAWPlugInService on TCP port 55501 and checks that what it reports reaches the
 * destination files of tablets 1 and 2 through MidiService. The constructor connects both tablets
 * to fresh port files. It hooks DAWActivity so that each message's MIDI data is recorded and also
 * handed to SendDAWChannelMessage. The service listens on a thread of its own. Send keeps retrying
 * its connection until the service accepts, so the constructor's empty Send waits for the listener
 * before any test body or Dispose runs.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using MKConnect.Services;
using Xunit;

namespace Tests
{
    /// <summary>
    /// A DAW plug-in's program change on port 55501, forwarded to the tablets as MKIcon joins the
    /// two services.
    /// </summary>
    public class DAWPlugInServiceTests : IDisposable
    {
        /// <summary>
        /// Field initializers run in textual order, so this one sets MIDI_PORTS to a new folder and
        /// clears stored settings before MidiService and DAWPlugInService are constructed below.
        /// </summary>
        private readonly TestPorts ports = new TestPorts();
        private readonly string tablet1Destination;
        private readonly string tablet2Destination;
        private readonly MidiService midiService = new MidiService();
        private readonly DAWPlugInService dawPlugInService = new DAWPlugInService();
        /// <summary>
        /// A concurrent queue, because the DAWActivity handler can add to it while the test thread
        /// reads it.
        /// </summary>
        private readonly ConcurrentQueue<byte[]> dawActivity = new ConcurrentQueue<byte[]>();

        public DAWPlugInServiceTests()
        {
            tablet1Destination = ports.Port("out", "Tablet 1 out");
            tablet2Destination = ports.Port("out", "Tablet 2 out");
            Assert.True(midiService.ConnectTabletToMidiDestination(Tablets.Tablet_1, "Tablet 1 out"));
            Assert.True(midiService.ConnectTabletToMidiDestination(Tablets.Tablet_2, "Tablet 2 out"));

            dawPlugInService.DAWActivity += (sender, e) =>
            {
                DAWActivityEventArgs args = (DAWActivityEventArgs)e;
                dawActivity.Enqueue(args.dawStage2Message.MidiData());
                // What is recorded keeps every byte of the message. Each tablet's destination file
                // gets only what MidiService writes, which is two bytes for a program change (see
                // the first test).
                midiService.SendDAWChannelMessage(args.dawStage2Message.MidiData());
            };
            new Thread(new ThreadStart(() => dawPlugInService.Start())).Start();
            // Shutdown only stops a service that is already listening.
            Send();
        }

        /// <summary>
        /// Sends each part as a write of its own on one connection.
        /// </summary>
        private void Send(params byte[][] parts)
        {
            TcpClient client = null;
            // Connection is refused until the service listens, so a SocketException counts as not
            // ready yet and WaitFor tries again for up to five seconds.
            Assert.True(TestPorts.WaitFor(() =>
            {
                try
                {
                    client = new TcpClient("127.0.0.1", 55501);
                    return true;
                }
                catch (SocketException)
                {
                    return false;
                }
            }));
            // Disposing the client closes the connection after the last part. With no parts, this
            // only proves that the service accepts.
            using (client)
            {
                foreach (byte[] part in parts)
                {
                    client.GetStream().Write(part, 0, part.Length);
                    // The pause keeps the writes apart in time, so the service has to join a
                    // message that arrives split over several writes.
                    Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void ProgramChangeReachesEveryTablet()
        {
            // One seven-byte message, 01 00 00 00 C3 05 00, split after the status byte.
            Send(new byte[] { 0x01, 0x00, 0x00, 0x00, 0xC3 }, new byte[] { 0x05, 0x00 });

            // The recorded data keeps all three bytes C3 05 00. Each destination holds C3 05, the
            // program change's status byte and its single data byte.
            Assert.True(TestPorts.WaitFor(() => new FileInfo(tablet2Destination).Length == 2));
            Assert.Equal(new byte[] { 0xC3, 0x05 }, File.ReadAllBytes(tablet1Destination));
            Assert.Equal(new byte[] { 0xC3, 0x05 }, File.ReadAllBytes(tablet2Destination));
            Assert.Equal(new byte[] { 0xC3, 0x05, 0x00 }, Assert.Single(dawActivity));
        }

        [Fact]
        public void StageOneOfAnotherTypeRaisesNothing()
        {
            // The two messages differ in their first byte, 0x02 here and 0x01 next. Only the 0x01
            // message is expected to be reported.
            Send(new byte[] { 0x02, 0x00, 0x00, 0x00, 0xC3, 0x05, 0x00 });
            Send(new byte[] { 0x01, 0x00, 0x00, 0x00, 0xC4, 0x06, 0x00 });

            Assert.True(TestPorts.WaitFor(() => new FileInfo(tablet2Destination).Length > 0));
            // Extra time for any late event from the first message, so that Assert.Single would
            // catch it.
            Thread.Sleep(200);
            Assert.Equal(new byte[] { 0xC4, 0x06, 0x00 }, Assert.Single(dawActivity));
        }

        [Fact]
        public void OnlyThisComputerCanConnect()
        {
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.2", 55501));
        }

        [Fact]
        public void AResetConnectionLeavesTheServiceRunning()
        {
            TcpClient client = new TcpClient("127.0.0.1", 55501);
            // Closing with a zero-timeout linger sends a TCP reset instead of an orderly close.
            // The Send that follows proves that the listener survived it.
            client.Client.LingerState = new LingerOption(true, 0);
            client.Client.Close();
            Send(new byte[] { 0x01, 0x00, 0x00, 0x00, 0xC3, 0x05, 0x00 });

            Assert.True(TestPorts.WaitFor(() => new FileInfo(tablet1Destination).Length == 2));
        }

        [Fact]
        public void WithNoTabletDestinationNothingIsSent()
        {
            ConcurrentQueue<EventArgs> midiActivity = new ConcurrentQueue<EventArgs>();
            midiService.MidiActivity += (sender, e) => midiActivity.Enqueue(e);
            // Connecting to "Unassigned" drops each tablet's destination, so the send must raise
            // no MidiActivity and leave tablet 1's file empty.
            midiService.ConnectTabletToMidiDestination(Tablets.Tablet_1, "Unassigned");
            midiService.ConnectTabletToMidiDestination(Tablets.Tablet_2, "Unassigned");

            midiService.SendDAWChannelMessage(new byte[] { 0xC3, 0x05, 0x00 });

            Assert.Empty(midiActivity);
            Assert.Empty(File.ReadAllBytes(tablet1Destination));
        }

        public void Dispose()
        {
            // Both services shut down before the port folder is deleted.
            dawPlugInService.Shutdown();
            midiService.Shutdown();
            ports.Dispose();
        }
    }
}
