/*
 * Chat input bar view. Init finds the chat input field and wires two clickable objects to
 * controller 6, page 47. The TipsLabel object is renamed to "Button601" first, so its clicks reach
 * OnBtnClick under that name. Button600 is wired the same way as long as it and its UIButton
 * exist.
 */
using UnityEngine;
using Britenia.SGCard.Models.Chatting;

public class SocialView0Input : SUIView
{

    //Finput
    public UIInput mInput { get; set; }

    #region  ------->>UI界面初始化
    //TipsLabel
    public Transform Tipslabel { get; set; }
    public override void Init()
    {
        InitInput();
        InitButton();
    }
    void InitInput()
    {
        mInput = UTTools.DeepChildSearch(transform, "Chat Input").gameObject.GetComponent<UIInput>();
    }
    void InitButton()
    {

        // TipsLabel and its UIButton are used without a null check, unlike Button600. After the
        // rename, a later search for "TipsLabel" by name will no longer find this object.
        Tipslabel = UTTools.DeepChildSearch(transform, "TipsLabel");
        GameObject tfObj = Tipslabel.gameObject;
        tfObj.name = "Button601";
        UIButton tfBtn = tfObj.GetComponent<UIButton>();
        // The lambda reads tfObj.name when clicked, so it passes the new name "Button601", not
        // "TipsLabel".
        EventDelegate.Add(tfBtn.onClick, () =>
        {
            SUIController sc = ControllerManager.GetInstance().GetStateUIController(6);
            if (sc != null)
            {
                SPageController pc = sc.GetPageController(47);
                if (pc != null)
                {
                    pc.OnBtnClick(tfObj.name);
                }
            }
        });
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

    #endregion
}
