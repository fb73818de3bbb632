/*
 * Builds an outgoing packet in a memory stream. Callers append the header struct first, then
 * fields and length-prefixed strings, and ToBytes writes the packet size into the first four
 * bytes.
 */
namespace Assets.Scripts.model.Chatting.Protocols {
    using System.IO;
    using System.Text;
    using Britenia.SGCard.Models.Chatting.Protocols;

    public class Message {
        readonly MemoryStream mStream = new MemoryStream();

        public Message() {
        }

        public void AddByte(byte[] b) {
            mStream.Write(b, 0, b.Length);
        }

        public void AddObject(object obj) {
            var buffer = Protocol.StructToBytes(obj);
            mStream.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Writes the UTF-8 byte count as an int before the bytes, so "Legion_7" becomes the int 8
        /// followed by 8 bytes.
        /// </summary>
        public void AddString(string obj) {
            var buffer = Encoding.UTF8.GetBytes(obj);
            AddObject(buffer.Length);
            AddByte(buffer);
        }

        /// <summary>
        /// This func will dispose the stream member and 
        /// can't be retrieved.
        /// </summary>
        public void Close() {
            mStream.Dispose();
        }

        public int Length() {
            return (int)mStream.Length;
        }

        public byte[] ToBytes() {
            mStream.Seek(0, SeekOrigin.Begin);
            // The size leaves out the four-byte size slot itself: a 20-byte stream gets 16,
            // written over the first four bytes, so Length is unchanged afterwards.
            var size = (int)mStream.Length - 4;
            var buffer = Protocol.StructToBytes(size);
            mStream.Write(buffer, 0, buffer.Length);
            return mStream.ToArray();
        }
    }
}
