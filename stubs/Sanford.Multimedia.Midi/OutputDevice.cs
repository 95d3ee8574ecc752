// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
using System.IO;

namespace Sanford.Multimedia.Midi
{
    /// <summary>
    /// An output port: each message sent is appended to its file.
    /// </summary>
    public class OutputDevice : OutputDeviceBase
    {
        private readonly string file;

        public OutputDevice(int deviceID) : base(deviceID)
        {
            file = MidiPorts.Open("out", deviceID);
        }

        public static int DeviceCount => MidiPorts.Files("out").Length;

        public void Send(SysExMessage message)
        {
            Append(message.GetBytes());
        }

        public void Send(ChannelMessage message)
        {
            Append(message.Bytes);
        }

        public void Close()
        {
        }

        private void Append(byte[] bytes)
        {
            using (FileStream stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }
    }
}
