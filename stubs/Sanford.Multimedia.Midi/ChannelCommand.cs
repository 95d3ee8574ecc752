// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
namespace Sanford.Multimedia.Midi
{
    public enum ChannelCommand
    {
        ProgramChange = 0xC0
    }
}
