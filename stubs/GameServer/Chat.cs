// Stand-in for the game's chat server (the real one is not here; see README): TCP on 127.0.0.1 in the client's wire
// format (src/Britenia/SGCard/Models/Chatting): little-endian frames [int32 size = length - 4][uint16 type][body],
// strings [int32 byte count][UTF-8]. Answers login, heartbeat, entering a channel, channel messages and whispers.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace GameServer
{
	public class Chat
	{
		const string World = "chat_world";  // the channel SendToWorld names; every logged-in player is in it
		public bool AnswerHeartbeats = true;  // false: heartbeats go unanswered (the client then reconnects)
		public int Logins;
		List<string> delivered = new List<string>();
		List<Session> sessions = new List<Session>();
		TcpListener listener;

		class Session
		{
			public Socket Socket;
			public string Uid;
			public string Name;
			public List<string> Channels = new List<string>();
		}

		// Every chat line sent out, as "<receiver uid> <frame type> <sender uid> <content>".
		public string[] Delivered
		{
			get { lock (this) return delivered.ToArray(); }
		}

		// Listens on 127.0.0.1:port (0 = a free port); returns the port.
		public int Start(int port)
		{
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			Thread t = new Thread(Accept);
			t.IsBackground = true;
			t.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		public void Stop()
		{
			if (listener != null) listener.Stop();
			listener = null;
			lock (this) foreach (Session s in sessions) s.Socket.Close();
		}

		void Accept()
		{
			TcpListener l = listener;
			while (true)
			{
				Session s = new Session();
				try { s.Socket = l.AcceptSocket(); }
				catch (Exception) { return; }
				lock (this) sessions.Add(s);
				Thread t = new Thread(Serve);
				t.IsBackground = true;
				t.Start(s);
			}
		}

		// Reads the session's frames until it closes or sends a size out of the client's range.
		void Serve(object o)
		{
			Session s = (Session)o;
			BinaryReader r = new BinaryReader(new NetworkStream(s.Socket));
			try
			{
				while (true)
				{
					int size = r.ReadInt32();
					if (size < 2 || size > 128 * 1024) break;
					ushort type = r.ReadUInt16();
					BinaryReader body = new BinaryReader(new MemoryStream(r.ReadBytes(size - 2)));
					lock (this) Handle(s, type, body);
				}
			}
			catch (Exception) { }
			lock (this) sessions.Remove(s);
			s.Socket.Close();
		}

		void Handle(Session s, ushort type, BinaryReader b)
		{
			if (type != 100 && s.Uid == null) return;
			switch (type)
			{
				case 100:  // Login: "serverkey", uid, nickname -> LoginAck code 1
					Text(b);
					s.Uid = Text(b);
					s.Name = Text(b);
					s.Channels.Add(World);
					Logins++;
					Send(s, 101, new Writer().Int(1));
					break;
				case 1:  // Heartbeat -> HeartAck
					if (AnswerHeartbeats) Send(s, 2, new Writer());
					break;
				case 107:  // EnterChannel -> EnterChannelSucceed with the channel
					string channel = Text(b);
					s.Channels.Add(channel);
					Send(s, 108, new Writer().Str(channel));
					break;
				case 110:  // SendToChannel: type, channel, text -> ServerToChannel to everyone in it, the sender too
				{
					int kind = b.ReadInt32();
					string to = Text(b), text = Text(b);
					foreach (Session t in sessions) if (t.Channels.Contains(to)) Line(t, 112, kind, s, to, text);
					break;
				}
				case 111:  // SendToTarget: type, receiver uid, text -> ServerToTarget to that player and back to the sender
				{
					int kind = b.ReadInt32();
					string to = Text(b), text = Text(b);
					foreach (Session t in sessions)
						if (t.Uid == to) { Line(t, 113, kind, s, t.Name, text); if (t != s) Line(s, 113, kind, s, t.Name, text); }
					break;
				}
			}
		}

		void Line(Session to, ushort type, int kind, Session from, string dst, string text)
		{
			delivered.Add(to.Uid + " " + type + " " + from.Uid + " " + text);
			Send(to, type, new Writer().Int(kind).Str(from.Uid).Str(from.Name).Str(dst).Str(text));
		}

		void Send(Session s, ushort type, Writer body)
		{
			byte[] data = body.Bytes.ToArray();
			Writer f = new Writer().Int(data.Length + 2);
			f.W.Write(type);
			f.W.Write(data);
			try { s.Socket.Send(f.Bytes.ToArray()); }
			catch (Exception) { }
		}

		static string Text(BinaryReader b)
		{
			return Encoding.UTF8.GetString(b.ReadBytes(b.ReadInt32()));
		}

		class Writer
		{
			public MemoryStream Bytes = new MemoryStream();
			public BinaryWriter W;
			public Writer() { W = new BinaryWriter(Bytes); }
			public Writer Int(int v) { W.Write(v); return this; }
			public Writer Str(string v) { byte[] d = Encoding.UTF8.GetBytes(v); W.Write(d.Length); W.Write(d); return this; }
		}
	}
}
