/*
 * Handles message 112, channel text relayed by the server. The message type picks the chat
 * channel, types without a channel are dropped, and kept messages are filled from the packet and
 * added to the model.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using System;
	using Britenia.SGCard.Models.Chatting.Protocols;
	using UnityEngine;
	using Protocols;

	/// <summary>
	/// 服务器转发给客户端的频道消息返回
	/// </summary>
	public class ChannelMessage : ChatMessageHandler {
		public ChannelMessage() {
		}

		public override ushort MessageID {
			get { return 112; }
		}

		public override void Handle(byte[] buffer) {
                    Debug.Log("****************************123");
			var ftc = Protocol.ServerToChannel.Parse(buffer);
			ChatMessage msg = null;

			// Boss start, HP and award notices yield no message, and unknown types are only
			// logged, so none of them reach the history.
			switch ((ChatMessageType)ftc.m_n32MessageType) {
			case ChatMessageType.System:
				msg = new ChatMessage { Channel = ChatChannel.System };
				break;
			case ChatMessageType.Channel: // 同时区分了世界频道和联盟频道
				msg = new ChatMessage();
                            
				// Destination names starting with "Legion_", as sent by JoinLegionChannel, mark
				// legion chat; all others are world chat.
				if (ftc.dst_name.StartsWith("Legion_")) {
					msg.Channel = ChatChannel.Legion;
				}
				else {
					msg.Channel = ChatChannel.World;
				}
				break;
			case ChatMessageType.BossStartNotice:
				break;
			case ChatMessageType.BossComingNotice:
				msg = new ChatMessage { Channel = ChatChannel.System };
				break;
			case ChatMessageType.BossHpNotice:
				break;
			case ChatMessageType.BossAwardNotice:
				break;
			case ChatMessageType.LegionChannelMsg:
				msg = new ChatMessage { Channel = ChatChannel.Legion };
				break;
			case ChatMessageType.LegionBattleEnd:// 联盟战报信息
				msg = new ChatMessage { Channel = ChatChannel.System };
				Debug.Log("ChannelMessage-LegionBattleEnd:  " + ftc.src_name + "(" + ftc.src_id + ") to " + ftc.dst_name + " : " + ftc.content);
				break;
			case ChatMessageType.CheckInLegionBattleEnding: // 联盟挑战邮件提示类
			msg = new ChatMessage { Channel = ChatChannel.System };
			Debug.Log("ChannelMessage: " + ftc.src_name + "(" + ftc.src_id + ") to " + ftc.dst_name + " : " + ftc.content);
			break;
			default:
                            Debug.LogWarning("ChannelMessage(default):  " + ftc.src_name + "(" + ftc.src_id + ") to " + ftc.dst_name + " : " + ftc.content);
				break;
			}

			if (msg == null) {
				return;
			}

			msg.SenderUID = ftc.src_id ;
			msg.SenderName = ftc.src_name;
                        // Senders whose ID starts with "php" and whose name just repeats the ID
                        // get an empty name instead.
                        if (ftc.src_id.StartsWith("php")&&ftc.src_name == ftc.src_id) {
					msg.SenderName = string.Empty;
				}

			msg.ReceiverName =ftc.dst_name;
			msg.Content = ftc.content;
			// Time is when the client received the message, not a server timestamp.
			msg.Time = DateTime.Now;

			

			Model.AddChatMessage(msg);
		}
	}
}
