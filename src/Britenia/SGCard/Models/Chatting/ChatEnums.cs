namespace Britenia.SGCard.Models.Chatting
{
    /// <summary>
    /// Where a chat line shows; the client's own (World and Whisper are SocialView0's two tabs).
    /// </summary>
    public enum ChatChannel
    {
        World,
        Whisper,
        Legion,
        System,
    }

    /// <summary>
    /// m_n32MessageType of a channel or target message. The client sends 101 for a chat line
    /// (ChatModel.SendToWorld, SendWhisper), so Channel is 101; nothing in src fixes the others.
    /// </summary>
    public enum ChatMessageType
    {
        System,
        BossStartNotice,
        BossComingNotice,
        BossHpNotice,
        BossAwardNotice,
        LegionChannelMsg,
        LegionBattleEnd,
        CheckInLegionBattleEnding,
        LegionChannelSystemMsg,
        AllChannelSystemMsg,
        LegionBattleMsg,
        Channel = 101,
    }

    /// <summary>
    /// The code of a GeneralError frame (type 5); nothing in src fixes the values.
    /// </summary>
    public enum ChatErrorType
    {
        LoginDuplicated,
        NotLogin,
        TargetOffLine,
    }
}
