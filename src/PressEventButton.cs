/*
 * Adds press-down and press-up delegate lists to the NGUI button, and shows an optional glow child
 * while it is pressed.
 */
using UnityEngine;

using System.Collections.Generic;

[AddComponentMenu("NGUI/UI/PressEventButton")]
public class PressEventButton : UIButton
{
    public List<EventDelegate> onPressDown = new List<EventDelegate>();
    public List<EventDelegate> onPressUp = new List<EventDelegate>();

    /// <summary>
    /// Press-down handlers and the glow run only while the button is enabled; a release always
    /// hides the glow and runs onPressUp. current holds this button during Execute and is then
    /// reset to null.
    /// </summary>
    protected override void OnPress(bool isPressed)
    {
        base.OnPress(isPressed);

        if (isPressed)
        {
            if (isEnabled)
            {
                Transform ts = transform.Find("glow");

                if (ts != null)
                {
                    ts.gameObject.SetActive(true);
                }

                current = this;
                EventDelegate.Execute(onPressDown);
                current = null;

            }
        }
        else
        {
            Transform ts = transform.Find("glow");

            if (ts != null)
            {
                ts.gameObject.SetActive(false);
            }

            current = this;
            EventDelegate.Execute(onPressUp);
            current = null;
        }
    }
}
