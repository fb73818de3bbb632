/*
 * Chat panel view with a world tab and a private tab. Init finds the child widgets by name and
 * wires the popup list, two buttons and both channel toggles to controller 6, page 47. It then
 * initializes the shared ChatModel singleton. While the view is enabled, it listens to
 * ChatModel.NewMessageReceived and shows only messages for mCurrentChannel, and Update pumps
 * ChatModel every frame. A toggle change rebuilds the text list from ChatModel.ChatMessages for
 * the chosen channel, then sets mCurrentChannel, the popup's visibility and the input label's
 * layout. Because of this, Init must have run first.
 */
using UnityEngine;
using Britenia.SGCard.Models.Chatting;

public class SocialView0 : SUIView
{

    /// <summary>
    /// Assigned only by InitPopuplist; GetPoplst, SetPoplst and onchange dereference it, so they
    /// need Init to have run.
    /// </summary>
    private Transform Popuplist = null;
    /// <summary>
    /// Filter for live messages in OnNewMessageReceived; only onchange writes it, so it keeps the
    /// enum's default value until a toggle first changes.
    /// </summary>
    private ChatChannel mCurrentChannel;

    //TipsLabel
    public Transform Tipslabel { get; set; }
    /// <summary>
    /// Tipslabel is not assigned anywhere in this class, so a caller must set it first. The result
    /// is the first fixed word, the nickname in brackets, the second word, then a colon; for
    /// nickname "Ann" that is 对[Ann]说:.
    /// </summary>
    public void SetTipslabel(Person p)
    {
        UILabel label = Tipslabel.GetComponent<UILabel>();

        string Word = "对";
        string Saying = "说";
        label.text = string.Format("{0}[{1}]{2}:", Word, p.Nickname, Saying);
    }

    //PopupList
    public UIPopupList GetPoplst()
    {
        UIPopupList popuplist = ((Transform)Popuplist).GetComponent<UIPopupList>();
        return popuplist;
    }

    public void SetPoplst(string Nickname)
    {
        UIPopupList popuplist = GetPoplst();
        popuplist.value = Nickname;
    }

    //Label_Input
    public Transform InputLabel { get; set; }
    public UILabel GetInputLabel()
    {
        UILabel label = InputLabel.GetComponent<UILabel>();
        return label;
    }
    /// <summary>
    /// Takes the int value of an InputLabelStyel. World puts the label at x = -188 with width 375;
    /// Whisper puts it at x = -77 with width 270. Both keep y and z and empty any typed text. Any
    /// other number changes nothing.
    /// </summary>
    public void SetStateInputLabel(int styel)
    {
        switch (styel)
        {
            case (int)InputLabelStyel.World:
                InputLabel.localPosition = new UnityEngine.Vector3(-188f, InputLabel.localPosition.y, InputLabel.localPosition.z);
                GetInputLabel().width = 375;
                if (GetInputLabel().text != string.Empty)
                {
                    GetInputLabel().text = string.Empty;
                }
                break;
            case (int)InputLabelStyel.Whisper:
                InputLabel.localPosition = new UnityEngine.Vector3(-77f, InputLabel.localPosition.y, InputLabel.localPosition.z);
                GetInputLabel().width = 270;
                if (GetInputLabel().text != string.Empty)
                {
                    GetInputLabel().text = string.Empty;
                }
                break;
            default:
                break;
        }
    }
    public Transform WorldTab { get; set; }
    public Transform PrivateTab { get; set; }
    public UIToggle WorldTog { get; set; }
    public UIToggle PrivateTog { get; set; }
    public UITextList mTextList { get; set; }
    public UIInput mInput { get; set; }
    public ChatChannel CurrentChannel
    {
        get { return mCurrentChannel; }
        set { mCurrentChannel = value; }
    }

    #region  ------->>UI界面初始化
    /// <summary>
    /// World is 0 and Whisper is 1; SetStateInputLabel compares against these casts.
    /// </summary>
    public enum InputLabelStyel
    {
        World,
        Whisper,
    }
    /// <summary>
    /// Every widget that onchange touches (InputLabel, Popuplist, mTextList) is found before
    /// InitToggle registers it as a toggle handler.
    /// </summary>
    public override void Init()
    {

        InitLabel();
        InitPopuplist();
        InitInput();
        InitButtons();
        InitToggle();
        ChatModel.Instance.Initialize();
    }

