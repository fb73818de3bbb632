/*
 * A popup with a message and a confirm button. CreateSimpleTip clones the SimpleTipBox template
 * under the UIRoot and adds this component. Init must then be called to find the Button and
 * Message children. Confirming runs the optional callback and destroys the popup.
 */
using UnityEngine;

public class SSimpleTip : MonoBehaviour {
    UIButton confirmbtn;
    public UILabel tipLabel;
    CallBack tipcallback = null;

    public static SSimpleTip CreateSimpleTip()
    {
        GameObject simpletip = Resources.Load("Templates/SimpleTipBox", typeof(GameObject)) as GameObject;
        UIRoot uiroot = GameObject.FindObjectOfType<UIRoot>();
        if (uiroot != null)
        {
            GameObject simtip = NGUITools.AddChild(uiroot.gameObject, simpletip);
			// Puts the popup on the layer of the first camera whose name contains "Front". If no
			// camera matches, the template's layer is kept.
			Camera[] cams = Camera.allCameras;
			foreach(Camera c in cams){
				if(c.name.Contains("Front")){
		            NGUITools.SetLayer(simtip, c.gameObject.layer);
        		    break;
				}
			}
            return simtip.AddComponent<SSimpleTip>();
        }
        else
        {
            // Without a UIRoot, nothing is created and null is returned.
            Debug.LogError("can not find uiroot!");
        }

        return null;
    }
	
    public void Init()
    {
        confirmbtn = transform.FindChild("Button").GetComponent<UIButton>();
        EventDelegate.Add(confirmbtn.onClick, delegate()
        {
            OnConfirm();
        });

        tipLabel = transform.FindChild("Message").GetComponent<UILabel>();
    }

    void OnConfirm()
    {
        if (tipcallback != null)
        {
            tipcallback();
        }

        Destroy(this.gameObject);
    }

    public void SetCallback(CallBack callback)
    {
        tipcallback = callback;
    }

    public void SetTipMessage(string msg)
    {
        tipLabel.text = msg;
    }

}
