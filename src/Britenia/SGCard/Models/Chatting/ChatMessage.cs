/*
 * Carries one chat message as settable properties with no validation: channel, message type,
 * content, sender name and id, receiver name, time, and broadcast and system flags.
 */
using Britenia.SGCard.Models.Chatting.Protocols;
using System;


namespace Britenia.SGCard.Models.Chatting
{
    public class ChatMessage
    {
        public ChatMessage() 
        {
        }

        public ChatChannel Channel { get; set; }
        public string Content { get; set; }
        public bool IsBroadcast { get; set; }
        public bool IsSystem { get; set; }
        public string ReceiverName { get; set; }
        public string SenderName { get; set; }
        public string SenderUID { get; set; }
        public DateTime Time { get; set; }
        public ChatMessageType Type { get; set; }

        public override string ToString()
        {
            // Uses only the sender name and content. SenderName "x" with Content "hi" gives
            // "[x]:hi", and a null SenderName prints as "[]:hi".
            return string.Format("[{0}]:{1}", SenderName, Content);
        }
    }
}
