using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Modal box on the screen's "Anchor_Message" layer, built from the "MessageBox" prefab: either a
/// "Message" text with one or two buttons ("Button0", "Button1" under "Buttons") or a content object
/// of the caller. The full-screen BackgroundButton under it dims the screen and stops its touches.
/// </summary>
public class MessageBox : MonoBehaviour
{
	public enum Type
	{
		SINGLE_BUTTON,
		DOUBLE_BUTTON,
	}

	public delegate void ButtonOnclicked(MessageBox box);

	public UIButton BackgroundButton;

	private GameObject content;
	private static List<MessageBox> boxes = new List<MessageBox>();

	private static MessageBox Create()
	{
		GameObject go = ResourceSystem.AddLoadLocalToParent(RL.MessageBox, typeof(GameObject), GameObject.Find("Anchor_Message").transform);
		go.name = RL.MessageBox;
		MessageBox box = go.GetComponent<MessageBox>();
		boxes.Add(box);
		return box;
	}

	/// <summary>
	/// Button i shows buttonLabels[i] and runs handlers[i] with the box; a handler closes the box
	/// itself (Finish).
	/// </summary>
	public static MessageBox CreateMessageBox(Type type, string text, string[] buttonLabels, ButtonOnclicked[] handlers)
	{
		MessageBox box = Create();
		box.transform.FindChild("Message").GetComponent<UILabel>().text = text;
		Transform buttons = box.transform.FindChild("Buttons");
		int count = type == Type.DOUBLE_BUTTON ? 2 : 1;
		for (int i = 0; i < count; i++)
		{
			GameObject btn = ResourceSystem.AddLoadLocalToParent(RL.MessageBoxButton, typeof(GameObject), buttons);
			btn.name = "Button" + i;
			btn.transform.FindChild("Label").GetComponent<UILabel>().text = buttonLabels[i];
			ButtonOnclicked handler = handlers[i];
			EventDelegate.Add(btn.GetComponent<UIButton>().onClick, delegate()
			{
				handler(box);
			});
		}
		buttons.GetComponent<UIGrid>().Reposition();
		return box;
	}

	/// <summary>
	/// Shows content (an instance, moved into the box and destroyed with it). Every caller passes
	/// closeOnBackground false and closes the box itself (and may set BackgroundButton's onClick).
	/// </summary>
	public static MessageBox CreateMessageBox(GameObject content, bool closeOnBackground)
	{
		MessageBox box = Create();
		box.content = ResourceSystem.MoveGameObjToParent(content, box.transform);
		return box;
	}

	public static void OneSentenceNotice(string text)
	{
		CreateMessageBox(Type.SINGLE_BUTTON, text, new string[] { "OK" }, new ButtonOnclicked[] { delegate(MessageBox box) { box.Finish(); } });
	}

	public static void CloseAllMessageBox()
	{
		foreach (MessageBox box in boxes.ToArray())
		{
			box.Finish();
		}
	}

	/// <summary>
	/// Content scripts hear of the box here, once the caller has set them up (UILogin fills its
	/// server list after creating the box).
	/// </summary>
	void Start()
	{
		foreach (MessageBoxAttachment att in Attachments())
		{
			att.OnCreate(this);
		}
	}

	/// <summary>
	/// Closes the box with its content; a box already closed is left alone.
	/// </summary>
	public void Finish()
	{
		if (!boxes.Remove(this))
		{
			return;
		}
		foreach (MessageBoxAttachment att in Attachments())
		{
			att.OnFinish(this);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// Shows the box without dimming the screen; the background still stops touches.
	/// </summary>
	public void NoShadow()
	{
		BackgroundButton.GetComponent<UISprite>().alpha = 0f;
	}

	private List<MessageBoxAttachment> Attachments()
	{
		List<MessageBoxAttachment> list = new List<MessageBoxAttachment>();
		if (content != null)
		{
			foreach (MonoBehaviour mb in content.GetComponents<MonoBehaviour>())
			{
				if (mb is MessageBoxAttachment)
				{
					list.Add((MessageBoxAttachment)mb);
				}
			}
		}
		return list;
	}
}
