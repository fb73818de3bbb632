/*
 * Holds client-side data for the options screens: an image id list, locally stored player reports,
 * server notices, and empty response types for account binding, password and nickname changes.
 * Each VOData subclass is filled by InitFromJson from a LitJson object, and the binding, password
 * and nickname classes only report whether any data arrived. Reports are not parsed from JSON at
 * all. Callers add them with the SaveQuestions overloads, which build a nested Question and store
 * it under a caller-chosen key.
 */
using System.Collections.Generic;
using UnityEngine;

public class SOptionData : VOData
{
    public SOptionData()
    {

    }
}

public class SOptionimageData : VOData
{



    /// <summary>
    /// The lists start empty and InitFromJson appends to them, so a second call on the same
    /// instance adds the ids again. Only the two card lists are filled by the code here; the
    /// equipment and summon lists stay as created.
    /// </summary>
    public List<int> allcardids = new List<int>();
    public List<int> cardids = new List<int>();

    public List<int> allequipmentids = new List<int>();
    public List<int> equipmentids = new List<int>();

    public List<int> allsummonids = new List<int>();
    public List<int> summonids = new List<int>();

    public List<int> allsummonskillids = new List<int>();
    public List<int> summonskillids = new List<int>();



    public SOptionimageData()
    {

    }
    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;


        if (data != null)
        {

            // allcardids and cardids are indexed without a Contains check, so both must be
            // present; a value that is not an array adds nothing.
            LitJson.JsonData allcardsidsdata = data["allcardids"];
            if (allcardsidsdata.IsArray)
            {
                for (int i = 0; i < allcardsidsdata.Count; i++)
                {
                    this.allcardids.Add(int.Parse(allcardsidsdata[i].ToString()));
                }
            }

            LitJson.JsonData cardidsdata = data["cardids"];

            if (cardidsdata.IsArray)
            {
                for (int i = 0; i < cardidsdata.Count; i++)
                {
                    this.cardids.Add(int.Parse(cardidsdata[i].ToString()));
                }
            }




        }

        return result;
    }
}

public class SOptionBugReport : VOData
{
    //1充值有问题 2游戏bug
    public enum QuesType
    {
        None = 0,
        QT_Pay = 1,
        QT_Bug = 2,
    };
    /// <summary>
    /// The four-argument SaveQuestions fills QuestionLimbs without setting a type, and the
    /// five-argument one fills QuestionMains with a parsed type. Dictionary.Add throws
    /// ArgumentException on a key already present, so each key must be new.
    /// </summary>
    public Dictionary<int, Question> QuestionLimbs = new Dictionary<int, Question>();
    public Dictionary<int, Question> QuestionMains = new Dictionary<int, Question>();

    public void SaveQuestions(string ti, string cont, string who, int key)
    {
        Question ques = new Question();
        ques.MyTime = ti;
        ques.MyContent = cont;
        ques.Mywhom = who;
        QuestionLimbs.Add(key, ques);
    }

    public void SaveQuestions(string ti, string qt, string cont, string who, int key)
    {
        int intType = 0;
        // The label must match one of these two literals exactly. Any other text logs a message
        // and leaves intType at 0, i.e. QuesType.None, while the raw label is still stored in
        // Myqtype.
        if (qt == "充值问题")
        {
            intType = (int)QuesType.QT_Pay;
        }
        else if (qt == "游戏BUG")
        {
            intType = (int)QuesType.QT_Bug;
        }
        else
        {
            Debug.Log("没有你要选的问题类型");
        }

        Question ques = new Question();
        ques.MyTime = ti;
        ques.Mytype = (QuesType)intType;
        ques.Myqtype = qt;
        ques.MyContent = cont;
        ques.Mywhom = who;
        QuestionMains.Add(key, ques);
    }
    public class Question
    {
        public string Myqtype { get; set; }
        public string MyTime { get; set; }
        public QuesType Mytype { get; set; }
        public string MyContent { get; set; }
        public string Mywhom { get; set; }

