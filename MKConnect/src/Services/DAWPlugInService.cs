/*
 * Runs a TCP server on the loopback interface that accepts DAW plug-in connections and decodes a
 * repeating two-message sequence from each client's byte stream. Start blocks its calling thread
 * in an accept loop, and a shared ManualResetEvent makes each asynchronous accept finish before
 * the next one begins. Each accepted client gets its own StateObject holding the receive buffer,
 * the accumulated bytes and the next expected stage. ReadCallback appends the received bytes and
 * parses stage 1 and stage 2 structures in turn, raising DAWActivity for each completed stage 2.
 * Shutdown clears the listening flag and closes the listening socket, which lets the loop exit.
 */
using MKConnect.Model;
using MKConnect.Utility;
using NLog;
using Sanford.Multimedia.Midi;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Threading;

namespace MKConnect.Services
{
    public class DAWPlugInService
    {
        // MARK: public members

        public DAWPlugInService() { }

        /// <summary>
        /// Clearing isListening before closing matters. Closing completes the pending accept, and
        /// AcceptCallback then sees the flag false and returns before calling EndAccept. Its
        /// allDone.Set releases Start's loop, which tests the flag and exits.
        /// </summary>
        public void Shutdown()
        {
            isListening = false;
            if (listeningSocket != null)
            {
                listeningSocket.Close();
            }
            logger.Info("DAW PlugIn Service Shutdown()");
        }

        public void Start()
        {
            // Only the address family of the first IPv4 host address is used. The socket is bound
            // to the loopback endpoint, so clients must connect from the same machine on PORT.
            // With no IPv4 address in the host list, ipAddress is null and reading its
            // AddressFamily throws outside the try below.
            IPAddress ipAddress = Dns.GetHostEntry(Dns.GetHostName()).AddressList.FirstOrDefault(a => a.AddressFamily == AddressFamily.InterNetwork);
            IPEndPoint localEndPoint = new(IPAddress.Loopback, PORT);

            listeningSocket = new Socket(
                ipAddress.AddressFamily,
                SocketType.Stream,
                ProtocolType.Tcp);

            logger.Debug("Listening socket {0}", listeningSocket);

            try
            {
                listeningSocket.Bind(localEndPoint);
                // Up to 100 pending connections may queue before they are accepted.
                listeningSocket.Listen(100);

                isListening = true;

                while (isListening)
                {
                    // The reset must come before BeginAccept so that WaitOne blocks until this
                    // accept's callback calls Set. Without it, the event left set by the previous
                    // callback would let the loop start accepts without waiting.
                    allDone.Reset();

                    logger.Debug("Waiting for a connection...");
                    listeningSocket.BeginAccept(new AsyncCallback(AcceptCallback), listeningSocket);

                    allDone.WaitOne();
                }
            }
            catch (Exception ex)
            {
                // A bind, listen or accept exception ends Start, and with it the accept loop.
                logger.Error("TCP Bind Listen Accept : ERROR : {0}", ex.Message);
            }
            logger.Debug("Listening socket, isListening [{0}]", isListening);
        }

        // MARK: Events

        public event EventHandler DAWActivity;

        // MARK: private

        private const int READ_SIZE = 4096;
        private const int PORT = 55501;

        /// <summary>
        /// allDone is static, so every instance of this class shares the same event.
        /// </summary>
        private static Logger logger = LogManager.GetCurrentClassLogger();
        private Socket? listeningSocket;
        private static ManualResetEvent allDone = new(false);
        private bool isListening;

        /// <summary>
        /// Set runs first, before the early return and before EndAccept can throw, so Start's loop
        /// is released to issue the next accept or to see shutdown.
        /// </summary>
        private void AcceptCallback(IAsyncResult ar)
        {
            allDone.Set();

            if (!isListening)
            {
                logger.Debug("AcceptCallback isListening [{0}]", isListening);
                return;
            }

            Socket listener = (Socket)ar.AsyncState;
            // EndAccept yields the connected client socket, and the listener keeps listening.
            Socket clientSocket = listener.EndAccept(ar);

            logger.Debug("Accept callback connection established");

            StateObject state = new StateObject();
            state.workSocket = clientSocket;
            // Every new session starts out expecting a stage 1 message.
            state.nextDAWMessageType = DAWMessageType.stage1;

            try
            {
                // If this fails, only this client socket is shut down and closed; the listener is
                // not affected.
                clientSocket.BeginReceive(state.buffer, 0, READ_SIZE, 0, new AsyncCallback(ReadCallback), state);
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Unexpected exception SOCKET BeginReceive. SOCKET Shutdown");
                clientSocket.Shutdown(SocketShutdown.Both);
                clientSocket.Close();
            }
        }

