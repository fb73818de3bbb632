/*
 * Handles message 117. After the Ban struct come an int byte count and that many UTF-8 bytes
 * holding the ban time as decimal text, which is only logged.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using System.Runtime.InteropServices;
	using System.Text;
	using Britenia.SGCard.Models.Chatting.Protocols;
	using UnityEngine;

	public class Ban : ChatMessageHandler {
		public Ban() {
		}

		public override ushort MessageID {
			get { return 117; }
		}	

		public override void Handle(byte[] buffer) {
			var pt = Marshal.SizeOf(typeof(Protocol.Ban));
			if (buffer == null || buffer.Length - pt < 4) {
				return;
			}
			var base_size = (int)Protocol.BytesToStruct(buffer, pt, typeof(int));
			pt += 4;
			if (base_size < 0 || base_size > buffer.Length - pt) {
				return;
			}
			var base_node = Encoding.UTF8.GetString(buffer, pt, base_size);

			// int.Parse throws if the text is not a plain integer.
			int time = int.Parse(base_node);
			Debug.Log(" ban time =" + time);
		}
	}
}
