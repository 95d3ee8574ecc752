using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace Tests
{
    /// <summary>
    /// A fresh MIDI_PORTS folder for the stand-in's ports, and no stored MKConnect settings.
    /// </summary>
    internal sealed class TestPorts : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TestPorts()
        {
            Directory.CreateDirectory(Path.Combine(folder, "in"));
            Directory.CreateDirectory(Path.Combine(folder, "out"));
            Environment.SetEnvironmentVariable("MIDI_PORTS", folder);
            Registry.CurrentUser.DeleteSubKeyTree(@"SOFTWARE\MKConnect", false);
        }

        /// <summary>
        /// Makes the port and gives its file.
        /// </summary>
        public string Port(string direction, string name)
        {
            string file = Path.Combine(folder, direction, name);
            File.WriteAllBytes(file, new byte[0]);
            return file;
        }

        public static void Append(string file, params byte[] bytes)
        {
            using (FileStream stream = new FileStream(file, FileMode.Append, FileAccess.Write, FileShare.ReadWrite))
            {
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        /// <summary>
        /// Pumps the window messages until the condition holds, for five seconds at most.
        /// </summary>
        public static bool WaitFor(Func<bool> condition)
        {
            DateTime end = DateTime.Now.AddSeconds(5);
            while (!condition())
            {
                if (DateTime.Now > end)
                {
                    return false;
                }
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("MIDI_PORTS", null);
            Directory.Delete(folder, true);
        }
    }
}
