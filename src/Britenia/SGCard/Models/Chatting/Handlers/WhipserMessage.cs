/*
 * Handles message 113, text the server relays to this client. The message type chooses a channel,
 * and kept messages are stored through the model.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using System;
	using Britenia.SGCard.Models.Chatting.Protocols;
	using UnityEngine;
	using Protocols;

	/// <summary>
	/// 服务器转发给客户端的悄悄话
	/// </summary>
	public class WhipserMessage : ChatMessageHandler {
		public WhipserMessage() {
		}

		public override ushort MessageID {
			get { return 113; }
		}

		public override void Handle(byte[] buffer) {
                    Debug.Log("123");
			var ftp = Protocol.ServerToTarget.Parse(buffer);
			ChatMessage msg = null;
			// The Channel type means a private whisper, and legion and all-channel system types
			// are flagged IsSystem. System-type text is only logged, and battle or unknown types
			// are dropped.
			switch ((ChatMessageType)ftp.m_n32MessageType) {
			case ChatMessageType.System:
				Debug.Log(ftp.src_name + "(" + ftp.src_id + ") to " + ftp.dst_name + " : " + ftp.content);
				break;
			case ChatMessageType.Channel:
				msg = new ChatMessage { Channel = ChatChannel.Whisper };
				break;
			case ChatMessageType.LegionChannelSystemMsg:
				msg = new ChatMessage { Channel = ChatChannel.Legion, IsSystem = true };
				break;
			case ChatMessageType.AllChannelSystemMsg:
				msg = new ChatMessage { Channel = ChatChannel.System, IsSystem = true };
				break;
			case ChatMessageType.LegionBattleMsg:
				break;
			default:
                            Debug.LogWarning("Unknown message type -> " + ftp.m_n32MessageType);
				break;
			}// 协议解析

                    Debug.Log("123");

			// Unlike in ChannelMessage, sender names are copied as they are, and Time is the local
			// receive time.
			if (msg != null) {
				msg.SenderUID = ftp.src_id;
				msg.SenderName = ftp.src_name;
				msg.ReceiverName = ftp.dst_name;
				msg.Content = ftp.content;
				msg.Time = DateTime.Now;
				Model.AddChatMessage(msg);
			}

                            Debug.Log(ftp.src_name + "(" + ftp.src_id + ") to " + ftp.dst_name + " : " + ftp.content);
		}
	}
}
