/*
 * Holds at most one MIDI output (destination) and one MIDI input (source) device, opened by
 * display name through Sanford.Multimedia.Midi. AddDestination and AddSource each close any device
 * already held on their side. They then accept either the Unassigned placeholder, which leaves
 * that side closed, or an enumerated device name, which is resolved to the first matching device
 * index and opened. A name is recorded only after its device opens. The Close methods clear both
 * device and name, and Shutdown and the finalizer close both sides.
 */
using NLog;
using Sanford.Multimedia.Midi;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MKConnect.Services
{
    public class MidiConnection
    {
        /// <summary>
        /// This placeholder is the first entry of both name lists, and the Add methods accept it to
        /// mean that no device is wanted.
        /// </summary>
        public const string UnassignedDevice = "Unassigned";
        public string destinationDeviceName;
        public string sourceDeviceName;
        public OutputDevice destinationDevice;
        public InputDevice sourceDevice;

        public MidiConnection() { }
        /// <summary>
        /// The finalizer runs on the finalizer thread when the garbage collector reclaims the
        /// object, and it closes any device still open.
        /// </summary>
        ~MidiConnection()
        {
            CloseDestination();
            CloseSource();
        }

        // MARK: public members

        public bool AddDestination(string destinationName)
        {
            logger.Info("AddDestintion : Destination Name [{0}]", destinationName);

            if (destinationName == null)
            {
                logger.Error("AddDestintion : Error destination name is null");
                return false;
            }

            // Because the old device is closed before the new name is checked, a failed add leaves
            // this side with no device, and the previous one is not restored.
            CloseDestination();

            if (destinationName.Equals(UnassignedDevice))
            {
                return true;
            }

            // The name list is enumerated again inside the ID lookup below, so the -1 branch is
            // reached only if the device set changes between the two scans.
            if (!DestinationDeviceNames().Contains(destinationName))
            {
                logger.Error("AddDestintion : Error unable to find destination device name [{0}]", destinationName);
                return false;
            }

            // When several devices share a name, the lowest index wins.
            int destinationId = DestinationDeviceIdForName(destinationName);

            if (destinationId == -1)
            {
                logger.Error("AddDestintion : Error getting device ID [{0}]", destinationName);
                return false;
            }

            if (!ConnectDestinationDevice(destinationId))
            {
                logger.Info("AddDestintion : Falied to Connected to detination [{0}]", destinationName);
                return false;
            }

            destinationDeviceName = destinationName;
            logger.Info("AddDestintion : Connected Succesfully to [{0}]", destinationName);
            return true;
        }

        public bool AddSource(string sourceName)
        {
            logger.Info("AddSource : Source Name [{0}]", sourceName);

            if (sourceName == null)
            {
                logger.Error("AddSource : Error source name is null");
                return false;
            }

            // As with destinations, a failed add leaves no source open.
            CloseSource();

            if (sourceName.Equals(UnassignedDevice))
            {
                return true;
            }

            if (!SourceDeviceNames().Contains(sourceName))
            {
                logger.Error("AddSource : Unable to find source device name [{0}]", sourceName);
                return false;
            }

            int sourceId = SourceDeviceIdForName(sourceName);
            if (sourceId == -1)
            {
                logger.Error("AddSource : Failed getting device ID for source name [{0}]", sourceName);
                return false;
            }

            if (!ConnectSourceDevice(sourceId))
            {
                logger.Info("AddSource : Failed to connect to source [{0}]", sourceName);
                return false;
            }

            sourceDeviceName = sourceName;
            logger.Info("AddSource : Connected Succesfully to [{0}]", sourceName);
            return true;
        }

        public void Shutdown()
        {
            CloseDestination();
            CloseSource();
            logger.Info("MidiConnection Shutdown()");
        }

        /// <summary>
        /// Index 0 is always UnassignedDevice, and device i appears at position i+1. For example,
        /// two inputs give ["Unassigned", name0, name1]. Because of this offset, the ID lookups
        /// scan the devices directly rather than using positions in this list.
        /// </summary>
        public static  List<string> SourceDeviceNames()
        {
            List<string> names = new();
            names.Add(UnassignedDevice);
            for (int i = 0; i < Sanford.Multimedia.Midi.InputDevice.DeviceCount; i++)
            {
                names.Add(Sanford.Multimedia.Midi.InputDevice.GetDeviceCapabilities(i).name);
            }
            return names;
        }

        public static List<string> DestinationDeviceNames()
        {
            List<string> names = new();
            names.Add(UnassignedDevice);
            for (int i = 0; i < OutputDevice.DeviceCount; i++)
            {
                names.Add(OutputDevice.GetDeviceCapabilities(i).name);
            }
            return names;
        }

        /// <summary>
        /// Returns the index of the first input whose name equals name, or -1 if none matches.
        /// </summary>
        private int SourceDeviceIdForName(string name)
        {
            for (int i = 0; i < InputDevice.DeviceCount; i++)
            {
                if (InputDevice.GetDeviceCapabilities(i).name.Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        private int DestinationDeviceIdForName(string name)
        {
            for (int i = 0; i < OutputDevice.DeviceCount; i++)
            {
                if (OutputDevice.GetDeviceCapabilities(i).name.Equals(name))
                {
                    return i;
                }
            }
            return -1;
        }

        private bool ConnectDestinationDevice(int destinationDeviceId)
        {
            try
            {
                // If the constructor throws, destinationDevice keeps its previous value (null
                // after CloseDestination), and false is returned.
                destinationDevice = new OutputDevice(destinationDeviceId);
            }
            catch (Exception ex)
            {
                logger.Error("ConnectDestinationDevice : ERROR creating destination output device: [{0}] {1}", destinationDeviceId, ex.Message);
                return false;
            }

            return true;
        }

        private bool ConnectSourceDevice(int sourceDeviceId)
        {
            try
            {
                sourceDevice = new InputDevice(sourceDeviceId, true, true);
            }
            catch (Exception ex)
            {
                logger.Error("ConnectInputDevice : ERROR creating soruce input device: [{0}] {1}", sourceDeviceId, ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Exceptions from Reset or Close are not caught here; they propagate to the caller and
        /// leave the fields set.
        /// </summary>
        public void CloseSource()
        {
            if (sourceDevice != null)
            {
                sourceDevice.Reset();
                sourceDevice.Close();
                sourceDevice = null;
                sourceDeviceName = null;
            }
        }

        public void CloseDestination()
        {
            if (destinationDevice != null)
            {
                try
                {
                    destinationDevice.Close();
                }
                catch (Exception ex)
                {
                    // The error is logged and the fields are still cleared, so the side counts as
                    // closed even when Close failed.
                    logger.Error("CloseDestination : ERROR closing destination connection: [{0}] {1}, continuing ...", destinationDeviceName, ex.Message);
                }
                destinationDevice = null;
                destinationDeviceName = null;
            }
        }

        private static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();
    }

}
