/*
 * Handles message 5. It reads the int error code after the NullMsg header and passes it to
 * HandleGeneralError.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using System.Runtime.InteropServices;
	using Britenia.SGCard.Models.Chatting.Protocols;

	public class GeneralError : ChatMessageHandler {
		public GeneralError() {
		}

		public override ushort MessageID {
			get { return 5; }
		}

		public override void Handle(byte[] buffer) {
			var head = (Protocol.NullMsg)Protocol.BytesToStruct(buffer, typeof(Protocol.NullMsg));
			var index = Marshal.SizeOf(typeof(Protocol.NullMsg));
			// Packets whose header type is not 5 are ignored.
			if (head.head.type != 5) {
				return;
			}
			var error = (ChatErrorType)(int)Protocol.BytesToStruct(buffer, index, typeof(int));
			HandleGeneralError(error);
		}
	}
}
