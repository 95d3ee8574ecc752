// Stand-in for the Sanford.Multimedia.Midi library over files as MIDI ports: see MidiPorts.cs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Sanford.Multimedia.Midi
{
    /// <summary>
    /// An input port: once recording, follows its file and delivers each complete SysEx appended
    /// to it. Other bytes are dropped.
    /// </summary>
    public class InputDevice
    {
        private readonly string file;
        private readonly SynchronizationContext context;
        private volatile bool recording;

        /// <summary>
        /// This stub ignores postDriverCallbackToDelegateQueue.
        /// </summary>
        public InputDevice(int deviceID, bool postEventsOnCreationContext, bool postDriverCallbackToDelegateQueue)
        {
            // A missing port throws InvalidOperationException here, whereas the library throws
            // InputDeviceException when the device fails to open.
            file = MidiPorts.Open("in", deviceID);
            DeviceID = deviceID;
            context = postEventsOnCreationContext ? SynchronizationContext.Current : null;
        }

        public event EventHandler<SysExMessageEventArgs> SysExMessageReceived;

        public event EventHandler<ErrorEventArgs> Error;

        public static int DeviceCount => MidiPorts.Files("in").Length;

        public int DeviceID { get; }

        public static DeviceCapabilities GetDeviceCapabilities(int deviceID)
        {
            return MidiPorts.Capabilities("in", deviceID);
        }

        public void StartRecording()
        {
            // Like a device, it delivers only what arrives after recording starts.
            FileStream stream = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
            stream.Seek(0, SeekOrigin.End);
            recording = true;
            new Thread(() => Record(stream)) { IsBackground = true, Name = "MIDI in " + DeviceID }.Start();
        }

        public void Reset()
        {
            recording = false;
        }

        public void Close()
        {
            // In this stub, Close only stops the reader thread; the library's Close also disposes
            // the device.
            recording = false;
        }

        private void Record(FileStream stream)
        {
            byte[] buffer = new byte[4096];
            List<byte> sysEx = null;
            using (stream)
            {
                while (recording)
                {
                    int count;
                    try
                    {
                        count = stream.Read(buffer, 0, buffer.Length);
                    }
                    catch (Exception ex)
                    {
                        Raise(Error, new ErrorEventArgs(ex));
                        return;
                    }
                    if (count == 0)
                    {
                        Thread.Sleep(10);
                    }
                    for (int i = 0; i < count; i++)
                    {
                        if (buffer[i] == 0xF0)
                        {
                            sysEx = new List<byte>();
                        }
                        if (sysEx == null)
                        {
                            continue;
                        }
                        sysEx.Add(buffer[i]);
                        if (buffer[i] == 0xF7)
                        {
                            Raise(SysExMessageReceived, new SysExMessageEventArgs(new SysExMessage(sysEx.ToArray()), 0));
                            sysEx = null;
                        }
                    }
                }
            }
        }

        private void Raise<T>(EventHandler<T> handler, T args)
        {
            if (handler == null)
            {
                return;
            }
            if (context != null)
            {
                context.Post(state => handler(this, args), null);
            }
            else
            {
                handler(this, args);
            }
        }
    }
}
