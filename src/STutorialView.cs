/*
 * Drives step-by-step tutorial guidance over the UI. Four near-invisible collider sprites cover
 * the screen around a target rectangle, leaving only that rectangle uncovered. A pointer tip is
 * placed at the target, and a description box shows text split into label-sized pages that advance
 * on click. The SetGuiderTargetInfo overloads only store the mask-and-tip work in setCallback.
 * That work runs when the description box finishes opening, or at once when withdes is false.
 * currentCall holds the step's completion callback; it fires after the last page or on a click of
 * a full-screen click sprite. ClearGuider tears everything down before the next step.
 */
using UnityEngine;
using System.Collections.Generic;

public class STutorialView : MonoBehaviour
{

    const int COUNTONEPAGE = 20;
    Transform guiderPanelParent;
    public PosGuiderTip m_posGuiderTip;
    Transform guiderPanelTipParent;
    Transform guiderTipAttach;
    private GameObject m_rootObj;  
    GameObject tipObj;
    CallBack currentCall = null;
    UIButton desBtn;
    UILabel desLabel;
    GameObject desPoint = null;
    UISprite defaultMesh;
    Transform desTranform;
    List<string> m_contentList;
    int m_currentContentIndex;
    CallBack setCallback=null;

    void Awake()
    {
        m_rootObj = FindObjectOfType<UIRoot>().gameObject;
        guiderPanelParent = this.transform.FindChild("GuiderPanelParent");
        guiderPanelTipParent = this.transform.FindChild("GuiderPanelTipParent");
        guiderTipAttach = guiderPanelTipParent.FindChild("Attach");
        defaultMesh = guiderPanelParent.FindChild("DefaultSpritMesh").GetComponent<UISprite>();
        // Sized at twice the screen in each dimension. CreateGuiderDestribe shows it while the
        // description box opens, the tween's finish hides it, and ClearGuider never destroys it.
        defaultMesh.width = Screen.width * 2;
        defaultMesh.height = Screen.height * 2;
        defaultMesh.gameObject.SetActive(false);
        desTranform = guiderPanelTipParent.FindChild("GuiderDescribe");
        desBtn = desTranform.FindChild("DesBtn").GetComponent<UIButton>();

        EventDelegate.Add(desBtn.onClick, delegate()
        {
            DialogBtnClick();
        });

        desLabel = desTranform.FindChild("Content").GetComponent<UILabel>();
        desLabel.text = string.Empty; 
        desPoint = desTranform.FindChild("Point").gameObject;
        desTranform.GetComponent<AutoResize>().DoAutoResize();
        SetDesActive(false);
    }

    void DialogBtnClick()
    {
        // Without paged content, a click only completes the step: currentCall runs once and is
        // cleared, so further clicks do nothing.
        if (m_contentList == null)
        {
            if (currentCall != null)
            {
                currentCall();
                currentCall = null;
            }
            return;
        }

        // Advances to the next page. Past the last page, the index resets to 0, and if a
        // completion callback is set the box hides and the callback fires once. For example, with
        // two pages, the first click shows page 1 and the second ends the step.
        m_currentContentIndex++;
        if (m_contentList.Count > m_currentContentIndex)
        {
            desLabel.text = m_contentList[m_currentContentIndex];
        }
        else
        {
            m_currentContentIndex = 0;
            if (currentCall != null)
            {
                SetDesActive(false);
                currentCall();
                currentCall = null;
            }
        }
    }

    public void SetDesActive(bool bactive)
    {
        if (desTranform != null)
        {
            desTranform.gameObject.SetActive(bactive);
        }
    }

    public void SetDesPostion(Vector3 pos)
    {
        if (desTranform != null)
        {
            desTranform.transform.localPosition = pos;
        }
    }

    public void SetDesInfoActive()
    {
        // The text is blanked while the box scales open. Only when the 0.3-second tween finishes
        // are the default mask hidden, the current page shown and the stored mask-and-tip setup
        // run once. If desTranform is null, none of this runs.
        List<EventDelegate> onfinishcallback = new List<EventDelegate>();
        onfinishcallback.Add(new EventDelegate(delegate()
        {
            defaultMesh.gameObject.SetActive(false);
            desLabel.text = m_contentList[m_currentContentIndex];
            if (setCallback != null)
            {
                setCallback();
                setCallback = null;
            }
        }));
        if (desTranform != null)
        {
            SetDesActive(true);
            desLabel.text = string.Empty;
            // Begin targets the current scale, and from is then set to zero width, so the box
            // grows horizontally to its present size.
            TweenScale tween = TweenScale.Begin(desTranform.gameObject, 0.3f, desTranform.transform.localScale);
            tween.from = new Vector3(0f, desTranform.transform.localScale.y, desTranform.transform.localScale.z);
            tween.to = desTranform.transform.localScale;
            tween.onFinished = onfinishcallback;
        }
    }

    public void SetDestribeInfo(string content, string name)
    {
        m_contentList = StrConvertList(content);
        m_currentContentIndex = 0;
        SetDesInfoActive();
    }

