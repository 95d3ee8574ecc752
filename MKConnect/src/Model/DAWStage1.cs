using System.Collections.Generic;

namespace MKConnect.Model
{
    /// <summary>
    /// The DAW plug-in's first message: the type of the message that follows, 4 bytes little-endian.
    /// </summary>
    public struct DAWStage1
    {
        public int type;

        public DAWStage1(List<byte> byteList)
        {
            type = byteList[0] | byteList[1] << 8 | byteList[2] << 16 | byteList[3] << 24;
        }
    }
}
