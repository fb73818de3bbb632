/*
 * Handles message 101. A result int of 1 after the NullMsg header marks login success. The model
 * is then flagged as logged in, a heartbeat starts and the legion channel is joined, and starter
 * system messages are added if the history is empty.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using System.Linq;
	using System.Runtime.InteropServices;
	using Britenia.SGCard.Models.Chatting.Protocols;
	using UnityEngine;

	public class LoginAck : ChatMessageHandler {
		public LoginAck() {
		}

		public override ushort MessageID {
			get { return 101; }
		}

		public override void Handle(byte[] buffer) {
			const int LegionID = 1;
			var head = Marshal.SizeOf(typeof(Protocol.NullMsg));
			var n = (int)Protocol.BytesToStruct(buffer, head, typeof(int));
			if (n != 1) {
				return;
			}
			Model.IsLogin = true;
			// Sending a heartbeat here also starts the five-second timer that Update checks.
			Model.Heartbeat();

			// The count is taken once, before any message is added, so the legion message and the
			// welcome message appear only on a first login and not after reconnects.
			var count = Model.ChatMessages.Count();
			if (LegionID == 0) {
				if (count == 0) {
					addLegionNotExistMessage();
				}
			}
			else {
				if (count == 0) {
					addLegionExistMessage();
				}
                                Model.JoinLegionChannel(LegionID);
			}

			if (count == 0) {
				addWelcomeMessage();
			}
		}

		void addLegionExistMessage() {
			var legionExistMessage = new ChatMessage {
				IsSystem = true,
				Channel = ChatChannel.Legion,
				Content = "已有联盟",
			};
			Model.AddChatMessage(legionExistMessage);
		}

		void addLegionNotExistMessage() {
			var legionNotExistMessage = new ChatMessage {
				IsSystem = true,
				Channel = ChatChannel.Legion,
				Content = "没有联盟",
			};
			Model.AddChatMessage(legionNotExistMessage);
		}

		void addWelcomeMessage() {
			var welcomeMessage = new ChatMessage {
				Channel = ChatChannel.System,
				IsSystem = true,
				Content = "联盟欢迎语",
			};
			Model.AddChatMessage(welcomeMessage);
		}
	}
}
