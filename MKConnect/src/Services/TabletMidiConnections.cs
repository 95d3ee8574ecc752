using System;
using System.Collections.Generic;
using Sanford.Multimedia.Midi;
using NLog;

namespace MKConnect.Services
{
    // MIDI devices are one per tablet, even if two or three more more tablets have the same midi
    // interface selected. This is to easily detect tablet disconnections so any tablet on that
    // interface can take control of the active midi stream. Interfaces cannot be sharded between
    // more than one application, so we do it ourselves

    public class TabletMidiConnections 
    {
        // MIDI device holders for each tablet CH1, CH2 and CH3.
        const int numTablets = 3;
        /// <summary>
        /// One MidiConnection per tablet, indexed by (int)Tablets, so the enum values must run from
        /// 0 to numTablets-1. Any other value throws ArgumentOutOfRangeException.
        /// </summary>
        List<MidiConnection> tablets;

        public TabletMidiConnections()
        {
            tablets = new List<MidiConnection>();
            for (int i = 0; i < numTablets; ++i)
            {
                tablets.Add(new MidiConnection());
            }
        }

        ~TabletMidiConnections()
        {
            // Nothing for now
        }

        public void Shutdown()
        {
            foreach (MidiConnection connection in tablets)
            {
                connection.Shutdown();
            }
            logger.Info("TabletMidiConnections Shutdown()");
        }

        // Return true if the midi source device was opened for this Tablet
        public bool ConnectSource(Tablets tablet, string sourceName)
        {
            bool result = tablets[(int)tablet].AddSource(sourceName);

            // Usually there is a selected midi source
            string name = sourceName;
 
            // If it wouldn't open we will store the error
            if (!result)
            {
                name = MidiConnection.UnassignedDevice;
            }
            // The name is stored whether or not the open worked. On failure "Unassigned"
            // overwrites the stored name, so the next RestoreConnections will not try the failed
            // device again.
            SaveSourceConnection(tablet, name);

            return result;
        }

        public InputDevice TabletSourceDevice(Tablets tablet)
        {
            return tablets[(int)tablet].sourceDevice;
        }

        // Return true if the midi destination device was opened for this Tablet
        public bool ConnectDestination(Tablets tablet, string destinationName)
        {
            bool result = tablets[(int)tablet].AddDestination(destinationName);

            // Usually there is a selected midi destination
            string name = destinationName;

            // If it wouldn't open we will store the error
            if (!result)
            {
                name = MidiConnection.UnassignedDevice;
            }
            // As with sources, a failed open replaces the stored destination name with
            // "Unassigned".
            SaveDestinationConnection(tablet, name);
   
            return result;
        }

        public OutputDevice TabletDestinationeDevice(Tablets tablet)
        {
            return tablets[(int)tablet].destinationDevice;
        }

