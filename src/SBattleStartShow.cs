/*
 * Plays a two-stage intro animation; Start runs Init and then Do. Init collects five sprites under
 * each of Parent0 and Parent1 and hides both parents. Do fades the first group in over 0.5 s while
 * Parent0 shrinks from scale 5 to 1.1. When that scale ends, iTween calls FirstStepEnd by name. It
 * shows Parent1, fades those sprites from 0.8 alpha to 0 over 0.6 s and scales Parent1 to 1.2.
 */
using UnityEngine;

public class SBattleStartShow : MonoBehaviour
{
    Transform parentTf0 = null;
    Transform parentTf1 = null;
    UISprite[] CharSpriteArray0 = null;
    UISprite[] CharSpriteArray1 = null;

    public void Start()
    {
        Init();
        Do();
    }

    public void Init()
    {
        parentTf0 = UTTools.DeepChildSearch(transform, "Parent0");
        parentTf1 = UTTools.DeepChildSearch(transform, "Parent1");
        CharSpriteArray0 = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            CharSpriteArray0[i] = parentTf0.FindChild("Sprite" + i.ToString()).GetComponent<UISprite>();
        }
        parentTf0.gameObject.SetActive(false);

        CharSpriteArray1 = new UISprite[5];
        for (int i = 0; i < 5; i++)
        {
            CharSpriteArray1[i] = parentTf1.FindChild("Sprite" + i.ToString()).GetComponent<UISprite>();
        }
        parentTf1.gameObject.SetActive(false);
    }

    public void Do()
    {
        foreach (UISprite sp in CharSpriteArray0)
        {
            // Alpha is forced to 0 first so each fade starts fully transparent.
            sp.color = new Color(1, 1, 1, 0);
            TweenAlpha.Begin(sp.gameObject, 0.5f, 1);
        }

        parentTf0.gameObject.transform.localScale = new Vector3(5, 5, 5);
        parentTf0.gameObject.SetActive(true);

        // iTween finds "FirstStepEnd" by name on the oncompletetarget object, so renaming that
        // method silently breaks the second stage.
        iTween.ScaleTo(parentTf0.gameObject, iTween.Hash("scale", new Vector3(1.1f, 1.1f, 1.1f), "easetype",iTween.EaseType.linear,"time",0.5f
                        , "oncompletetarget", gameObject, "oncomplete", "FirstStepEnd"));
    }

    private void FirstStepEnd()
    {
        Debug.LogError("first end!");
        parentTf1.gameObject.SetActive(true);

        foreach (UISprite sp in CharSpriteArray1)
        {
            sp.color = new Color(1, 1, 1, 0.8f);
            TweenAlpha.Begin(sp.gameObject, 0.6f, 0);
        }

        iTween.ScaleTo(parentTf1.gameObject, iTween.Hash("scale", new Vector3(1.2f, 1.2f, 1.2f), "easetype", iTween.EaseType.easeInOutCirc, "time", 0.6f));
    }
}
