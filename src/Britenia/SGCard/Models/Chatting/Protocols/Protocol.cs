/*
 * Defines a fixed binary wire format for chat messages: a 6-byte header, then a struct body, with
 * strings sent as length-prefixed UTF-8. Every message struct embeds msgHead and sets its own type
 * id in its constructor. StructToBytes and BytesToStruct move structs to and from byte arrays
 * through unmanaged memory. RegisterMsg fills a static table of handlers indexed by message type.
 * A receiver such as TcpClient looks up handlers in that table. ServerToTarget and ServerToChannel
 * have variable-length string tails that Marshal cannot read, so each has its own Parse.
 */
using System;

using System.Runtime.InteropServices;
using System.Text;
using Britenia.SGCard.Models.Chatting.Protocols;
using Assets.Scripts.model.Chatting.Protocols;

namespace Britenia.SGCard.Models.Chatting.Protocols
{
    public class Protocol
    {
        /// <summary>
        /// 65532 bytes; TcpClient sizes each of its receive buffers at twice this value.
        /// </summary>
        public const uint MAX_MESSAGE_SIZE = 64 * 1024 - 4;
        public const uint MAX_DATA_SIZE = 64 * 1000;
        /// <summary>
        /// 65536 entries, so any UInt16 message type, 0 through 65535, is a valid index into
        /// message_handler without a bounds check.
        /// </summary>
        public const uint MAX_MESSAGE_ID = 1 << 16;

        public delegate void MsgHandler(byte[] buffer);
        /// <summary>
        /// Static, so every Protocol subclass instance shares one handler table; a handler
        /// registered once fires for messages from any connection.
        /// </summary>
        protected static MsgHandler[] message_handler = new MsgHandler[MAX_MESSAGE_ID];

        #region Serialization
        /// <summary>
        /// Marshal.SizeOf gives the packed unmanaged size, so the bytes follow the StructLayout and
        /// Pack attributes rather than managed field order; for a bare msgHead that is 6 bytes.
        /// </summary>
        public static byte[] StructToBytes(object obj)
        {
            int size = Marshal.SizeOf(obj);
            IntPtr buffer = Marshal.AllocHGlobal(size);

            Marshal.StructureToPtr(obj, buffer, false);
            byte[] bytes = new byte[size];

            Marshal.Copy(buffer, bytes, 0, size);
            Marshal.FreeHGlobal(buffer);

            return bytes;
        }

        public static object BytesToStruct(byte[] buf, int startindex, Type type)
        {
            int size = Marshal.SizeOf(type);
            // The check only logs; execution continues, and Marshal.Copy then throws if fewer than
            // size bytes remain after startindex.
            if (size > (buf.Length - startindex))
            {
                UnityEngine.Debug.LogError("BytesToStruct Error: buf length not match structure");
            }
            IntPtr buffer = Marshal.AllocHGlobal(size);

            Marshal.Copy(buf, startindex, buffer, size);
            object obj = Marshal.PtrToStructure(buffer, type);

            Marshal.FreeHGlobal(buffer);

            return obj;
        }

        public static object BytesToStruct(byte[] buff, Type type)
        {
            return BytesToStruct(buff, 0, type);
        }
        #endregion

        /// <summary>
        /// += combines delegates, so several handlers can share one id and run in registration
        /// order; registering the same handler twice makes it run twice per message.
        /// </summary>
        public static void RegisterMsg(ushort id, MsgHandler handler)
        {
            message_handler[id] += handler;
        }

        /// <summary>
        /// Explicit offsets with Pack = 1 fix the header at exactly 6 bytes: a 4-byte size at
        /// offset 0, then a 2-byte type at offset 4, with no padding.
        /// </summary>
        [StructLayout(LayoutKind.Explicit, Pack = 1, Size = 6), Serializable]
        public struct msgHead
        {
            [FieldOffset(0)]
            public Int32 size;    //  [0-3] 

