// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
namespace Sanford.Multimedia.Midi
{
    public class SysExMessage
    {
        private readonly byte[] data;

        public SysExMessage(byte[] data)
        {
            this.data = (byte[])data.Clone();
        }

        public byte this[int index] => data[index];

        public int Length => data.Length;

        public byte[] GetBytes()
        {
            return (byte[])data.Clone();
        }
    }
}