        public string info1()
        {
            return string.Format("时间：{0}  描述：{1}  内容：{2}  发送者：{3}", MyTime, cvtType2String(), MyContent, Mywhom);
        }

        public string info2()
        {
            return string.Format("描述： {0}  时间：{1}",  cvtType2String(), MyTime);
        }

        /// <summary>
        /// None, and any value without a case, fall to the default error label. Entries from the
        /// four-argument SaveQuestions also show this label, because their Mytype is never set.
        /// </summary>
        public string cvtType2String()
        {
            string result = "错误";
            switch (Mytype)
            {
                case QuesType.QT_Pay:
                    result = "充值没有到账";
                    break;
                case QuesType.QT_Bug:
                    result = "游戏Bug";
                    break;
            }
            return result;
        }
    }//endclass Question
    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if (data != null)
        {
            result = true;
        }
        return result;
    }
}//endclass SOptionBugReport

/// <summary>
/// 公告类
/// </summary>
public class Notice
{
    public int mUid { get; set; }
    public string mTitle { get; set; }
    public string mContent { get; set; }

    public int mType { get; set; }

    public int mStatus { get; set; }
    public int mTime { get; set; }
    public int noticeId;
    public List<SRewardData> reward { set; get; }
}

public class SOptiongetnotices : VOData
{
    public Dictionary<int, Notice> NoticeDic = new Dictionary<int, Notice>();
    public override bool InitFromJson(LitJson.JsonData data)
    {
        if (data != null)
        {
            LitJson.JsonData ls = data["notice_list"];
            Debug.Log("the notice count is: " + ls.Count);
            for (int i = 0; i < ls.Count; ++i)
            {
                Debug.Log(ls[i]["title"].ToString());
                // Notices with status 2 are skipped before any other field is read, so they never
                // reach NoticeDic.
                if (int.Parse(ls[i]["status"].ToString()) == 2)
                {
                    continue;
                }

                Notice notice = new Notice();
                notice.mTitle = ls[i]["title"].ToString();
                notice.mContent = ls[i]["content"].ToString();
                notice.mType = int.Parse(ls[i]["type"].ToString());
                notice.mStatus = int.Parse(ls[i]["status"].ToString());
                notice.mTime = int.Parse(ls[i]["time"].ToString());
                notice.noticeId = int.Parse(ls[i]["autonoticeid"].ToString());

                // reward stays null when the data list is missing or empty, so readers of
                // Notice.reward must check it for null. Each reward entry needs type, typeid and
                // num.
                var rewards = ls[i]["data"];
                if (rewards != null && rewards.Count > 0)
                {
                    notice.reward = new List<SRewardData>();
                    for (int k = 0; k < rewards.Count; ++k)
                    {
                        SRewardData reData = new SRewardData();
                        reData.rewardType = ((SItemType)int.Parse(rewards[k]["type"].ToString()));
                        reData.typeID = int.Parse(rewards[k]["typeid"].ToString());
                        reData.num = int.Parse(rewards[k]["num"].ToString());
                        notice.reward.Add(reData);
                    }
                }
                // Keyed by autonoticeid, so a repeated id, whether in one list or across calls on
                // the same instance, throws ArgumentException from Dictionary.Add.
                this.NoticeDic.Add(notice.noticeId, notice);
            }
        }
        return true;
    }
}

/// <summary>
/// This class and the two below carry no fields; a non-null response is their only success
/// condition.
/// </summary>
public class SOptionbindaccount : VOData
{
    public SOptionbindaccount()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if (data != null)
        {
            result = true;
        }
        return result;
    }
}

public class SOptionpassword : VOData
{
    public SOptionpassword()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if (data != null)
        {
            result = true;
        }
        return result;
    }
}

public class SOptionChangeNickName: VOData
{
    public SOptionChangeNickName()
    {

    }

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool result = false;
        if (data != null)
        {
            result = true;
        }
        return result;
    }
}
