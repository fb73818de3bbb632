/*
 * Keeps a TCP connection to the chat server, sends a login message on connect, and turns the
 * received byte stream into whole messages. Update must be polled. Each call reads all available
 * bytes, splits them into messages using the header size, and passes each complete message to the
 * handlers in Protocol's shared table. Two receive buffers take turns: after a message is handled,
 * the leftover bytes are copied to the front of the other buffer, and the two buffers swap roles.
 * mReceivedLength always counts the unconsumed bytes at the start of the current buffer.
 */
using System;
using System.Net.Sockets;
using Britenia.SGCard.Models.Chatting.Protocols;
using Assets.Scripts.model.Chatting.Protocols;

namespace Britenia.SGCard.Models.Chatting
{
    public class TcpClient : Protocol
    {
        #region Members
        private Socket clientSocket = null;

        /// <summary>
        /// 131064 bytes each; Update rejects any message whose total size exceeds this, so one
        /// complete message always fits.
        /// </summary>
        private readonly byte[] recv_buffer_a = new byte[MAX_MESSAGE_SIZE * 2];
        private readonly byte[] recv_buffer_b = new byte[MAX_MESSAGE_SIZE * 2];
        /// <summary>
        /// mSwitchBuffer selects the current buffer: false means recv_buffer_a and true means
        /// recv_buffer_b.
        /// </summary>
        private bool mSwitchBuffer = false;
        private int mReceivedLength = 0;

        public bool IsConnected { get; private set; }
        #endregion

        #region Methods
        public TcpClient()
        {
        }

        public bool Connect(string hostName, int port)
        {
            UnityEngine.Debug.Log("Try to Connect to " + hostName + ":" + port);

            // reset recv buffer
            mReceivedLength = 0;
            // The counters are reset so that bytes left from an earlier connection are not read as
            // the start of the new stream.
            mSwitchBuffer = false;


            try
            {
                SPlayer splayer = PlayerController.GetInstance().GetSplayer();
                LoginReq loginreq = new LoginReq(0);
                Message message = new Message();
                message.AddObject(loginreq);
                message.AddString("serverkey");
                message.AddString(splayer.GetUserID().ToString());
                message.AddString(splayer.GetUserNickName());
                // If an exception is thrown after this point, IsConnected stays false and the
                // method returns false.
                if (IsConnected == true)
                {
                    // already connected.
                    IsConnected = false;
                }

                if (null != clientSocket)
                {
                    // already connected, close the socket, useless.
                    clientSocket.Close();
                }

                // The connect call blocks. Only afterward is the socket made non-blocking, so that
                // Update's Receive calls do not stall the caller.
                clientSocket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

                clientSocket.Connect(hostName, port);
                clientSocket.Blocking = false;
                clientSocket.Send(message.ToBytes(), message.Length(), 0);
                message.Close();

                IsConnected = true;
                return true;
            }
            catch (Exception e)
            {
                UnityEngine.Debug.LogError(e.ToString());
            }

            return false;
        }

        public void Disconnect()
        {
            IsConnected = false;

            if (null != clientSocket)
            {
                clientSocket.Close();
                clientSocket = null;
            }
        }

