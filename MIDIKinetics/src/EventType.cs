/*
 * Sorts MIDI status bytes into three groups. Each group is bounded below by its own enum value and
 * above by a hard-coded byte, and fromStatusByte tests a byte against these bounds in turn.
 */
using System;

namespace MIDIKinetics
{
    public static class EventTypeExtensions
    {
        public static byte statusByteMin(this EventType eventType)
        {
            // The enum value itself is the lower bound, so channelVoice yields 0x80.
            return Convert.ToByte(eventType);
        }

        public static byte statusByteMax(this EventType eventType)
        {
            switch (eventType) {
                case EventType.channelVoice:
                    return 0b11101111;
                case EventType.systemCommon:
                    return 0b11110111;
                case EventType.systemRealtime:
                    return 0b11111111;
                // Any value that is not one of the three named groups gets 0 as its upper bound.
                default:
                    return 0x00;
            }
        }

        public static EventType fromStatusByte(this EventType eventType, byte statusByte)
        {
            if (statusByte >= EventType.channelVoice.statusByteMin() && statusByte <= EventType.channelVoice.statusByteMax())
            {
                return EventType.channelVoice;
            }
            else if (statusByte >= EventType.systemCommon.statusByteMin() && statusByte <= EventType.systemCommon.statusByteMax())
            {
                return EventType.systemCommon;
            }
            // 0xF8 passes this check and yields systemRealtime, while bytes under 0x80 fall
            // through to the receiver.
            if (statusByte >= EventType.systemRealtime.statusByteMin() && statusByte <= EventType.systemRealtime.statusByteMax())
            {
                return EventType.systemRealtime;
            }
            return eventType;
        }

        public static EventType channelVoice = EventType.channelVoice;
    }

    public enum EventType
    {
        /// <summary>
        /// Each value is its group's lowest status byte and sits one above the previous group's
        /// maximum, so the ranges 0x80–0xEF, 0xF0–0xF7 and 0xF8–0xFF meet without gaps.
        /// </summary>
        channelVoice = 0b10000000,
        systemCommon = 0b11110000,
        systemRealtime = 0b11111000
    }
}