        /// <summary>
        /// Each callback completes one receive, appends the bytes to the session's byteList,
        /// decodes as many complete messages as are buffered, then starts the next receive with the
        /// same state. Because bytes carry over between callbacks, a message split across receives
        /// is parsed once enough bytes have arrived.
        /// </summary>
        private void ReadCallback(IAsyncResult ar)
        {
            StateObject state = (StateObject)ar.AsyncState;
            Socket handler = state.workSocket;

            int bytesRead;
            try
            {
                bytesRead = handler.EndReceive(ar);
            }
            catch (Exception ex)
            {
                // A receive error closes the session without starting another receive.
                logger.Error(ex, "Unexpected exception SOCKET EndReceive. Closing session");
                handler.Close();
                return;
            }

            if (bytesRead > 0)
            {
                logger.Debug("Read callback, [{0}] bytes received", bytesRead);

                // Take(bytesRead) copies only the filled part of the buffer, since the rest still
                // holds bytes from earlier reads.
                state.byteList.AddRange(state.buffer.Take(bytesRead));

                try
                {
                    // The loop ends only when byteList is empty or an exception is thrown. When
                    // fewer bytes remain than the next structure needs, the Process method throws
                    // InsufficentDataDAWMessage, which the catch below logs. The partial bytes and
                    // nextDAWMessageType are left as they are, so parsing resumes after the next
                    // receive.
                    while (state.byteList.Count() > 0)
                    {
                        switch (state.nextDAWMessageType)
                        {
                            case DAWMessageType.stage1:
                                DAWStage1 dawStage1Message = ProcessDAWMessageStage1(state, bytesRead);
                                // The stage advances only after a successful parse, because a
                                // throw skips this assignment.
                                state.nextDAWMessageType = DAWMessageType.stage2;
                                logger.Debug("Stage 1:" + dawStage1Message.ToString());
                                break;

                            case DAWMessageType.stage2:
                                DAWStage2 dawStage2Message = ProcessDAWMessageStage2(state, bytesRead);
                                state.nextDAWMessageType = DAWMessageType.stage1;
                                logger.Debug("Stage 2:" + dawStage2Message.ToString());
                                // Only stage 2 messages raise DAWActivity.
                                DAWActivityEvent(dawStage2Message);
                                break;

                            default:
                                logger.Debug("Invalid DAW message Type [{0}]", state.nextDAWMessageType);
                                break;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // The session stays open after a parse error; the bytes still buffered are
                    // tried again once more data arrives.
                    logger.Error(ex, string.Format("DAW message processing error, DAW message [{0}]", state.nextDAWMessageType));
                }

                try
                {
                    // This re-arms the receive so the session keeps reading after each batch.
                    handler.BeginReceive(state.buffer, 0, READ_SIZE, 0, new AsyncCallback(ReadCallback), state);
                }
                catch (Exception ex)
                {
                    logger.Error(ex, "Unexpected exception SOCKET BeginReceive. Shutting down seesion");
                    handler.Shutdown(SocketShutdown.Both);
                    handler.Close();
                }
            }
            else
            {
                // A zero-byte read means the peer closed the connection in an orderly way.
                logger.Debug("Zero bytes read, client terminated session");
                handler.Shutdown(SocketShutdown.Both);
                handler.Close();
            }
        }

        private DAWStage1 ProcessDAWMessageStage1(StateObject state, int bytesRead)
        {
            // Marshal.SizeOf gives the unmanaged size of the DAWStage1 layout, which is the number
            // of bytes one stage 1 message occupies at the front of byteList.
            int byteStage1Count = Marshal.SizeOf(typeof(DAWStage1));
            
            if (state.byteList.Count < byteStage1Count)
            {
                string message = string.Format("DAW Stage 1 message, requires more data, available [{0}], requires [{1}]", state.byteList.Count, byteStage1Count);
                logger.Debug(message);
                
                throw new InsufficentDataDAWMessage(message);
            }

            DAWStage1 dawStage1Message = new DAWStage1(state.byteList);
            // The consumed bytes are removed right after construction, so the next message begins
            // at index 0.
            state.byteList.RemoveRange(0, byteStage1Count);

            // The type check runs after removal, so a stage 1 of the wrong type is dropped from
            // the buffer. The resulting InvalidDAWMessage leaves nextDAWMessageType at stage1, and
            // the following bytes are then read as a fresh stage 1.
            if (dawStage1Message.type != Convert.ToInt32(Stage1Type.stage2))
            {
                throw new InvalidDAWMessage(string.Format("Unexpected Stage1 message type [{0}]", dawStage1Message.type));
            }

            return dawStage1Message;
        }

        private DAWStage2 ProcessDAWMessageStage2(StateObject state, int bytesRead)
        {
            int byteStage2Count = Marshal.SizeOf(typeof(DAWStage2));
            if (state.byteList.Count < byteStage2Count)
            {
                string message = string.Format("DAW Stage 2 message, requires more data, available [{0}], requires [{1}]", state.byteList.Count, byteStage2Count);
                logger.Debug(message);
                throw new InsufficentDataDAWMessage(message);
            }

            // Stage 2 follows the same consume-from-front pattern as stage 1, but its content is
            // not checked.
            DAWStage2 dawStage2Message = new DAWStage2(state.byteList);
            state.byteList.RemoveRange(0, byteStage2Count);
            return dawStage2Message;
        }

        /// <summary>
        /// The send is asynchronous; its completion and any error are handled only in SendCallback.
        /// </summary>
        private void Send(Socket handler, byte[] data)
        {
            // Begin sending the data to the remote device.
            
            handler.BeginSend(data, 0, data.Length, 0,
                               new AsyncCallback(SendCallback), handler);
        }

        private void SendCallback(IAsyncResult ar)
        {
            try
            {
                // Retrieve the socket from the async state.
                Socket handler = (Socket)ar.AsyncState;
                // Complete sending the data to the remote device.
                int bytesSent = handler.EndSend(ar);

                logger.Debug(string.Format("Sent [{0}] bytes to client", bytesSent));
            }
            catch (Exception e)
            {
                // Send errors are only logged at Debug level and do not close the session.
                logger.Debug(e, "Socket send error");
            }
        }

        private void DAWActivityEvent(DAWStage2 dawStage2Message)
        {
            // Handlers run synchronously on the thread executing ReadCallback, so a slow handler
            // delays the next receive for that client.
            DAWActivity?.Invoke(this, new DAWActivityEventArgs(DAWServiceActivityType.Send, dawStage2Message));
        }
    }
}
