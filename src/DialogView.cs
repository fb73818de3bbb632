/*
 * Holds the arrow and nine frame pieces of a dialog box; Init only sets the content label's text.
 */
using UnityEngine;

public class DialogView : MonoBehaviour {

    public Transform arrow;

    public Transform topleft;

    public Transform top;

    public Transform topright;

    public Transform left;

    public Transform middle;

    public Transform right;

    public Transform downleft;

    public Transform down;

    public Transform downright;

    public UILabel content;


    public void Init(string str)
    {

        content.text = str;

    }

}
