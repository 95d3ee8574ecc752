using System.Collections.Generic;

namespace MKConnect.Model
{
    /// <summary>
    /// The DAW plug-in's second message: the three bytes of a MIDI channel message.
    /// </summary>
    public struct DAWStage2
    {
        public byte status;
        public byte data1;
        public byte data2;

        public DAWStage2(List<byte> byteList)
        {
            status = byteList[0];
            data1 = byteList[1];
            data2 = byteList[2];
        }

        public byte[] MidiData()
        {
            return new byte[] { status, data1, data2 };
        }
    }
}
