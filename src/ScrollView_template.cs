using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Scrolling list of the instance pages ("Templates/ScrollViewtp": sections, towers, demons): a
/// title, a return button and one button per entry, cloned from the template of the button type;
/// the page puts its entry's content on the button. Buttons are named after their id ("0000",
/// "0001", ...) so the table keeps them in id order, before custom content named "8888_...".
/// </summary>
public class ScrollView_template : MonoBehaviour
{
	public enum ButtonType
	{
		Normal,
		Wide,
	}

	public UILabel TitleLabel;
	public Transform ButtonReturn;
	public UIScrollView ScrollView;
	public UITable Table;
	public GameObject NormalButton;
	public GameObject WideButton;
	/// <summary>
	/// Scrolls to the end of the list once the frame's content is in.
	/// </summary>
	public bool moveToBottomNow;

	private GameObject buttonTemplate;
	private SortedDictionary<int, Transform> buttons = new SortedDictionary<int, Transform>();
	private int nextID = 0;
	private float dragTo = -1f;

	public void InitAll()
	{
		InitAll(ButtonType.Normal);
	}

	public void InitAll(ButtonType type)
	{
		NormalButton.SetActive(false);
		WideButton.SetActive(false);
		buttonTemplate = type == ButtonType.Wide ? WideButton : NormalButton;
	}

	/// <summary>
	/// Adds count buttons and returns them by id (ascending), each button being its content's
	/// parent.
	/// </summary>
	public SortedDictionary<int, Transform> AddButton(int count)
	{
		if (buttonTemplate == null)
		{
			InitAll();
		}
		SortedDictionary<int, Transform> added = new SortedDictionary<int, Transform>();
		for (int i = 0; i < count; i++)
		{
			GameObject btn = ResourceSystem.CopyGameObjToParent(buttonTemplate, Table.transform);
			btn.name = nextID.ToString().PadLeft(4, '0');
			btn.SetActive(true);
			added.Add(nextID, btn.transform);
			buttons.Add(nextID++, btn.transform);
		}
		Table.Reposition();
		return added;
	}

	public void AddContentToButton(int id, GameObject content)
	{
		ResourceSystem.MoveGameObjToParent(content, buttons[id]);
	}

	public void AddCustomContent(GameObject content)
	{
		ResourceSystem.MoveGameObjToParent(content, Table.transform);
		Table.Reposition();
	}

	/// <summary>
	/// listBG is the section's list background (sprite named by the number); 0 keeps the template's.
	/// </summary>
	public void SetButtonStyle(int id, int listBG)
	{
		if (listBG > 0)
		{
			buttons[id].GetComponent<UISprite>().spriteName = listBG.ToString();
		}
	}

	/// <summary>
	/// Scrolls so that the button shows, at its place in the list.
	/// </summary>
	public void MoveToID(int id)
	{
		int index = 0;
		foreach (int key in buttons.Keys)
		{
			if (key == id)
			{
				break;
			}
			index++;
		}
		dragTo = buttons.Count > 1 ? (float)index / (buttons.Count - 1) : 0f;
	}

	void LateUpdate()
	{
		if (moveToBottomNow)
		{
			moveToBottomNow = false;
			dragTo = 1f;
		}
		if (dragTo >= 0f)
		{
			ScrollView.SetDragAmount(0f, dragTo, false);
			dragTo = -1f;
		}
	}
}
