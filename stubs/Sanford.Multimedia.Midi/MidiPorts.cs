// Stand-in for the Sanford.Multimedia.Midi library and the machine's MIDI devices, which no package
// registry here serves: only the members MKConnect calls. The folder named by the environment
// variable MIDI_PORTS holds the ports: each file in its in/ is an input port and each file in its
// out/ an output port, numbered in order of their names, a port's name being its file's name.
using System;
using System.IO;
using System.Linq;

namespace Sanford.Multimedia.Midi
{
    internal static class MidiPorts
    {
        /// <summary>
        /// The port files of one direction ("in" or "out") in id order; none without the folder.
        /// </summary>
        public static string[] Files(string direction)
        {
            string folder = Environment.GetEnvironmentVariable("MIDI_PORTS");
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(Path.Combine(folder, direction)))
            {
                return new string[0];
            }
            return Directory.GetFiles(Path.Combine(folder, direction)).OrderBy(file => file, StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// The file of port id; throws, as a failed open does, when there is none.
        /// </summary>
        public static string Open(string direction, int id)
        {
            string[] files = Files(direction);
            if (id < 0 || id >= files.Length)
            {
                throw new InvalidOperationException($"No MIDI {direction} port with id {id}");
            }
            return files[id];
        }

        public static DeviceCapabilities Capabilities(string direction, int id)
        {
            return new DeviceCapabilities { name = Path.GetFileName(Open(direction, id)) };
        }
    }
}
