/*
 * Turns a raw MIDI status byte into a message kind. Channel messages keep only their upper four
 * bits, so all sixteen channels map to one value. System messages from 0xF0 up are matched byte
 * for byte. A second method sorts a status byte into the groups named by EventType.
 */
namespace MIDIKinetics
{
    public enum CommandType
    {
        /// <summary>
        /// Channel message values have a zero low nibble, because the channel number carried there
        /// is stripped before matching.
        /// </summary>
        noteOff = 0b10000000,
        noteOn = 0b10010000,
        aftertouch = 0b10100000,
        controlChange = 0b10110000,
        programChange = 0b11000000,
        channelPressure = 0b11010000,
        pitchbend = 0b11100000,
        sysexStart = 0b11110000,
        midiTimeCode = 0b11110001,
        songPosition = 0b11110010,
        songSelect = 0b11110011,
        undefined1 = 0b11110100,
        undefined2 = 0b11110101,
        tuneRequest = 0b11110110,
        sysexEnd = 0b11110111,
        timingClock = 0b11111000,
        undefined3 = 0b11111001,
        songStart = 0b11111010,
        songContinue = 0b11111011,
        songStop = 0b11111100,
        undefined4 = 0b11111101,
        activeSensing = 0b11111110,
        deviceReset = 0b11111111
    }

    public static class CommandTypeExtensions
    {
        public static CommandType fromStatusByte(this CommandType commandType, byte statusByte)
        {
            if (statusByte < 0b11110000)
            {
                // Masking clears the channel bits, so 0x93 becomes 0x90, which is noteOn.
                return (CommandType)(statusByte & 0b11110000);
            }
            return (CommandType)statusByte;
        }

        public static EventType fromStatusByte(this EventType eventType, byte statusByte)
        {
            // The groups are checked in rising order of their ranges. A byte in none of them, such
            // as a data byte below 0x80, returns the receiver unchanged.
            if (statusByte >= EventType.channelVoice.statusByteMin() && statusByte <= EventType.channelVoice.statusByteMax())
            {
                return EventType.channelVoice;
            }
            else if (statusByte >= EventType.systemCommon.statusByteMin() && statusByte <= EventType.systemCommon.statusByteMax())
            {
                return EventType.systemCommon;
            }
            if (statusByte >= EventType.systemRealtime.statusByteMin() && statusByte <= EventType.systemRealtime.statusByteMax())
            {
                return EventType.systemRealtime;
            }
            return eventType;
        }
    }
}
