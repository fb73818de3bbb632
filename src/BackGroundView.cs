/*
 * On Init, finds the descendant named BGPanel and stores its transform.
 */
using LitJson;
using UnityEngine;

public class BackGroundView : SUIView
{
    private Transform BGTransform;

    public override void Init()
    {
        BGTransform = UTTools.DeepChildSearch(this.transform, "BGPanel");
    }
}
