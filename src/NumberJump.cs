/*
 * Animates a label's number toward a target value. Each frame, Update moves currentValue by speed
 * units per second toward toValue, clamps it at the target, and writes the rounded value to the
 * label that ToValue stored. SetValue jumps straight to a value with no animation.
 */
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class NumberJump : MonoBehaviour {

    public int speed;
    private float currentValue;
    private float toValue;
    private UILabel currentLabel;
    public void SetValue(int value)
    {
        currentValue = value;
        toValue = value;
    }

    public void ToValue(UILabel label,int value)
    {
        // This snaps to the previous target first, so a new count starts from where the last one
        // was heading rather than from a value part-way through.
        SetValue(Mathf.RoundToInt(toValue));
        currentLabel = label;
        toValue = value;
        animation.Play();

    }

    

	// Update is called once per frame
	void Update () {
        if (!Mathf.Approximately(currentValue, toValue))
        {

            if (currentValue > toValue)
                JumpDownward();
            else
                JumpUpward();

            if (currentLabel != null)
                currentLabel.text = Mathf.RoundToInt(currentValue ).ToString();
        }
	}

    void JumpUpward()
    {
        currentValue += Time.deltaTime * speed;
        // Clamping stops overshoot. For example, with speed 100 and deltaTime 0.05, a value of 98
        // would reach 103, so it is held at a target of 100.
        if (currentValue > toValue)
            currentValue = toValue;
    }

    void JumpDownward()
    {
        currentValue -= Time.deltaTime * speed;
        if (currentValue < toValue)
            currentValue = toValue ;
    }
    

}