    string WrapString(UILabel label, string content, out string leftcontent)
    {
        string finalString = string.Empty;
        // Wrap fits as much of content as the label allows. Newlines are stripped from the fitted
        // text, its length is taken as the number of characters consumed, and the remainder is
        // returned through leftcontent for the next page.
        bool resultLabel = label.Wrap(content, out finalString, label.height * label.maxLineCount);
        finalString = finalString.Replace("\n", string.Empty);
        leftcontent = content.Substring(finalString.Length);
        return finalString;  
    }

    List<string> StrConvertList(string str)
    {
        List<string> desary = new List<string>();
        string leftstr = str;

        // The do-while always yields at least one page, even for empty content, and it stops once
        // no text is left.
        do
        {
            desary.Add(WrapString(desLabel, leftstr, out leftstr));
        } while (leftstr != string.Empty);

        return desary;
    }


    public Transform GetAttachTranform()
    {
        if (guiderTipAttach == null)
        {
            Debug.LogWarning("m_guiderTipAttach  is  null.");
        }
        return guiderTipAttach;
    }

    public void CreateGuiderDestribe(Vector3 v3, string content, string name)
    {
        SetDesPostion(v3);
        defaultMesh.gameObject.SetActive(true);
        SetDestribeInfo(content, name);
    }

    public void SetGuiderTargetInfo(Transform guiderTarget,bool withdes,PosGuiderTip tip=PosGuiderTip.Up)
    {
        if (!withdes)
        {
            // With no description box to open, nothing else would trigger the stored setup, so it
            // runs immediately here. Otherwise it waits for SetDesInfoActive's tween to finish.
            SetGuiderTargetInfo(guiderTarget, PosGuiderTip.Up);
            if (setCallback != null)
            {
                setCallback();
                setCallback = null;
            }
        }
        else
        {
            SetGuiderTargetInfo(guiderTarget, PosGuiderTip.Up);
        }
    }

    public void SetGuiderTargetInfo(Transform guiderTarget, PosGuiderTip tip = PosGuiderTip.Up)
    {
        // Measures the target's widget bounds relative to the UIRoot, giving a centre and size in
        // the root's local space.
        Bounds rootBound = NGUIMath.CalculateRelativeWidgetBounds(m_rootObj.transform, guiderTarget);
        float centerX = rootBound.center.x;
        float centerY = rootBound.center.y;
        float width = rootBound.size.x;
        float height = rootBound.size.y;
        SetGuiderTargetInfo(centerX, centerY, width, height, tip);
    }

    public void SetGuiderTargetInfo(Vector3 postion, float width, float height, PosGuiderTip tip = PosGuiderTip.Up)
    {
        // Converts a world position to UIRoot-local coordinates. A temporary object is parented to
        // the root, its localPosition is read, and the object is destroyed.
        GameObject temp = new GameObject();
        temp.transform.parent = m_rootObj.transform;
        temp.transform.position = postion;
        temp.transform.localScale = Vector3.one;
        Vector3 postiontemp = temp.transform.localPosition;
        GameObject.Destroy(temp);
        SetGuiderTargetInfo(postiontemp.x, postiontemp.y, width, height, PosGuiderTip.Up);
    }

    void SetGuiderTargetInfo(float centerX, float centerY, float  width, float  height, PosGuiderTip tip = PosGuiderTip.Up)
    {
        // This only stores the work, so a later call overwrites a setup that has not run yet.
        setCallback = () =>
        {
            CreateGuiderMask(centerX, centerY, width, height);
            CreateGuiderTip(centerX, centerY, tip);
        };
    }

    public void SetEmpty()
    {
        Rect rc = GetScreenRect();
        // Covers the whole screen with one collider sprite that has no click handler.
        CreateGuiderSprite(1, rc.xMax, rc.yMax, rc.xMin, rc.yMin, null);
    }

    public void SetGuiderTargetInfo(CallBack callBack)
    {
        setCallback = () =>
        {
            Rect rc = GetScreenRect();
            CreateGuiderSprite(1, rc.xMax, rc.yMax, rc.xMin, rc.yMin, callBack);
        };
    }

    void CreateGuiderTip(float centerX, float centerY, PosGuiderTip tip = PosGuiderTip.Up)
    {
        string path = string.Empty;
        Vector3 postion;
        postion = new Vector3();

        switch (tip)
        {
            case PosGuiderTip.Up:
                path = "Guider/GuiderSpriteTipUp";
                break;
            case PosGuiderTip.Down:
                path = "Guider/GuiderSpriteTipDown";
                break;
            default:
                path = "Guider/GuiderSpriteTipUp";
                break;

        }
        postion.x = centerX;
        postion.y = centerY;
        tipObj = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
        // Substring(7) strips the "Guider/" prefix, naming the object GuiderSpriteTipUp or
        // GuiderSpriteTipDown.
        tipObj.name = path.Substring(7);
        tipObj.layer = guiderPanelTipParent.gameObject.layer;
        tipObj.transform.parent = guiderPanelTipParent;
        tipObj.transform.localPosition = postion;
        tipObj.transform.localScale = Vector3.one;
        tipObj.AddComponent<AutoResize>();
    }

