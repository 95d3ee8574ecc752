/*
 * Pairs a MIDI message's raw bytes with a port number and a timestamp.
 */
using System;

namespace MIDIKinetics
{
    public struct MKMIDIEvent
    {
        public int port;
        public byte[] bytes;
        public DateTime timestamp;

        public byte statusByte()
        {
            // The first byte is treated as the status byte, and an empty or null array makes this
            // throw.
            return bytes[0];
        }

        public MKMIDIEvent(
            int port,
            byte[] bytes,
            DateTime timestamp
        ) {
            this.port = port;
            this.bytes = bytes;
            this.timestamp = timestamp;
        }
    }
}
