/*
 * A tutorial dialogue box. Init must run first to find the text label, head icon, speaker name and
 * the full-screen ClickBG button. Each UpdateSay then sets the line and the callback that clicks
 * on the background will run.
 */
using UnityEngine;

public class STutorailDialog : MonoBehaviour {

    UILabel dialogLabel;
    UITexture dialogSpeaker;
    UILabel SpeakerName;
    UIButton bgBtn;
    CallBack clickCallback=null;
    Transform diglogTF;

    public void Init()
    {
        diglogTF= this.transform.FindChild("TutorialDialog");

        dialogLabel = diglogTF.FindChild("Say").GetComponent<UILabel>();

        dialogSpeaker = diglogTF.FindChild("HeadIcon").GetComponent<UITexture>();

        SpeakerName = diglogTF.FindChild("Speaker").GetComponent<UILabel>();

        bgBtn = this.transform.FindChild("ClickBG").GetComponent<UIButton>();

        EventDelegate.Add(bgBtn.onClick, delegate()
        {
            DialogBtnClick();
        });
    }

    public void SetBlack()
    {
        diglogTF.gameObject.SetActive(false);
        // Hides the dialogue panel and tweens the background button's colour to white over one
        // second.
        TweenColor.Begin(bgBtn.gameObject, 1f, Color.white);
    }

    public void UpdateSay(string saystr,CallBack callback)
    {
        dialogLabel.text = saystr;
        // The callback is replaced rather than queued and is never cleared, so every later click
        // runs the most recent line's callback again.
        clickCallback = callback;
    }

    public void UpdateSpeakerName(string name)
    {
        SpeakerName.text = name;
    }

    public void SetSpeakerIcon(string name)
    {
		// An empty name hides the head icon. Otherwise the texture is loaded from Story/Role/ in
		// Resources, and a missing texture leaves mainTexture null.
		if (name == string.Empty)
        {
            dialogSpeaker.gameObject.SetActive(false);
            return;
        }
        else
        {
            dialogSpeaker.gameObject.SetActive(true);
        }
        dialogSpeaker.mainTexture = Resources.Load("Story/Role/" + name) as Texture;
    }

    void DialogBtnClick()
    {
        if (clickCallback != null)
            clickCallback();
    }

}