        /// <summary>
        /// Silently drops the data when there is no live connection.
        /// </summary>
        public void Send(byte[] buffer, int length)
        {
            if (IsConnected == false || null == clientSocket)
                return;

            if (clientSocket.Connected == false)
                return;

            try
            {
                int sent = 0;
                // Socket.Send may accept fewer bytes than asked for, so the loop resends from the
                // offset already written until all length bytes are out.
                while (sent < length)
                {
                    sent += clientSocket.Send(buffer, sent, length - sent, SocketFlags.None);
                }
            }
            catch (Exception e)
            {
                // A SocketException drops the connection; any other exception is only logged.
                if(e is SocketException)
                {
                    Disconnect();
                }

                UnityEngine.Debug.Log("Send data failed -> " + e);
            }
        }
        /***************************************
         * 返回读取数据情况
         * true ：未发生错误或者仅发生非致命错误
         * false：发生错误或者发生致命错误
         * *************************************/
        public bool Update()
        {
            // Returns true (no error) when not connected, so callers can poll without a prior
            // Connect.
            if (IsConnected == false || null == clientSocket)
                return true;

            if (clientSocket.Connected == false)
            {
                Disconnect();
                return false;
            }


            /***********  read package **************/
            try
            {
                // Loops while any byte is waiting.
                while (clientSocket.Available > 0)
                {
                    // Appends after the unconsumed bytes already held, limiting the read to the
                    // free space left in the current buffer.
                    mReceivedLength += clientSocket.Receive(recv_buffer(),
                        mReceivedLength,
                        recv_buffer().Length - mReceivedLength,
                        SocketFlags.None);
                    /***  process all packages ***/
                    while (mReceivedLength >= System.Runtime.InteropServices.Marshal.SizeOf(typeof(NullMsg)))
                    {
                        // The header is always read at offset 0, because consumed messages are
                        // shifted out of the current buffer. totalSize is head.size plus the
                        // 4-byte size field.
                        NullMsg msg = (NullMsg)BytesToStruct(recv_buffer(), typeof(NullMsg));

                        int totalSize = msg.getTotalSize();
                        // A total below 6 or above the buffer length could never be framed, so the
                        // stream is dropped. Example: head.size 200000 gives 200004, which is more
                        // than 131064 and causes a disconnect.
                        if (totalSize < System.Runtime.InteropServices.Marshal.SizeOf(typeof(NullMsg))
                            || totalSize > recv_buffer().Length)
                        {
                            UnityEngine.Debug.LogError("Invalid message size " + msg.head.size + ", message type " + msg.head.type);
                            Disconnect();
                            return false;
                        }

                        // skip until received full size
                        if (mReceivedLength >= msg.getTotalSize())
                        {
                            // invoke the registed method
                            if (message_handler[msg.head.type] == null)
                            {
                                // A message with no registered handler is still consumed, so the
                                // stream stays aligned.
                                UnityEngine.Debug.LogWarning("Unrecorgnized Message type " + msg.head.type + ", message len " + msg.head.size);
                            }
                            else
                            {
                                // Handlers receive the whole current buffer, with the message at
                                // offset 0; the bytes after it belong to later messages.
                                message_handler[msg.head.type](recv_buffer());
                            }

                            // reverse the buffer
                            reverse(msg.getTotalSize(), mReceivedLength - msg.getTotalSize());
                        }
                        else
                        {
                            // not enough.
                            break;
                        }
                    }

                    // A handler may have called Disconnect, which nulls clientSocket; returning
                    // here avoids reading Available on a closed socket.
                    if (IsConnected == false || null == clientSocket)
                        return true;
                }
            }
            catch (Exception e)
            {
                // show the exception
                if (e is SocketException)
                {
                    SocketException sock_e = e as SocketException;
                    // common error, no more data
                    UnityEngine.Debug.LogWarning(e.ToString());
                    // 10035 is the Winsock would-block code, which a non-blocking socket raises
                    // when it has nothing ready; it is treated as non-fatal.
                    if (sock_e.ErrorCode == 10035)
                    {
                        return true;
                    }
                    else
                    {
                        // force to disconnect
                        Disconnect();
                        return false;
                    }
                }
                else
                {
                    UnityEngine.Debug.LogError(e.ToString());
                    Disconnect();
                    return false;
                }
            }

            return true;
        }

        private byte[] recv_buffer()
        {
            return mSwitchBuffer ? recv_buffer_b : recv_buffer_a;
        }

        /// <summary>
        /// Moves the unconsumed bytes, starting at start, to the front of the other buffer and
        /// makes that buffer current. Example: 20 bytes held with a 10-byte message first gives
        /// reverse(10, 10), which copies bytes 10 to 19 and sets mReceivedLength to 10.
        /// </summary>
        private void reverse(int start, int length)
        {
            byte[] buffer_src, buffer_dst;

            if (mSwitchBuffer)
            {
                buffer_src = recv_buffer_b;
                buffer_dst = recv_buffer_a;
            }
            else
            {
                buffer_src = recv_buffer_a;
                buffer_dst = recv_buffer_b;
            }

            // With nothing left over, no bytes are copied; the buffers still swap, and
            // mReceivedLength becomes 0.
            if (length > 0)
            {
                Array.Copy(buffer_src, start, buffer_dst, 0, length);
            }

            // switch buffer
            mSwitchBuffer = mSwitchBuffer ? false : true;

            // update ReceivedLength
            mReceivedLength = length;
        }
        #endregion
    }
}
