/*
 * Round counter: Init caches the label, and UpdateToIndex writes index/max, for example 3/20,
 * doing nothing before Init.
 */
using UnityEngine;


public class SRoundUIView : MonoBehaviour
{
    UISprite RoundBG;

    UILabel roundUILabel;

    public void Init()
    {
        RoundBG = transform.FindChild("RoundSprite").gameObject.GetComponent<UISprite>();

        roundUILabel = transform.FindChild("RoundLabel").gameObject.GetComponent<UILabel>();
    }

    public void UpdateToIndex(int index, int maxindex = 20)
    {
        if(roundUILabel != null)
        {
            roundUILabel.text = index + "/" + maxindex;
        }
    }
}