    /// <summary>
    /// Paired with OnDisable so each enable adds exactly one handler and each disable removes it,
    /// keeping handlers from stacking up across show/hide cycles.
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
    /// Logs the message and the local player's id and nickname, then appends the message only when
    /// its channel equals mCurrentChannel.
    /// </summary>
    void OnNewMessageReceived(ChatMessage message)
    {
        Debug.Log(message);
        Debug.Log("the UID is: " + PlayerController.GetInstance().GetSplayer().GetUserID());
        Debug.Log("the UserNickName is: " + PlayerController.GetInstance().GetSplayer().GetUserNickName());
        if (message.Channel == mCurrentChannel)
        {
            mTextList.Add(message.ToString());
        }
    }

    /// <summary>
    /// Empties the visible list only; the stored history in ChatModel.ChatMessages is left intact,
    /// which is what lets onchange refill it.
    /// </summary>
    public override void Clear()
    {
        mTextList.Clear();
    }
    protected void Update()
    {
        ChatModel.Instance.Update();
    }
    /// <summary>
    /// A change of selection in the popup is routed to controller 6, page 47, and handled there by
    /// Social_Page0.OnPoplstClick.
    /// </summary>
    void InitPopuplist()
    {
        Popuplist = UTTools.DeepChildSearch(transform, "PopupList");
        UIPopupList popuplist = ((Transform)Popuplist).GetComponent<UIPopupList>();
        EventDelegate.Add(popuplist.onChange, () =>
        {
            SUIController sc = ControllerManager.GetInstance().GetStateUIController(6);
            if (sc != null)
            {
                SPageController pc = sc.GetPageController(47);
                if (pc != null)
                {
                    Social_Page0 per0 = pc as Social_Page0;
                    per0.OnPoplstClick();
                }
            }
        });
    }
    void InitInput()
    {
        mInput = UTTools.DeepChildSearch(transform, "Chat Input").gameObject.GetComponent<UIInput>();
    }
    /// <summary>
    /// Button601 and Button600 each report their GameObject name to page 47's OnBtnClick. If a
    /// button or its UIButton is not found, that button is left unwired without error.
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
        Transform btnSend = UTTools.DeepChildSearch(transform, "Button600");
        if (btnSend != null)
        {
            GameObject btnObj = btnSend.gameObject;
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
    void InitLabel()
    {
        InputLabel = UTTools.DeepChildSearch(transform, "Label_Input");
    }
    /// <summary>
    /// Both toggles share one onchange handler, and mTextList is found here, so the chat area must
    /// exist before either toggle can fire.
    /// </summary>
    void InitToggle()
    {
        WorldTab = UTTools.DeepChildSearch(transform, "WorldTab");
        PrivateTab = UTTools.DeepChildSearch(transform, "PrivateTab");
        WorldTog = UTTools.DeepChildSearch(transform, "WorldTab").gameObject.GetComponent<UIToggle>();
        PrivateTog = UTTools.DeepChildSearch(transform, "PrivateTab").gameObject.GetComponent<UIToggle>();
        mTextList = UTTools.DeepChildSearch(transform, "Chat Area").gameObject.GetComponent<UITextList>();
        EventDelegate.Add(WorldTog.onChange, onchange);
        EventDelegate.Add(PrivateTog.onChange, onchange);
    }

    /// <summary>
    /// Runs on every onChange of either toggle and never reads the toggle's value. It only checks
    /// which toggle fired: WorldTog takes the world path, anything else takes the whisper path.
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
            // The world channel has no recipient, so the popup list of names is hidden; the
            // whisper branch shows it again.
            Popuplist.gameObject.SetActive(false);
            mCurrentChannel = ChatChannel.World;
            SetStateInputLabel((int)InputLabelStyel.World);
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
            Popuplist.gameObject.SetActive(true);
            mCurrentChannel = ChatChannel.Whisper;
            SetStateInputLabel((int)InputLabelStyel.Whisper);
        }
    }

    #endregion
}
