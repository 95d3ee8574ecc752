// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
namespace Sanford.Multimedia.Midi
{
    public class OutputDeviceBase
    {
        protected OutputDeviceBase(int deviceID)
        {
            DeviceID = deviceID;
        }

        public int DeviceID { get; }

        public static DeviceCapabilities GetDeviceCapabilities(int deviceID)
        {
            return MidiPorts.Capabilities("out", deviceID);
        }
    }
}
