// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
namespace Sanford.Multimedia.Midi
{
    public class ChannelMessageBuilder
    {
        public ChannelCommand Command { get; set; }

        public int MidiChannel { get; set; }

        public int Data1 { get; set; }

        public int Data2 { get; set; }

        public ChannelMessage Result { get; private set; }

        public void Build()
        {
            // The command is in the high four bits of the status byte and the channel in the low.
            byte status = (byte)((int)Command | (MidiChannel & 0x0F));
            // A program change, the only command here, carries one data byte.
            Result = new ChannelMessage(new byte[] { status, (byte)Data1 });
        }
    }
}
