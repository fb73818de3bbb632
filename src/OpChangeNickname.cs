/*
 * Holds the nickname dialog's cancel and confirm buttons and its input field, all found by deep
 * child search in Init, which must run before the getters or GetInputvalue are used. Init also
 * sets the inner Panel one depth above the nearest UIPanel found from this object upward, e.g.
 * depth 5 gives 6, so the dialog draws over it.
 */
using UnityEngine;

public class OpChangeNickname : MonoBehaviour {
	private Transform buttoncancel;
	private Transform buttonsure;
	private UIInput mInput;
	private Transform panel;
	
	public Transform GetButtonCancel()
	{
		return buttoncancel;
	}
	
	public Transform GetButtonSure()
	{
		return buttonsure;
	}
	
	public string GetInputvalue()
	{
		return mInput.value;
	}
	
	public void Init()
	{
		InitButton ();
		InitInput ();
		setPanelDepth ();
	}
	
	private void InitButton()
	{
		buttoncancel=UTTools.DeepChildSearch (this.transform,"ButtonCancel");
		buttonsure=UTTools.DeepChildSearch (this.transform,"ButtonSure");
	}
	
	private void InitInput()
	{
		mInput = UTTools.DeepChildSearch (this.transform,"Input").GetComponent<UIInput>();
	}

	private void setPanelDepth()
	{
		panel = UTTools.DeepChildSearch (this.transform, "Panel");
		UIPanel selfPanel = panel.GetComponent<UIPanel>();
		selfPanel.depth = NGUITools.FindInParents<UIPanel>(this.gameObject).depth+1;
	}
}
