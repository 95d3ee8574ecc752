// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
namespace Sanford.Multimedia.Midi
{
    public class ChannelMessage
    {
        public ChannelMessage(byte[] bytes)
        {
            Bytes = bytes;
        }

        /// <summary>
        /// The status byte, then the data bytes the command carries.
        /// </summary>
        public byte[] Bytes { get; }
    }
}
