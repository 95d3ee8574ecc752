using System;
using System.Collections.Generic;

using Sanford.Multimedia;
using Sanford.Multimedia.Midi;
using MKConnect.Utility;
using MKConnect.Model;
using NLog;

namespace MKConnect.Services
{
    // This interface holds the sysex commands destined for a tablet
    // Note that there are three tablet connections, any of which may share the same MIDI
    // interface device.
    public class MidiService
    {
        static Logger logger = LogManager.GetCurrentClassLogger();

        TabletMidiConnections tablets = new TabletMidiConnections();
        public event EventHandler MidiActivity;

        public TabletMidiConnections Tablets
        {
            get {return tablets;}
            set { tablets = value; }
        }

        public static Logger Logger
        {
            get { return MidiService.logger; }
            set { MidiService.logger = value; }
        }

        /// <summary>
        /// Reopens the devices stored in the registry as soon as the service is built, which also
        /// rewrites each stored name, and listens to each reopened source.
        /// </summary>
        public MidiService()
        {
            Tablets.RestoreConnections();
            foreach (Tablets tablet in Enum.GetValues(typeof(Tablets)))
            {
                if (Tablets.TabletSourceDevice(tablet) != null)
                {
                    StartSource(Tablets.TabletSourceDevice(tablet));
                }
            }
        }

        ~MidiService()
        {
            // Nothing for now
        }

        public void Shutdown()
        {
            Tablets.Shutdown();
            Logger.Info("Midi Service Shutdown()");
        }

        public List<string> SourceDeviceNames()
        {
            return MidiConnection.SourceDeviceNames();
        }

        public List<string> DestinationDeviceNames()
        {
            return MidiConnection.DestinationDeviceNames();
        }

        public void Send(OutputDevice midiDestination, MKMessage message)
        {
            if (midiDestination != null && message != null)
            {
                MidiActivityEvent(MKMidiServiceActivityType.Send);
                SysExMessage sysEx = message.SysexMessage();
                // The capabilities lookup is only used for the log line.
                string deviceName = OutputDeviceBase.GetDeviceCapabilities(midiDestination.DeviceID).name;
                logger.Info("SYSEX SEND [" + deviceName + "] : " + message.ToString() + " [" + Helpers.ByteArrayToString(sysEx.GetBytes()) + "]");
                midiDestination.Send(sysEx);
            }
        }

        /// <summary>
        /// data needs at least three bytes: status, program number and an unused third byte. The
        /// command is always ProgramChange, whatever the high nibble of the status byte says.
        /// </summary>
        public void SendDAWChannelMessage(byte[] data)
        {
            // 192 = DAW program change, send to all tablets with a destination
            ChannelMessageBuilder builder = new ChannelMessageBuilder();
            builder.Command = ChannelCommand.ProgramChange;
            // The low nibble of the status byte is the channel, 0 to 15. For example, 0xC3 gives
            // channel 3.
            builder.MidiChannel = data[0] & 0x0F;
            builder.Data1 = data[1];
            builder.Data2 = data[2];  // Not used
            builder.Build();

            if (Tablets.SendToAllTablets(builder.Result))
            {
                MidiActivityEvent(MKMidiServiceActivityType.Send);
                logger.Info("DAW Channel Message to all tablets : " + builder.Result.ToString() + " [" + Helpers.ByteArrayToString(builder.Result.Bytes) + "]");
            }
            else
            {
                logger.Info("DAW Channel Message NOT sent to all tablets, no connected tablets : " + builder.Result.ToString() + " [" + Helpers.ByteArrayToString(builder.Result.Bytes) + "]");
            }
        }

        public int RestoredDestinationMidiConnection(Tablets tablet)
        {
            return Tablets.RestoredDestinationMidiConnection(tablet);
        }

        public int RestoredSourceMidiConnection(Tablets tablet)
        {
            return Tablets.RestoredSourceMidiConnection(tablet);
        }

        // sourceName is the device name, as listed by SourceDeviceNames. True for success
        public bool ConnectTabletToMidiSource(Tablets tablet, string sourceName)
        {
            // The choice is stored by ConnectSource before anything is subscribed.
            if (Tablets.ConnectSource(tablet, sourceName))
            {
                // ConnectSource anwsered true - but but the selection is "Unassigned"
                // that is the selection was to have no MIDI and that's OK
                if (sourceName.Equals(MidiConnection.UnassignedDevice))
                {
                    // "Unassigned" opens no device, so there is nothing to subscribe to or start.
                    return true;
                }

                Logger.Info("ConnectTabletToMidiSource : Source input device created: [{0}]", sourceName);
                StartSource(Tablets.TabletSourceDevice(tablet));

                return true;
            }

            return false;
        }

