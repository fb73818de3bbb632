// Replacement for NGUI's controls (UIButtonColor, UIButton, UIButtonScale, UIToggle, UIToggledObjects, UIInput, UIPopupList,
// UIProgressBar, UISlider, UIScrollBar, UIPlayTween, UITextList): NGUI is not here; see README.
// They answer the messages NGUI's event camera sends (OnPress, OnClick), which the console's click sends too.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

// Tints the object's widget: pressed while held, defaultColor otherwise.
public class UIButtonColor : MonoBehaviour
{
	public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
	public Color pressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	public Color disabledColor = Color.grey;
	[SerializeField] Color mDefaultColor = Color.white;
	[SerializeField] bool mInit;

	// Taken from the widget's colour when first needed.
	public Color defaultColor { get { Init(); return mDefaultColor; } set { mInit = true; mDefaultColor = value; } }
	public virtual bool isEnabled { get { return enabled; } set { enabled = value; } }

	protected virtual void OnPress(bool isPressed) { if (enabled) SetColor(isPressed ? pressed : defaultColor); }
	// Pre-3.7 NGUI: the default colour when enabled, else the disabled one (changes are instant here).
	public void UpdateColor(bool shouldBeEnabled, bool immediate) { SetColor(shouldBeEnabled ? defaultColor : disabledColor); }

	void Init()
	{
		if (mInit) return;
		mInit = true;
		UIWidget w = Widget();
		if (w != null) mDefaultColor = w.color;
	}
	void SetColor(Color c)
	{
		Init();
		UIWidget w = Widget();
		if (w != null) w.color = c;
	}
	UIWidget Widget() { UIWidget[] w = GetComponents<UIWidget>(); return w.Length > 0 ? w[0] : null; }
}

public class UIButton : UIButtonColor
{
	public static UIButton current;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	// Enabled, with its collider (if any) enabled.
	public override bool isEnabled { get { return enabled && NGUITools.Hittable(this); } }

	protected virtual void OnClick()
	{
		if (!isEnabled) return;
		UIButton prev = current;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = prev; }
	}
	internal override string ConsoleText() { return isEnabled ? "[button]" : "[button off]"; }
}

public class UIButtonScale : MonoBehaviour
{
	public Vector3 pressed = new Vector3(1.05f, 1.05f, 1.05f);
	Vector3 mScale;
	bool mInit;

	void OnPress(bool isPressed)
	{
		if (!enabled) return;
		if (!mInit) { mInit = true; mScale = transform.localScale; }
		transform.localScale = isPressed ? Vector3.Scale(mScale, pressed) : mScale;
	}
}

// On or off. Toggles of one group (group != 0) are radio buttons: turning one on turns the others off,
// and one can't be turned off by itself. onChange runs on every change with UIToggle.current set.
public class UIToggle : MonoBehaviour
{
	static List<UIToggle> list = new List<UIToggle>();
	public static UIToggle current;

	public int group;
	// The value until Start, which applies it.
	public bool startsActive;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	bool mIsActive, mStarted;

	public bool value
	{
		get { return mStarted ? mIsActive : startsActive; }
		set
		{
			if (!mStarted) startsActive = value;
			else if (group == 0 || value) Set(value);
		}
	}

	void OnEnable() { list.Add(this); }
	void OnDisable() { list.Remove(this); }
	void Start()
	{
		if (mStarted) return;
		mStarted = true;
		if (startsActive) Set(true);
	}
	void OnClick()
	{
		if (enabled && NGUITools.Hittable(this)) value = group == 0 ? !value : true;
	}

	void Set(bool state)
	{
		if (mIsActive == state) return;
		if (state && group != 0)
			foreach (UIToggle t in list.ToArray())
				if (t != this && t != null && t.group == group && t.mIsActive) t.Set(false);
		mIsActive = state;
		UIToggle prev = current;
		current = this;
		try { EventDelegate.Execute(onChange); }
		finally { current = prev; }
	}
	internal override string ConsoleText() { return value ? "[on]" : "[off]"; }
}

// Shows the activate objects while the toggle on this object is on, the deactivate ones while it is off.
public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		UIToggle t = GetComponent<UIToggle>();
		if (t != null) EventDelegate.Add(t.onChange, Toggle);
	}
	public void Toggle()
	{
		if (!enabled || UIToggle.current == null) return;
		bool on = UIToggle.current.value;
		foreach (GameObject go in activate) NGUITools.SetActive(go, on);
		foreach (GameObject go in deactivate) NGUITools.SetActive(go, !on);
	}
}

// A text field: setting value (also by the console's type) runs onChange with UIInput.current set and shows the text in its label.
public class UIInput : MonoBehaviour
{
	public static UIInput current;
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mValue = "";
	UILabel mLabel;

	// The first label under the field, unless one is set.
	public UILabel label
	{
		get
		{
			if (mLabel == null)
			{
				UILabel[] all = GetComponentsInChildren<UILabel>(true);
				if (all.Length > 0) mLabel = all[0];
			}
			return mLabel;
		}
		set { mLabel = value; }
	}
	public string value
	{
		get { return mValue; }
		set
		{
			if (value == null) value = "";
			if (mValue == value) return;
			mValue = value;
			if (label != null) label.text = value;
			UIInput prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
	internal override string ConsoleText() { return "[input=\"" + mValue + "\"]"; }
	internal override bool ConsoleType(string text) { value = text; return true; }
}

public class UIPopupList : MonoBehaviour
{
	public static UIPopupList current;
	public List<string> items = new List<string>();
	public List<EventDelegate> onChange = new List<EventDelegate>();
	[SerializeField] string mSelected;

	// The selection; a change runs onChange with UIPopupList.current set.
	public string value
	{
		get { return mSelected; }
		set
		{
			if (mSelected == value) return;
			mSelected = value;
			UIPopupList prev = current;
			current = this;
			try { EventDelegate.Execute(onChange); }
			finally { current = prev; }
		}
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
	internal override string ConsoleText() { return "[bar=" + mValue.ToString("0.00", CultureInfo.InvariantCulture) + "]"; }
}

public class UISlider : UIProgressBar { }

public class UIScrollBar : UIProgressBar { }

// Plays the tweens on this object when it is clicked, in playDirection (Toggle: the other way).
public class UIPlayTween : MonoBehaviour
{
	public AnimationOrTween.Direction playDirection = AnimationOrTween.Direction.Forward;

	void OnClick()
	{
		if (!enabled) return;
		foreach (UITweener tw in GetComponents<UITweener>())
		{
			if (playDirection == AnimationOrTween.Direction.Toggle) tw.Toggle();
			else tw.Play(playDirection == AnimationOrTween.Direction.Forward);
		}
	}
}

// Lines of text (the last 50), shown in the label on this object.
public class UITextList : MonoBehaviour
{
	public int paragraphHistory = 50;
	List<string> mLines = new List<string>();

	public void Add(string text)
	{
		mLines.Add(text);
		while (mLines.Count > paragraphHistory) mLines.RemoveAt(0);
		Show();
	}
	public void Clear()
	{
		mLines.Clear();
		Show();
	}
	void Show()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = string.Join("\n", mLines.ToArray());
	}
}