            [FieldOffset(4)]
            public UInt16 type;   //  [4-5] 

            /// <summary>
            /// A size of 2 covers just the type field, because size counts the bytes after itself;
            /// getTotalSize and ServerToTarget.Parse both add 4 back for the size field.
            /// </summary>
            public msgHead(UInt16 id)
            {
                this.size = (UInt16)(2);
                this.type = id;
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct NullMsg
        {
            /// <summary>
            /// Only the header is read from this struct, so it is used to peek at the size and type
            /// of any incoming message before its full type is known.
            /// </summary>
            public msgHead head;

            ///<summary>
            ///    获得总size
            ///</summary>
            public int getTotalSize() { return head.size + Marshal.SizeOf(head.size.GetType()); }
        }

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct ReturnCodeAck
        {
            public msgHead head;
            public enum msgID
            {
                id = 5,
            };
            /// <summary>
            /// The id argument is ignored; the id is fixed at 5, and head.size is then replaced by
            /// the whole marshalled struct size.
            /// </summary>
            private ReturnCodeAck(UInt16 id)
            {
                this.head = new msgHead(5);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct LoginReq
        {
            public msgHead head;
            public enum msgID
            {
                id = 100,
            };
            /// <summary>
            /// The id argument is unused. head.size ends as Marshal.SizeOf of the whole struct,
            /// which is 6 here because LoginReq holds only the header.
            /// </summary>
            public LoginReq(UInt16 id)
            {
                this.head = new msgHead(100);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct LoginAck
        {
            public msgHead head;
            public Int32 m_n32Code;//登陆返回码
            public enum msgID
            {
                id = 101,
            };
            /// <summary>
            /// With the 4-byte return code after the header, Marshal.SizeOf gives 6 + 4 = 10, which
            /// becomes head.size.
            /// </summary>
            public LoginAck(UInt16 id)
            {
                this.head = new msgHead(101);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct Heart
        {
            public msgHead head;
            public enum msgID
            {
                id = 1,
            };
            public Heart(UInt16 id)
            {
                this.head = new msgHead(1);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct HeartAck
        {
            public msgHead head;
            public enum msgID
            {
                id = 2,
            };
            public HeartAck(UInt16 id)
            {
                this.head = new msgHead(2);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct SendFriendsList
        {
            public msgHead head;
            public Int32   m_n32FriendsCnt;
            public enum msgID
            {
                id = 103,
            };
            public SendFriendsList(UInt16 id)
            {
                this.head = new msgHead(103);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct FriendsListLive
        {
            public msgHead head;
            public Int32 m_n32FriendsCnt;
            public enum msgID
            {
                id = 104,
            };
            public FriendsListLive(UInt16 id)
            {
                this.head = new msgHead(104);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct EnterChannel
        {
            public msgHead head;
            public enum msgID
            {
                id = 107,
            };
            public EnterChannel(UInt16 id)
            {
                this.head = new msgHead(107);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct EnterChannelSucess
        {
            public msgHead head;
            public enum msgID
            {
                id = 108,
            };
            public EnterChannelSucess(UInt16 id)
            {
                this.head = new msgHead(108);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct EnterChannelFailure
        {
            public msgHead head;
            public enum msgID
            {
                id = 109,
            };
            public EnterChannelFailure(UInt16 id)
            {
                this.head = new msgHead(109);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct SendToChannel
        {
            public msgHead head;
            public Int32 m_n32MessageType;
            public enum msgID
            {
                id = 110,
            };
            public SendToChannel(UInt16 id)
            {
                this.head = new msgHead(110);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct SendToTarget
        {
            public msgHead head;
            public Int32 m_n32MessageType;
            public enum msgID
            {
                id = 111,
            };
            public SendToTarget(UInt16 id)
            {
                this.head = new msgHead(111);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct ServerToTarget
        {
            public msgHead head;
            public Int32 m_n32MessageType;
            public string src_id;
            public string src_name;
            public string dst_name;
            public string content;

            public enum msgID
            {
                id = 113,
            };
            public ServerToTarget(UInt16 id)
            {
                this.head = new msgHead(113);
                head.size = (UInt16)Marshal.SizeOf(this);
            }

            /// <summary>
            /// The wire layout is: header at 0, Int32 message type at 6, then four strings, each an
            /// Int32 byte count followed by that many UTF-8 bytes, in the order src_id, src_name,
            /// dst_name, content.
            /// </summary>
            public static ServerToTarget Parse(byte[] buffer)
            {
                ServerToTarget st = new ServerToTarget();

                st.head = (msgHead)BytesToStruct(buffer, typeof(msgHead));
                // Sets pos to 6, the first byte after the header.
                int pos = Marshal.SizeOf(typeof(msgHead));

                int end = buffer.Length;
                // The buffer passed in can be larger than the message (TcpClient passes its whole
                // receive buffer), so the header size bounds the string reads. Example: head.size
                // 30 in a 131064-byte buffer gives end = 34. If the size is negative or too large,
                // the end of the buffer is used instead.
                if (st.head.size >= 0 && st.head.size <= buffer.Length - 4)
                {
                    end = st.head.size + 4;
                }

                // After this, pos is 10.
                st.m_n32MessageType = (int)BytesToStruct(buffer, pos, typeof(int));
                pos += 4;

                // The four reads must stay in this order, because each advances pos past its own
                // length prefix and bytes.
                st.src_id = ReadString(buffer, ref pos, end);
                st.src_name = ReadString(buffer, ref pos, end);
                st.dst_name = ReadString(buffer, ref pos, end);
                st.content = ReadString(buffer, ref pos, end);

                return st;
            }

            /// <summary>
            /// Reads a 4-byte length and then that many bytes, advancing pos past both. Example:
            /// pos 10, end 34, length 5 reads bytes 14 to 18 and leaves pos at 19.
            /// </summary>
            private static string ReadString(byte[] buffer, ref int pos, int end)
            {
                int size = (int)BytesToStruct(buffer, pos, typeof(int));
                pos += 4;

                // Rejects a negative length and any string that would run past end; a zero length
                // yields an empty string.
                if (size < 0 || pos > end || size > end - pos)
                {
                    throw new ArgumentOutOfRangeException("buffer", "string length exceeds message size");
                }

                string s = System.Text.Encoding.UTF8.GetString(buffer, pos, size);
                pos += size;
                return s;
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct ServerToChannel
        {
            public msgHead head;
            public Int32 m_n32MessageType;
            public string src_id;
            public string src_name;
            public string dst_name;
            public string content;

            public enum msgID
            {
                id = 112,
            };
            public ServerToChannel(UInt16 id)
            {
                this.head = new msgHead(112);
                head.size = (UInt16)Marshal.SizeOf(this);
            }

            /// <summary>
            /// The channel message has the same wire layout as ServerToTarget, so it reuses that
            /// parser and copies the fields across; the message type id is not checked.
            /// </summary>
            public static ServerToChannel Parse(byte[] buffer)
            {
                ServerToChannel st_c = new ServerToChannel();
                ServerToTarget st_t = ServerToTarget.Parse(buffer);

                st_c.head = st_t.head;
                st_c.m_n32MessageType = st_t.m_n32MessageType;
                st_c.src_id = st_t.src_id;
                st_c.src_name = st_t.src_name;
                st_c.dst_name = st_t.dst_name;
                st_c.content = st_t.content;

                return st_c;
            }
        };

        [StructLayout(LayoutKind.Sequential, Pack = 1), Serializable]
        public struct Ban
        {
            public msgHead head;
            public enum msgID
            {
                id = 117,
            };
            public Ban(UInt16 id)
            {
                this.head = new msgHead(117);
                head.size = (UInt16)Marshal.SizeOf(this);
            }
        };
    }
}
