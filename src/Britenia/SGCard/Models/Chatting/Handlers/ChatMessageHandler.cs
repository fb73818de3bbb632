/*
 * Base for packet handlers: each subclass names the message ID it handles and decodes the raw
 * buffer in Handle, reaching the chat model singleton through Model.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using UnityEngine;
	using Britenia.SGCard.Models.Chatting.Protocols;

	public abstract class ChatMessageHandler : IMessageHandler {
		public abstract ushort MessageID { get; }

		public abstract void Handle(byte[] buffer);

		protected ChatModel Model {
			get { return ChatModel.Instance; }
		}

		/// <summary>
		/// 处理普通错误
		/// </summary>
		protected void HandleGeneralError(ChatErrorType error) {
			switch (error) {
			case ChatErrorType.LoginDuplicated: // 玩家此账号在其他地方登录
				// Disconnect clears IsLogin, so ChatModel.Update stops both heartbeats and
				// reconnect checks.
				Model.Disconnect();
				break;
			case ChatErrorType.NotLogin: // 玩家未登录
				Debug.Log("player doesn't login, will reconnect Chat Server");
				break;
			case ChatErrorType.TargetOffLine:
				// A target-offline error becomes a local system whisper, so the sender sees the
				// failure in chat.
				var msg = new ChatMessage {
					SenderName = "系统",
					Channel = ChatChannel.Whisper,
					Content = "目标不在线，发送失败。",
					Time = System.DateTime.Now,
				};
				Model.AddChatMessage(msg);
				break;
			default:
                            Debug.LogWarning("Unknown general error -> " + error);
				break;
			}
		}
	}
}
