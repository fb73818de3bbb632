/*
 * Loading screen view that shows progress as a slider, a percentage and a free-text label. Init
 * must run first to find the child widgets; until then both update methods do nothing.
 */
using UnityEngine;

public class FirstLoadingView : SUIView
{
    private UISlider loadingSlider;
    private UILabel kbLabel;
    private UILabel percentLabel;

    public FirstLoadingView()
        : base()
    {
    }

    public override void Init()
    {
        loadingSlider = UTTools.DeepChildSearch(base.transform, "LoadingProgressBar").GetComponent<UISlider>();
        kbLabel = UTTools.DeepChildSearch(base.transform, "KBLabel").GetComponent<UILabel>();
        percentLabel = UTTools.DeepChildSearch(base.transform, "PercentLabel").GetComponent<UILabel>();
    }

    public void UpdateSliderValue(float value, float speed)
    {
        if (loadingSlider != null && kbLabel != null && percentLabel != null)
        {
            loadingSlider.value = value;
            // Example: a value of 0.4567 is shown as "45.67%".
            percentLabel.text = (100 * value).ToString("f2") + "%";
        }
    }

    public void UpdateStrLabel(string loadstr)
    {
        if (kbLabel != null)
        {
            kbLabel.text = loadstr;
        }
    }
}
