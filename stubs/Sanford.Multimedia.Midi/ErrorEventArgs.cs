// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
using System;

namespace Sanford.Multimedia
{
    public class ErrorEventArgs : EventArgs
    {
        public ErrorEventArgs(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }
    }
}
