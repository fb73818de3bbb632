/*
 * Shows a notice detail popup. init caches the child widgets and hides the reward template, and
 * installData then fills the title, content and reward entries from a Notice and rewires the
 * close, background and action buttons. The first matched link in the content is rewritten as blue
 * underlined NGUI markup, and its href is kept in targetUrl. While targetUrl is set, the action
 * button opens that address instead of claiming or closing. A claim goes through the core menu
 * controller, whose success callback sets the notice's status to 2, which later clicks treat as
 * already claimed.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

internal class OptionNoticeDetailView:MonoBehaviour {
    private UILabel title;
    private UILabel content;
    private UILabel getAwardLabel;
    private UIGrid awardG;
    private UIButton closeBtn;
    private UIButton getAwardBtn;
    private UIButton blackBackBtn;
    private UISprite contentSprite;
    private Transform appendix;

    private GameObject awardRender;
    private Notice _data;
    /// <summary>
    /// Reset on every installData; an empty value means the notice has no link.
    /// </summary>
    private string targetUrl=string.Empty;//包含跳转网页URL的公告

    public void init() {
        title = UTTools.DeepChildSearch(this.transform,"Label_Notice_title").GetComponent<UILabel>();
        content = UTTools.DeepChildSearch(this.transform,"Label_content").GetComponent<UILabel>();
        getAwardLabel = UTTools.DeepChildSearch(this.transform,"Label_getAward").GetComponent<UILabel>();
        awardG = UTTools.DeepChildSearch(this.transform,"Grid_reward").GetComponent<UIGrid>();
        closeBtn = UTTools.DeepChildSearch(this.transform,"Sprite_close").GetComponent<UIButton>();
        getAwardBtn = UTTools.DeepChildSearch(this.transform,"Sprite_getAward").GetComponent<UIButton>();
        blackBackBtn = UTTools.DeepChildSearch(this.transform,"background").GetComponent<UIButton>();
        contentSprite = UTTools.DeepChildSearch(this.transform,"Sprite_content").GetComponent<UISprite>();
        appendix = UTTools.DeepChildSearch(this.transform, "Sprite_appendix");
        awardRender = UTTools.DeepChildSearch(this.transform,"Sprite_award_render").gameObject;
        awardRender.SetActive(false);
    }

    

    /// <summary>
    /// The displayed content is built from a copy, so the link markup stays in the Notice object.
    /// </summary>
    public void installData(Notice noticeData){
        _data = noticeData;
        title.text = _data.mTitle;
        // For example, content "Visit <a href='u'>here</a>" is shown as "Visit
        // [0000ff][u]here[/u][-]" and sets targetUrl to "u".
        Regex regex = new Regex(@"<a.*>(.*)</a>", RegexOptions.IgnoreCase);//获取公告中的超链接标签
        string shownContent = _data.mContent;
        Match m = regex.Match(shownContent);//匹配超链接
        if (m.Success) {//有超链接
            // The href may use single or double quotes, and group 2 is the address. If no href
            // matches, Groups[2].Value is empty, so targetUrl stays empty.
            Regex regexSite = new Regex(@"href=('|"")(.*?)('|"")", RegexOptions.IgnoreCase);//获取跳转网页地址
            Match mSite = regexSite.Match(m.Value);//匹配目标网页地址
            string strTipsContent = m.Groups[1].Value;//获取公告中的链接标签说明部分
            shownContent = shownContent.Replace(m.Value, "[0000ff][u]"+strTipsContent+"[/u][-]");//改变链接部分的文本显示
            targetUrl = mSite.Groups[2].Value;//获取目标网页地址
        }
        else {//无超链接
            targetUrl = string.Empty;
        }
        content.text = shownContent;
        // Clearing all three handler lists keeps a reinstall from stacking handlers left by the
        // previous notice.
        closeBtn.onClick.Clear();
        blackBackBtn.onClick.Clear();
        getAwardBtn.onClick.Clear();
        closeBtn.onClick.Add(new EventDelegate(delegate(){this.close();}));
        blackBackBtn.onClick.Add(new EventDelegate(delegate(){this.close();}));
        if (_data.reward != null && _data.reward.Count>0) {
            // The content sprite is 350 high when the notice has rewards and 560 when it has none.
            contentSprite.height = 350;
            appendix.gameObject.SetActive(true);
            // Old entries are unparented before Destroy so childCount drops at once and the loop
            // ends; Destroy takes effect only at the end of the frame.
            while (awardG.transform.childCount > 0)
            {
                Transform t = awardG.transform.GetChild(0);
                t.parent = null;
                Destroy(t.gameObject);
            }
            for( int i = 0 ; i < _data.reward.Count ; i++ ){
                GameObject obj = Instantiate(awardRender) as GameObject;
                obj.transform.parent = awardG.transform;
                obj.transform.localScale = Vector3.one;
                obj.transform.localPosition = Vector3.zero;
                obj.SetActive(true);
                installOneAward(obj.transform, _data.reward[i]);
            }
            awardG.Reposition();

            // A notice with status 2 gets the closing label instead of the claim label.
            if (_data.mStatus != 2)
            {
                getAwardLabel.text = "领取";
            }
            else
            {
                getAwardLabel.text = "关闭";
            }
            // The handler claims the reward, closes once claimed, or opens the link if there is one.
            getAwardBtn.onClick.Add(new EventDelegate(delegate() { this.getAward(); }));
        }
        else {//没有附件
            contentSprite.height = 560;
            appendix.gameObject.SetActive(false);
            getAwardLabel.text = "关闭";
            getAwardBtn.onClick.Add(new EventDelegate(delegate() {
                if (targetUrl != string.Empty) Application.OpenURL(targetUrl);
                else this.close();
            }));
        }
        // A link overrides the label chosen above in both branches.
        if (targetUrl != string.Empty)
        {
            getAwardLabel.text = "前往";
        }
    }

    /// <summary>
    /// Checks in this order: a link opens the address, status 2 closes the popup, and anything else
    /// requests the claim. On success the status becomes 2, so the next click closes the popup; the
    /// popup stays open after a claim.
    /// </summary>
    private void getAward() {
        if (targetUrl!=string.Empty)
        {//打开有连接的公告则跳转网页
            Application.OpenURL(targetUrl);
        }
        else
        {
            if (_data.mStatus == 2)
            {
                close();
                return;
            }
            ControllerManager.GetInstance().GetCoreMenuController().getAward(_data.noticeId, new CallBack(delegate()
            {
                _data.mStatus = 2;
                getAwardLabel.text = "关闭";
                UTTools.TipsModel("领取成功");

            }));
        }

    }

    /// <summary>
    /// The label shows "x" and the count, e.g. "x5", and the icon is created under the render's
    /// sprite at that sprite's depth.
    /// </summary>
    private void installOneAward(Transform render , SRewardData data){
        UISprite sprite = render.GetComponent<UISprite>();
        UILabel label = render.Find("Label_number").GetComponent<UILabel>();
        label.text = string.Format("x{0}", data.num);
        GameObject awardIcon = RewardIconCreateLogic.CreateRewardIcon(data, ItemIconViewLogic.IconSize.size76, sprite.depth,sprite.transform);
    }

    private void close() {
        ControllerManager.GetInstance().GetCoreMenuController().closeNoticeDetail();
    }
}
