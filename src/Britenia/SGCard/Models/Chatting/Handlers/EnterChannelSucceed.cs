/*
 * Handles message 108, the counterpart of the failure handler, and logs the name of the channel
 * that was entered.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using System.Runtime.InteropServices;
	using System.Text;
	using Britenia.SGCard.Models.Chatting.Protocols;
	using UnityEngine;

	public class EnterChannelSucceed : ChatMessageHandler {
		public EnterChannelSucceed() {
		}

		public override ushort MessageID {
			get { return 108; }
		}

		public override void Handle(byte[] buffer) {
                    var header   = (Protocol.EnterChannelSucess)Protocol.BytesToStruct(buffer, typeof(Protocol.EnterChannelSucess));
			var base_pos = Marshal.SizeOf(typeof(Protocol.EnterChannelSucess));
			// The name length comes from the header size rather than from the string's own prefix:
			// the whole packet length minus the struct and that four-byte prefix.
			var base_len = header.head.size + Marshal.SizeOf(header.head.size.GetType()) - base_pos - 4;
			// Lengths that are negative or run past the end of the buffer drop the packet
			// silently.
			if (base_len < 0 || buffer.Length - (base_pos + 4) < 0 || base_len > buffer.Length - (base_pos + 4)) {
				return;
			}
			var base_str = Encoding.UTF8.GetString(buffer, base_pos + 4, base_len);
                    Debug.Log("Enter channel " + base_str + " succeed.");
		}
	}
}