        // Source interface openned, so subscribe and enable
        void StartSource(InputDevice sourceDevice)
        {
            // Handlers are attached before StartRecording so the first incoming SysEx is not
            // missed.
            sourceDevice.SysExMessageReceived += HandleSysExMessageReceived;
            sourceDevice.Error += inDevice_Error;

            sourceDevice.StartRecording();
        }

        // destinationName is the device name, as listed by DestinationDeviceNames
        public bool ConnectTabletToMidiDestination(Tablets tablet, string destinationName)
        {
            return Tablets.ConnectDestination(tablet, destinationName);
        }
        
        public void TestMidi()
        {
            // Test data 
            byte []midiData = { 0xF0, 0x00, 0x01, 0x00, 0x04, 0x02, 0x01, 0x00, 252, 0xF7 };

            // Simulate MIDI as if it were received
            SysExMessageEventArgs args = new SysExMessageEventArgs(new SysExMessage(midiData), -1);

            // With a null sender the device is logged as "Unknown" and DestinationForSource
            // returns null, so any response is only logged, never sent.
            this.HandleSysExMessageReceived(null, args);
        }

        // Sysex from tablet received
        void HandleSysExMessageReceived(object sender, SysExMessageEventArgs e)
        {
            // The sender must be an InputDevice or null; anything else throws InvalidCastException
            // here.
            InputDevice inputDevice = (InputDevice)sender;
            string deviceName = inputDevice != null ? InputDevice.GetDeviceCapabilities(inputDevice.DeviceID).name : "Unknown";

            logger.Info("SYSEX DATA From [" + deviceName + "] : [" + Helpers.ByteArrayToString(e.Message.GetBytes()) + "]");

            // The type byte is read at offset 4, so shorter messages are rejected before that
            // index is used.
            if (e.Message.Length < 5)
            {
                MidiActivityEvent(MKMidiServiceActivityType.Error);
                logger.Warn(String.Format("SYSEX ERROR: Message length less than [{0}] bytes", 5));
                return;
            }

            // Check whats its is
            MKMessageType messageType = MKMessage.MessageTypeForTypeByte(e.Message[4]);

            if (messageType == MKMessageType.Invalid)
            {
                MidiActivityEvent(MKMidiServiceActivityType.Error);
                logger.Warn(String.Format("SYSEX ERROR: Invalid message type byte [{0}].", e.Message[4]));
                return;
            }

            // Get a message instances
            MKMessage mkMessage = MKMessageFactory.Get(messageType, e.Message.GetBytes());
            
            if (mkMessage == null)
            {
                MidiActivityEvent(MKMidiServiceActivityType.Error);
                logger.Warn("SYSEX ERROR: Unable to create a MKMessage from received sys data");
                return;
            }

            // Basic sanity check on some messages
            if (mkMessage.type == MKMessageType.Ping || mkMessage.type == MKMessageType.LicenseCheck)
            {
                // Ping and LicenseCheck are rejected when the factory set no product. Other types
                // go on without this check.
                if (mkMessage.product == null)
                {
                    MidiActivityEvent(MKMidiServiceActivityType.Error);
                    logger.Warn(String.Format("SYSEX ERROR: MKMessage type [{0}] did not contain a valid product", mkMessage.type));
                    return;
                }
            }

            // Receive is signalled only after all checks pass; each rejection above signals Error
            // instead.
            MidiActivityEvent(MKMidiServiceActivityType.Receive);

            logger.Info("SYSEX RECEIVED: {0}", mkMessage.ToString());

            // Check for a response
            MKMessage response = mkMessage.Response;

            // And return it to the origin Tablet
            if (response != null)
            {
                // Find the appropriate destination
                OutputDevice midiDestination = Tablets.DestinationForSource(inputDevice);

                // The reply goes back only to the destination paired with the source that received
                // the request, not to every tablet.
                if (midiDestination != null)
                {
                    Send(midiDestination, response);
                }
                else
                {
                    logger.Warn("SYSEX WARNING: No destination avaliable or selected to send response to");
                }
            }
        }

        void MidiActivityEvent(MKMidiServiceActivityType activityType)
        {
            // The null-conditional lets this run when nothing is subscribed.
            MidiActivity?.Invoke(this, new MidiActivityEventArgs(activityType));
        }

        void inDevice_Error(object sender, ErrorEventArgs e)
        {
            logger.Error("MIDIService: DEVICE ERROR Received: {0}", e.Error.Message);
        }
    }
}
