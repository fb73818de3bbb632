/*
 * Singleton chat client that owns the TCP connection, the received message history and a cache of
 * sender names. Outgoing packets are built with Message and sent through the client, while
 * incoming packets go to the handlers registered in the constructor, which feed AddChatMessage.
 * Update must be called repeatedly: it pumps the client and, once logged in, sends a heartbeat
 * when more than five seconds have passed since the last one. If the previous heartbeat was never
 * acknowledged, it reconnects instead. Outgoing text passes through filter before sending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using System.Security.Cryptography;
using Assets.Scripts.model.Chatting.Protocols;
using Britenia.SGCard;
using Britenia.SGCard.Models.Chatting;
using Britenia.SGCard.Models.Chatting.Handlers;
using Britenia.SGCard.Models.Chatting.Protocols;

namespace Britenia.SGCard.Models.Chatting {
	public partial class ChatModel {
		static readonly ChatModel mInstance = new ChatModel();

		public event Action<ChatMessage> NewMessageReceived;

		ChatConfig mConfig;
		const float mHeartbeatInterval = 5f;
		float mLastHeartbeatTime;
		float mLastShareTime;

		readonly Dictionary<int, string> mCachedUserNames = new Dictionary<int, string>();
		readonly List<ChatMessage> mChatMessages = new List<ChatMessage>();
		readonly TcpClient mClient = new TcpClient();
		/// <summary>
		/// Send times of heartbeats awaiting an ack. Heartbeat adds at most one, HeartbeatAck
		/// removes it, and a non-empty queue at the next interval triggers a reconnect.
		/// </summary>
		readonly Queue<float> mHeartbeats = new Queue<float>();
		readonly TimeSpan mShareCooldown = TimeSpan.FromMinutes(2);

		ChatModel() {
			registerHandler<GeneralError>();
			registerHandler<LoginAck>();
			registerHandler<HeartbeatAck>();
			registerHandler<Ban>();
			registerHandler<EnterChannelSucceed>();
			registerHandler<EnterChannelFailed>();
			registerHandler<ChannelMessage>();
			registerHandler<WhipserMessage>();
		}

		public IEnumerable<ChatMessage> ChatMessages {
			get { return mChatMessages; }
		}

		public Queue<float> Heartbeats {
			get { return mHeartbeats; }
		}

		public static ChatModel Instance {
			get { return mInstance; }
		}

		public bool IsLogin { get; set; }

		public TimeSpan RemainShareTime {
			get {
				// With the two-minute cooldown, a share 30 seconds ago leaves 90 seconds; after
				// 150 seconds the negative result is clamped to zero.
				var cooldown = mShareCooldown - TimeSpan.FromSeconds(UnityEngine.Time.time - mLastShareTime);
				return cooldown < TimeSpan.Zero ? TimeSpan.Zero : cooldown;
			}
		}

		public void AddChatMessage(ChatMessage msg) {
			if (msg == null) {
				throw new ArgumentNullException("msg");
			}

			mChatMessages.Add(msg);
			// The sender is cached before listeners are notified, so NewMessageReceived handlers
			// can already resolve the name through TryGetUserName.
			cacheUser(msg);

			if (NewMessageReceived != null) {
				NewMessageReceived(msg);
			}
		}

		public void Disconnect() {
			IsLogin = false;
			mClient.Disconnect();
		}

		public void Heartbeat() {
			// Only one heartbeat may be outstanding at a time. When this returns early,
			// mLastHeartbeatTime is not updated, so Update tries again on its next call.
			if (!mClient.IsConnected || !IsLogin || mHeartbeats.Count > 0) {
				return;
			}

			mHeartbeats.Enqueue(Time.realtimeSinceStartup);

			var heart = new Protocol.Heart(0);
			// The header size counts only the bytes after the size field, so the width of the size
			// field's own type is subtracted from the whole struct.
			heart.head.size = Marshal.SizeOf(typeof(Protocol.Heart)) - Marshal.SizeOf(heart.head.size.GetType());
			var bytes = Protocol.StructToBytes(heart);
			mClient.Send(bytes, Marshal.SizeOf(typeof(Protocol.Heart)));
            mLastHeartbeatTime = Time.realtimeSinceStartup;
		}

		public void Initialize() {
			connect();
		}

		public void JoinLegionChannel(int legionID) {

            var enterChannel = new Protocol.EnterChannel(0);
            
			// ChannelMessage recognises legion traffic by this same "Legion_" prefix on the
			// destination name.
			string legioncode = "Legion_" +legionID;
            Message m = new Message();
            m.AddObject(enterChannel);
            m.AddString(legioncode );

            mClient.Send(m.ToBytes(), m.Length());
            m.Close();
		}

		public void SendToLegion(string content) {
		}

		public void SendToWorld(string content) {
			content      = filter(content);

			if (string.IsNullOrEmpty(content)) {
				return;
			}

			// After the packet header come the channel name and then the content, each as a
			// length-prefixed UTF-8 string.
			var packet  = new Protocol.SendToChannel(0){m_n32MessageType = 101};
			var message = new Message();
			message.AddObject(packet);
			message.AddString("chat_world");
			message.AddString(content);

			mClient.Send(message.ToBytes(), message.Length());
			message.Close();
		}

		/// <summary>
		/// 发送悄悄话
		/// </summary>
		/// <param name="receiverUID">接收者User ID</param>
		/// <param name="content">内容</param>
		public void SendWhisper(string receiverUID, string content) {
			content = filter(content);
			if (string.IsNullOrEmpty(content)) {
				return;
			}

			var packet  = new Protocol.SendToTarget(0){m_n32MessageType = 101};
			var message = new Message();
			message.AddObject(packet);
			// The receiver UID takes the slot that the channel name fills in SendToWorld.
			message.AddString(receiverUID);
			message.AddString(content);
			

			mClient.Send(message.ToBytes(), message.Length());
			message.Close();
		}

		public bool TryGetUserName(int uid, out string userName) {
			return mCachedUserNames.TryGetValue(uid, out userName);
		}

		public void Update() {
			mClient.Update();

			if (!IsLogin) {
				return;
			}
			if (Time.realtimeSinceStartup - mLastHeartbeatTime <= mHeartbeatInterval) {
				return;
			}

			// A heartbeat still queued here got no ack within the interval, so the connection is
			// rebuilt. connect clears the queue and the login flag, and heartbeats resume after
			// the next LoginAck.
			if (mHeartbeats.Any()) {
				Initialize();
			}
			else {
				Heartbeat();
			}
		}

		void onErrorConfirm(int ret) {
			Debug.Log("OnErrorConfirm");
		}

		void onGetLiveFriendList(byte[] buffer) {
			Debug.Log("OnGetLiveFriendList");
		}

		void onLegionBattle(Protocol.ServerToTarget ack) {
			Debug.Log("OnLegionBattle");
		}

		void onReturnCode(byte[] buffer) {
			Debug.Log("OnReturnCode");
		}

		void onServerNotification(Protocol.ServerToTarget ack) {
			Debug.Log("OnServerNotification");
		}

		void onServerToTarget(byte[] buffer) {
			Debug.Log("OnServerToTarget");
		}

		void onWorldBossActive(Protocol.ServerToChannel ack) {
			Debug.Log("OnWorldBossActive");
		}

		void onWorldBossAward(Protocol.ServerToChannel ack) {
			Debug.Log("OnWorldBossAward");
		}

		void onWorldBossHP(Protocol.ServerToChannel ack) {
			Debug.Log("OnWorldBossHP");
		}

		void popLegionHint() {
			Debug.Log("PopLegionHint");
		}

		void cacheUser(ChatMessage msg) {
			if (string.IsNullOrEmpty(msg.SenderUID)) {
				return;
			}

			int uid;
			// Only numeric sender IDs are cached, and the first name seen for an ID is kept even
			// if later messages carry another.
			if (!int.TryParse(msg.SenderUID, out uid)) {
				return;
			}

			if (mCachedUserNames.ContainsKey(uid)) {
				return;
			}

			mCachedUserNames.Add(uid, msg.SenderName);
		}

		void connect() {
			var host = ConfigStrings.CHAT_SERVER_ROOT;
			int port;
			int.TryParse(ConfigStrings.CHAT_SERVER_PORT, out port);
			// A port that fails to parse becomes 0, and the method stops here without touching the
			// current connection or login state.
			if (string.IsNullOrEmpty(host) || port == 0) {
				Debug.LogError("[Chat]Chat server's host and port are both required.");
				return;
			}

			// Login state and pending heartbeats are reset first, so Update neither heartbeats nor
			// reconnects until the server acknowledges the new login.
			IsLogin = false;
			mHeartbeats.Clear();
			if (mClient.IsConnected) {
				mClient.Disconnect();
			}
			
			if (mClient.Connect(host, port)) {
				Debug.Log(string.Format("[Chat]Initialize succeed.Host={0}:{1}", host, port));
			} else {
				Debug.LogError(string.Format("[Chat]Initialize failed.Host={0}:{1}", host, port));
			}
		}

		string filter(string text) {
			// Trimming runs last, so text that reduces to whitespace ends up empty and the senders
			// drop it.
			text = NGUIText.StripSymbols(text);
			text = filterHtml(text);
			text = filterSensitiveWords(text);
			text = text.Trim();
			return text;
		}

		string filterHtml(string input) {
			// '&' has to be replaced first; otherwise the '&' in "&lt;" and "&gt;" would be
			// escaped a second time.
			var output = input.Replace("&", "&amp;");
			output = output.Replace("<", "&lt;");
			output = output.Replace(">", "&gt;");
			return output;
		}

		string filterSensitiveWords(string input) {
			return input;
		}
	}
}
