using System.Collections.Generic;
using System.Net.Sockets;
using NLog;

namespace MKConnect.Services
{
    // receiveState object - stores the recieved data waiting to be processed.
    internal class StateObject
    {
        // - Client  socket.
        public Socket workSocket = null;
        // - Size of receive buffer.
        public const int BufferSize = 4096;

        // - Receive buffer.
        public byte[] buffer = new byte[BufferSize];

        // Recevived message buffer.
        public List<byte> byteList = new List<byte>();
        // - Next message type to be received.
        public DAWMessageType nextDAWMessageType;
    }
}
