namespace Britenia.SGCard.Models.Chatting.Handlers {
	/// <summary>
	/// Handles the frames whose header type is MessageID; ChatModel registers one of each.
	/// </summary>
	public interface IMessageHandler {
		ushort MessageID { get; }

		void Handle(byte[] buffer);
	}
}
