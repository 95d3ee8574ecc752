// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
using System;

namespace Sanford.Multimedia.Midi
{
    public class SysExMessageEventArgs : EventArgs
    {
        public SysExMessageEventArgs(SysExMessage message, int timestamp)
        {
            Message = message;
        }

        public SysExMessage Message { get; }
    }
}
