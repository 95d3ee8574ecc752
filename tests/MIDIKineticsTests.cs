/*
 * Checks how MIDIKinetics classifies status bytes: the status byte an MKMIDIEvent keeps, the
 * command that fromStatusByte gives, and the event type at the edges of each status range.
 */
using System;
using MIDIKinetics;
using Xunit;

namespace Tests
{
    public class MIDIKineticsTests
    {
        [Fact]
        public void NoteOnOnChannel3IsAChannelVoiceNoteOn()
        {
            MKMIDIEvent midiEvent = new MKMIDIEvent(0, new byte[] { 0x93, 0x3C, 0x40 }, DateTime.Now);

            Assert.Equal(0x93, midiEvent.statusByte());
            // 0x93 still gives noteOn, even though its low nibble carries channel 3.
            Assert.Equal(CommandType.noteOn, default(CommandType).fromStatusByte(midiEvent.statusByte()));
            Assert.Equal(EventType.channelVoice, EventTypeExtensions.fromStatusByte(default(EventType), midiEvent.statusByte()));
        }

        [Fact]
        public void SystemBytesAreKeptWhole()
        {
            // For system bytes the low nibble is part of the command, so 0xF8 gives timingClock.
            Assert.Equal(CommandType.timingClock, default(CommandType).fromStatusByte(0xF8));
        }

        [Theory]
        [InlineData(0xEF, EventType.channelVoice)]
        [InlineData(0xF0, EventType.systemCommon)]
        [InlineData(0xF7, EventType.systemCommon)]
        [InlineData(0xF8, EventType.systemRealtime)]
        [InlineData(0x7F, (EventType)0)]
        public void StatusBytesFallInTheirRangesAndDataBytesGiveTheFallback(byte statusByte, EventType eventType)
        {
            Assert.Equal(eventType, EventTypeExtensions.fromStatusByte((EventType)0, statusByte));
        }
    }
}