        public OutputDevice DestinationForSource(InputDevice sourceDevice)
        {
            if (sourceDevice == null)
            {
                return null;
            }

            foreach (MidiConnection connection in tablets)
            {
                // Matching is on the device object, not the interface name. The first tablet in
                // CH1 to CH3 order whose source is this object supplies the destination.
                if (connection.sourceDevice != null && connection.sourceDevice == sourceDevice)
                {
                    return connection.destinationDevice;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the position of the stored destination name in the current
        /// DestinationDeviceNames list, for selecting it, or -1 if the tablet has no destination or
        /// the name is no longer listed. With the list [A, B, C] and a stored name of B, the result
        /// is 1.
        /// </summary>
        public int RestoredDestinationMidiConnection(Tablets tablet)
        {
            int restoredConnection = -1;  // Nothing connected

            // Did the user select a tablet midi destination
            if (tablets[(int)tablet].destinationDevice != null)
            {
                string restoredName = tablets[(int)tablet].destinationDeviceName;

                List<string> destinationNames = MidiConnection.DestinationDeviceNames();

                for (int i = 0; i < destinationNames.Count; ++i)
                {
                    // Exact, case-sensitive match on the full name.
                    if (destinationNames[i].Equals(restoredName))
                    {
                        logger.Info("Restore Destination Tablet [{0}] Name [{1}] ", tablet, restoredName);
                        restoredConnection = i;
                        break;
                    }
                }

                // The stored name is no longer offered by the system, so the tablet is cleared and
                // "Unassigned" is stored. The next start will not look for that name again.
                if (restoredConnection == -1)
                {
                    // Didn't find the restored Destination connection, nothing to select and this Tablet
                    // has no MIDI destination connection. Bah!
                    tablets[(int)tablet].destinationDeviceName = null;
                    tablets[(int)tablet].destinationDevice = null;
                    SaveDestinationConnection(tablet, MidiConnection.UnassignedDevice);
                }
            }

            return restoredConnection;
        }

        /// <summary>
        /// Same contract as RestoredDestinationMidiConnection, but checked against
        /// SourceDeviceNames.
        /// </summary>
        public int RestoredSourceMidiConnection(Tablets tablet)
        {
            int restoredConnection = -1;  // Nothing connected

            // Did the user select a tablet midi source
            if (tablets[(int)tablet].sourceDevice != null)
            {
                string restoredName = tablets[(int)tablet].sourceDeviceName;

                List<string> sourceNames = MidiConnection.SourceDeviceNames();

                for (int i = 0; i < sourceNames.Count; ++i)
                {
                    if (sourceNames[i].Equals(restoredName))
                    {
                        logger.Info("Restore Source Tablet [{0}] Name [{1}] ", tablet, restoredName);
                        restoredConnection = i;
                        break;
                    }
                }

                if (restoredConnection == -1)
                {
                    // Didn't find the restored Source connection, nothing to select and this Tablet
                    // has no MIDI Source connection. Bah!
                    tablets[(int)tablet].sourceDeviceName = null;
                    tablets[(int)tablet].sourceDevice = null;
                    SaveSourceConnection(tablet, MidiConnection.UnassignedDevice);
                }
            }

            return restoredConnection;
        }

        /// <summary>
        /// Reads the six stored names and reopens them. Each Connect call writes its key back, so a
        /// device that fails to open is stored as "Unassigned" from here on.
        /// </summary>
        public void RestoreConnections()
        {
            Utility.ModifyRegistry modifyRegistry = new Utility.ModifyRegistry();

            ConnectSource(Tablets.Tablet_1, modifyRegistry.Read("tablet1MidiFromName"));
            ConnectSource(Tablets.Tablet_2, modifyRegistry.Read("tablet2MidiFromName"));
            ConnectSource(Tablets.Tablet_3, modifyRegistry.Read("tablet3MidiFromName"));

            ConnectDestination(Tablets.Tablet_1, modifyRegistry.Read("tablet1MidiToName"));
            ConnectDestination(Tablets.Tablet_2, modifyRegistry.Read("tablet2MidiToName"));
            ConnectDestination(Tablets.Tablet_3, modifyRegistry.Read("tablet3MidiToName"));
        }

        void SaveSourceConnection(Tablets tablet, string midiConnectionName)
        {
            // Save this tablets midi source assignment
            Utility.ModifyRegistry modifyRegistry = new Utility.ModifyRegistry();
            logger.Info("Saving Source Tablet [{0}] Name [{1}] ", tablet, midiConnectionName);
            // Any value other than Tablet_1 and Tablet_2 is stored under the tablet 3 key.
            switch (tablet)
            {
                case Tablets.Tablet_1:
                    modifyRegistry.Write("tablet1MidiFromName", midiConnectionName);
                    break;
                case Tablets.Tablet_2:
                    modifyRegistry.Write("tablet2MidiFromName", midiConnectionName);
                    break;
                default:
                    modifyRegistry.Write("tablet3MidiFromName", midiConnectionName);
                    break;
            }
        }

        void SaveDestinationConnection(Tablets tablet, string midiConnectionName)
        {
            // Save this tablets midi destination assignment
            Utility.ModifyRegistry modifyRegistry = new Utility.ModifyRegistry();
            logger.Info("Saving Destination Tablet [{0}] Name [{1}] ", tablet, midiConnectionName);
            switch (tablet)
            {
                case Tablets.Tablet_1:
                    modifyRegistry.Write("tablet1MidiToName", midiConnectionName);
                    break;
                case Tablets.Tablet_2:
                    modifyRegistry.Write("tablet2MidiToName", midiConnectionName);
                    break;
                default:
                    modifyRegistry.Write("tablet3MidiToName", midiConnectionName);
                    break;
            }
        }

        // Direct DAW incoming MIDI channel messages to all tablets that have
        // a destination MIDI device - most useful for program change
        public bool SendToAllTablets(ChannelMessage message)
        {
            // True when at least one tablet has a destination. The message goes out once per
            // tablet, so an interface chosen by two tablets receives it twice.
            bool messageSentSomewhere = false;

            // Send to any Tablet that is connected. A native tablet app can filter the message
            foreach (MidiConnection connection in tablets)
            {
                if (connection.destinationDevice != null)
                {
                    connection.destinationDevice.Send(message);
                    logger.Info("MIDI Send to destination " + connection.destinationDeviceName);
                    messageSentSomewhere = true;
                }
            }
            return messageSentSomewhere;
        }

        static Logger logger = LogManager.GetCurrentClassLogger();
    }
}
