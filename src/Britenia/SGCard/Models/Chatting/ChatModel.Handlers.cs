using Britenia.SGCard.Models.Chatting.Handlers;
using Britenia.SGCard.Models.Chatting.Protocols;

namespace Britenia.SGCard.Models.Chatting {
	public partial class ChatModel {
		/// <summary>
		/// Puts a new T in the protocol's handler table under its MessageID. TcpClient.Update,
		/// pumped by Update, hands each complete frame to the handler of its header type there.
		/// </summary>
		void registerHandler<T>() where T : IMessageHandler, new() {
			var handler = new T();
			Protocol.RegisterMsg(handler.MessageID, handler.Handle);
		}
	}
}
