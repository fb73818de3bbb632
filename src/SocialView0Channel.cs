/*
 * Simpler chat channel view. It wires Button601 to page 47, hooks both channel toggles to a
 * handler that refills the text list from ChatModel's stored history, and initializes ChatModel.
 * While enabled, it appends every incoming message with no channel filter. SetWordTo and
 * SetWhisperTo read mInput and send through ChatModel, so mInput must have been found by InitInput
 * beforehand.
 */
using UnityEngine;
using Britenia.SGCard.Models.Chatting;

public class SocialView0Channel : SUIView
{
    private ChatChannel mCurrentChannel;
    private string mToName;
    //TipsLabel
    public Transform Tipslabel { get; set; }
    public UIToggle WorldTog { get; set; }
    public UIToggle PrivateTog { get; set; }
    public UITextList mTextList { get; set; }
    public UIInput mInput { get; set; }
    #region  ------->>UI界面初始化

    public override void Init()
    {

        InitButtons();
        InitToggle();
        ChatModel.Instance.Initialize();
    }

    /// <summary>
    /// Subscribe and unsubscribe are paired, so the handler is attached at most once while the view
    /// is enabled.
    /// </summary>
    void OnEnable()
    {
        ChatModel.Instance.NewMessageReceived += OnNewMessageReceived;
    }

    void OnDisable()
    {
        ChatModel.Instance.NewMessageReceived -= OnNewMessageReceived;
    }

    /// <summary>
    /// Appends every received message whatever its channel, because this view keeps no channel
    /// filter.
    /// </summary>
    void OnNewMessageReceived(ChatMessage message)
    {
        Debug.Log(message);
        Debug.Log("the UID is: " + PlayerController.GetInstance().GetSplayer().GetUserID());
        Debug.Log("the UserNickName is: " + PlayerController.GetInstance().GetSplayer().GetUserNickName());
        mTextList.Add(message.ToString());
    }

    void InitInput()
    {
        mInput = UTTools.DeepChildSearch(transform, "Chat Input").gameObject.GetComponent<UIInput>();
    }
    /// <summary>
    /// Only Button601 is wired here; a missing button or UIButton leaves it unwired silently.
    /// </summary>
    void InitButtons()
    {
        Transform btn = UTTools.DeepChildSearch(transform, "Button601");
        if (btn != null)
        {
            GameObject btnObj = btn.gameObject;
            UIButton uibtn = btnObj.GetComponent<UIButton>();
            if (uibtn != null)
            {
                EventDelegate.Add(uibtn.onClick, () =>
                {
                    SUIController sc = ControllerManager.GetInstance().GetStateUIController(6);
                    if (sc != null)
                    {
                        SPageController pc = sc.GetPageController(47);
                        if (pc != null)
                        {
                            pc.OnBtnClick(btnObj.name);
                        }
                    }
                });
            }
        }
    }
    /// <summary>
    /// Checks run in order: while the private tab is on, a tip is shown and nothing is sent, even
    /// if input is empty. Otherwise an empty input shows a second tip, and any other text goes to
    /// the world channel. The input is not cleared after sending.
    /// </summary>
    public void SetWordTo()
    {
        if (PrivateTog.value)
        {
           string tips = "请选择好友私聊";
            UTTools.CreatTips(tips);
            return;
        }
        string message = mInput.value;
        if (message == string.Empty)
        {
            string tips = "请输入聊天内容";
            UTTools.CreatTips(tips);
            return;
        }
        ChatModel.Instance.SendToWorld(message);
    }
    /// <summary>
    /// The friend's numeric Uid is sent as its decimal string, so Uid 1024 becomes "1024". The
    /// message is sent without the empty-text check that SetWordTo makes.
    /// </summary>
    public void SetWhisperTo(Person fd)
    {
        string message = mInput.value;
        int Uid1 = fd.Uid;
        string Uid = Uid1.ToString();
        ChatModel.Instance.SendWhisper(Uid, message);
    }
    public void Clear()
    {
        mTextList.Clear();
    }
    protected void Update()
    {
        ChatModel.Instance.Update();
    }
    void InitToggle()
    {
        WorldTog = UTTools.DeepChildSearch(transform, "WorldTab").gameObject.GetComponent<UIToggle>();
        PrivateTog = UTTools.DeepChildSearch(transform, "PrivateTab").gameObject.GetComponent<UIToggle>();
        mTextList = UTTools.DeepChildSearch(transform, "Chat Area").gameObject.GetComponent<UITextList>();
        EventDelegate.Add(WorldTog.onChange, onchange);
        EventDelegate.Add(PrivateTog.onChange, onchange);
    }

    /// <summary>
    /// Rebuilds the list from ChatModel.ChatMessages for the toggle that fired: WorldTog shows
    /// world messages, any other toggle shows whisper messages. No channel state is stored.
    /// </summary>
    void onchange()
    {
        Clear();
        if (UIToggle.current == WorldTog)
        {
            Debug.Log("the Wcurrent is: " + UIToggle.current);
            foreach (ChatMessage cm in ChatModel.Instance.ChatMessages)
            {
                if (cm.Channel == ChatChannel.World)
                {
                    mTextList.Add(cm.ToString());
                }
            }
        }
        else
        {
            Debug.Log("the Pcurrent is: " + UIToggle.current);
            foreach (ChatMessage cm in ChatModel.Instance.ChatMessages)
            {
                if (cm.Channel == ChatChannel.Whisper)
                {
                    mTextList.Add(cm.ToString());
                }
            }
        }
    }
    #endregion
}
