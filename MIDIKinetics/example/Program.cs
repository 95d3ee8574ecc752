/*
 * Parses each command-line argument as one hex byte, wraps the bytes in an MKMIDIEvent, and prints
 * the command type and event type, both derived from its status byte.
 */
using System;
using System.Globalization;
using System.Linq;
using MIDIKinetics;

namespace MIDIKinetics.Example
{
    /// <summary>
    /// Classifies the MIDI message given as hex bytes on the command line, for example "93 3C 40".
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("Usage: dotnet run --project MIDIKinetics/example -- <MIDI bytes in hex>, for example 93 3C 40");
                return 1;
            }

            // A non-hex argument throws FormatException and one above FF throws OverflowException;
            // a 0x prefix is not accepted.
            byte[] bytes = args.Select(arg => byte.Parse(arg, NumberStyles.HexNumber)).ToArray();
            MKMIDIEvent midiEvent = new MKMIDIEvent(0, bytes, DateTime.Now);

            CommandType commandType = default(CommandType).fromStatusByte(midiEvent.statusByte());
            EventType eventType = EventTypeExtensions.fromStatusByte(default(EventType), midiEvent.statusByte());

            Console.WriteLine("{0} {1}", commandType, eventType);
            return 0;
        }
    }
}
