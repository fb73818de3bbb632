/*
 * Displays the version text loaded from Resources/Txt/version in the bottom-right corner using
 * IMGUI.
 */
using UnityEngine;


public class ShowVersion : MonoBehaviour
{
    public string version = "2014-9-3;17:12";

    // Use this for initialization
    void Start()
    {
        TextAsset ta = Resources.Load("Txt/version", typeof(TextAsset)) as TextAsset;
        version = ta.text;
    }

    void OnGUI()
    {
        GUIStyle guiStyle = new GUIStyle();

        //设置字体颜色  
        guiStyle.normal.textColor = Color.white;
        //设置字体大小 
        guiStyle.fontSize = 16;
        //设置排列方式 
        guiStyle.alignment = TextAnchor.MiddleRight;
        // Right-aligned in a 400×40 box that ends 50 pixels from the right edge; on a 1920-wide
        // screen it spans x 1470 to 1870.
        GUI.Label(new Rect(Screen.width - 450, Screen.height - 40, 400, 40), version, guiStyle);
    }
}