    void CreateGuiderMask(float centerX, float centerY, float width, float height)
    {
        Rect rc;
        rc = new Rect();
        // For example, centre (100, 50) with size 200 x 80 gives x from 0 to 200 and y from 10 to
        // 90.
        rc.xMin = centerX - width / 2;
        rc.yMin = centerY - height / 2;
        rc.xMax = centerX + width / 2;
        rc.yMax = centerY + height / 2;
        SetRect(rc);
    }

    /// <summary>
    /// A screen-sized rectangle centred on the origin. For example, 1280 x 720 gives x from -640 to
    /// 640 and y from -360 to 360. The integer division drops the half pixel when a dimension is
    /// odd.
    /// </summary>
    Rect GetScreenRect()
    {
        Rect rc;
        rc = new Rect();
        float x = Screen.width / 2;
        float y = Screen.height / 2;
        rc.xMin = -x;
        rc.xMax = x;
        rc.yMin = -y;
        rc.yMax = y;
        return rc;
    }

    /// <summary>
    /// Four strips tile the screen around rc, leaving only rc uncovered. Strip 1 lies above rc at
    /// full width. Strip 2 lies left of rc, from the screen bottom up to rc's top. Strip 3 lies
    /// directly below rc. Strip 4 lies right of rc, from the screen bottom up to rc's top.
    /// </summary>
    void SetRect(Rect rc)
    {
        Rect screenRc = GetScreenRect();
        CreateGuiderSprite(1, screenRc.xMax, screenRc.yMax, screenRc.xMin, rc.yMax, null);
        CreateGuiderSprite(2, rc.xMin, rc.yMax, screenRc.xMin, screenRc.yMin, null);
        CreateGuiderSprite(3, rc.xMax, rc.yMin, rc.xMin, screenRc.yMin, null);
        CreateGuiderSprite(4, screenRc.xMax, rc.yMax, rc.xMax, screenRc.yMin, null);
    }

    void CreateGuiderSprite(int which, float topRightX, float topRightY, float leftBottomX, float rightBottomY, CallBack callBack)
    {
        string path = "Guider/GuiderSprite";
        GameObject obj = Instantiate(Resources.Load(path, typeof(GameObject))) as GameObject;
        obj.name = path.Substring(7) + which;
        obj.layer = guiderPanelParent.gameObject.layer;
        obj.transform.parent = guiderPanelParent;
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localScale = Vector3.one;
        Vector3 postion;
        postion = new Vector3();
        // Centre and absolute size come from the two corners, so the order of the corner values
        // doesn't matter. For example, x values of 640 and -640 give centre 0 and width 1280.
        postion.x = (leftBottomX + topRightX) / 2;
        postion.y = (rightBottomY + topRightY) / 2;
        postion.z = 0;
        obj.transform.localPosition = postion;
        UISprite sprite = obj.GetComponent<UISprite>();
        sprite.width = System.Convert.ToInt32(Mathf.Abs(leftBottomX - topRightX));
        sprite.height = System.Convert.ToInt32(Mathf.Abs(rightBottomY - topRightY));
        sprite.type = UISprite.Type.Sliced;
        // The sprite is nearly invisible; the BoxCollider of the same size is what receives
        // clicks.
        sprite.alpha = 0.01f;
        Vector3 boundsize;
        boundsize = new Vector3();
        boundsize.x = Mathf.Abs(leftBottomX - topRightX);
        boundsize.y = Mathf.Abs(rightBottomY - topRightY);
        boundsize.z = 0;
        obj.AddComponent<BoxCollider>().size = boundsize;
        if (callBack == null)
        {
            return;
        }
        // The same near-transparent colour is used for the hover and pressed states, so
        // interacting does not tint the sprite into view. Registering callBack as currentCall
        // makes this sprite's click complete the step.
        Color color = new Color(255, 255, 255, 0.01f);
        sprite.color = color;
        UIButton btnDialog = obj.AddComponent<UIButton>();
        btnDialog.hover = color;
        btnDialog.pressed = color;
        currentCall = callBack;
        EventDelegate.Add(btnDialog.onClick, delegate()
        {
            DialogBtnClick();
        });
    }


    /// <summary>
    /// Resets the step state and destroys the tip, the children of the attach point, and every mask
    /// sprite except the one sharing defaultMesh's name. Destroy is deferred to the end of the
    /// frame, so removing children during the foreach does not disturb the iteration.
    /// </summary>
    public void ClearGuider()
    {
        SetDesActive(false);
        m_posGuiderTip = PosGuiderTip.Up;
        setCallback = null;
        currentCall = null;
        m_currentContentIndex=0;
        if (guiderTipAttach != null)
        {
            foreach (Transform obj in guiderTipAttach)
            {
                Destroy(obj.gameObject);
            }
        }
        if (guiderPanelParent != null)
        {
            foreach (Transform obj in guiderPanelParent)
            {
                if (obj.name.Equals(defaultMesh.name))
                {
                    continue;
                }
                Destroy(obj.gameObject);
            }
        }
        if (tipObj != null)
        {
            Destroy(tipObj);
            tipObj = null;
        }
    }

    public void DestoryAll()
    {
        Destroy(this.gameObject);
    }
}
