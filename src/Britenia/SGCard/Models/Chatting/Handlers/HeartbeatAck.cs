/*
 * Handles message 2 by removing the pending heartbeat, which lets ChatModel.Update send the next
 * one instead of reconnecting. An ack with no pending heartbeat is only logged.
 */
namespace Britenia.SGCard.Models.Chatting.Handlers {
	using UnityEngine;

	/// <summary>
	/// 心跳应答
	/// </summary>
	public class HeartbeatAck : ChatMessageHandler {
		public HeartbeatAck() {
		}

		public override ushort MessageID {
			get { return 2; }
		}

		public override void Handle(byte[] buffer) {
			if (Model.Heartbeats.Count == 0) {
				Debug.LogWarning("Error: HeartBeat ack not respond to a req");
				return;
			}
			Model.Heartbeats.Dequeue();
		}
	}
}
