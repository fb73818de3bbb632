/*
 * Shows a guide tip with a name and a text split into 20-character pages, one page at a time, with
 * a button that steps to the next page. Init must run before the other methods: it finds the Name,
 * Content and Sprite children, clears and hides them, and hooks the button's click to BtnClick.
 * SetDestribeInfo pages the text, shows the first page and reveals the button and sprite only when
 * there is more than one page.
 */
using System.Collections.Generic;
using UnityEngine;

//组织描述信息
public class GuiderDescribe : MonoBehaviour
{
    private const int COUNTONEPAGE = 20;
    private UIButton mBtn;
    private UILabel mName;
    private UILabel mContent;
    private GameObject mSprite;
    private List<string> mContentList;
    private int mBtnStartIndex;
    public void Init()
    {
        mBtn = gameObject.GetComponent<UIButton>();
        mName = UTTools.DeepChildSearch(this.transform, "Name").GetComponent<UILabel>();
        mName.text = string.Empty;
        mContent = UTTools.DeepChildSearch(this.transform, "Content").GetComponent<UILabel>();
        mContent.text = string.Empty;
        mSprite = UTTools.DeepChildSearch(this.transform, "Sprite").gameObject;
        mSprite.SetActive(false);
        mBtn.gameObject.SetActive(false);
        EventDelegate.Add(mBtn.onClick, () =>
        {
            BtnClick();
        });
    }
    
    private void BtnClick()
    {
        // On the last page a click does nothing.
        if (mBtnStartIndex == mContentList.Count - 1) return;
        // Advances one page, or jumps to the last index in the else branch; with 3 pages the index
        // goes 0, 1, 2.
        mBtnStartIndex = mBtnStartIndex < mContentList.Count - 2 ? mBtnStartIndex += 1 : mContentList.Count - 1;
        mContent.text = mContentList[mBtnStartIndex];
    }

    public void SetDesActive(bool bactive)
    {
        if (mSprite != null)
        {
            mSprite.SetActive(bactive);
        }
        if (mBtn != null)
        {
            mBtn.gameObject.SetActive(bactive);
        }
    }

    public void SetDestribeInfo(string content, string name)
    {
        // Points NGUIText's shared settings at the content label's font so the width measured
        // below uses that font; the result is only logged.
        NGUIText.bitmapFont = mContent.bitmapFont;
        NGUIText.fontSize = mContent.fontSize;
        string strTemp = NGUIText.GetEndOfLineThatFits(content);
        Debug.LogError("FF is:" + strTemp.ToString());

        int lineparaNum = 0;
        float everyLineWidth = 0.0f;
        for (int i = 0; i < content.Length; i++)
        {
            everyLineWidth += NGUIText.GetGlyphWidth(content[i], 0);
        }
        Debug.LogError("xx is:" + everyLineWidth.ToString());
        mName.text = name;
        mContentList = StrConvertList(content);
        mBtnStartIndex = 0;
        mContent.text = mContentList[0];
        if (mContentList.Count > 1)
        {
            SetDesActive(true);
        }

    }

    private List<string> StrConvertList(string str)
    {
        // For 45 characters the length is not exact, so there are 3 pages of 20, 20 and 5; an
        // empty string gives no pages.
        bool bisexact = str.Length % COUNTONEPAGE == 0;
        int listCount = bisexact ? str.Length / COUNTONEPAGE : str.Length / COUNTONEPAGE + 1;
        int everynum = COUNTONEPAGE;
        
        List<string> mRestList = new List<string>(listCount);
        int startcounter = 0;
        for (int i = 0; i < listCount; i++)
        {
            if (!bisexact && i == listCount-1)
            {
                everynum = str.Length % COUNTONEPAGE;
            }
            string strGeted = str.Substring(startcounter, everynum);
            mRestList.Add(strGeted);
            startcounter += COUNTONEPAGE;
        }

        return mRestList;
    }
}
