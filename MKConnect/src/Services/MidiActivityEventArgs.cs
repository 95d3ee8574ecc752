/*
 * Event arguments that carry only the MKMidiServiceActivityType of a MIDI service activity.
 */
using System;

namespace MKConnect.Services
{
    public class MidiActivityEventArgs : EventArgs
    {
        public MKMidiServiceActivityType type;

        public MidiActivityEventArgs(MKMidiServiceActivityType type)
        {
            this.type = type;
        }
    }
}
