/*
 * Builds the tower selection list. A scroll view template is loaded, and each tower in the given
 * list gets a detail entry under one of its buttons, with an enter button for open towers.
 * Choosing an open tower shows a detail window. Its enter action goes to controller.EnterTower,
 * and its reset action asks for confirmation before calling controller.ResetTower. The return
 * button and all tower actions report to the controller passed to CreateView.
 */
using System.Collections.Generic;
using UnityEngine;

public class TowerSelecterPageView : MonoBehaviour {
	private TowerSelecterPageController controller;
	private ScrollView_template scroll;
	private Dictionary<int, TowerProgressData> towerDic; //towerID TowerProgressData
	private SortedDictionary<int, Transform> buttonDic; //buttonID, ContentParent
	

	private bool moving = false;
	private GameObject currentExpandObject = null;

	public void CreateView (TowerSelecterPageController ctrl, List<TowerProgressData> towerList) {
		controller = ctrl;

		GameObject scrollView = ResourceSystem.AddLoadLocalToParent("Templates/ScrollViewtp", typeof(GameObject), gameObject.transform);
		scroll = scrollView.GetComponent<ScrollView_template>();

		scroll.InitAll();
		scroll.TitleLabel.text = ConfigStrings.INSTANCE_TAG_TOWER;

		scroll.ButtonReturn.gameObject.name = "Button200";
		UIButton returnBtn = scroll.ButtonReturn.GetComponent<UIButton>();
		returnBtn.onClick = new List<EventDelegate>() { new EventDelegate(() => {
			controller.OnBtnClick(returnBtn.gameObject);
		} ) };

		int towerNum = towerList.Count;
		// Button keys come back sorted, and walking them in ascending order pairs the n-th key
		// with towerList[n], so list order sets display order.
		buttonDic = scroll.AddButton(towerNum);
		towerDic = new Dictionary<int, TowerProgressData>();
		foreach (TowerProgressData towerData in towerList) {
			// Dictionary.Add throws if two towers share a towerID.
			towerDic.Add(towerData.towerID, towerData);
		}

		int i = 0;
		foreach (int buttonID in buttonDic.Keys) {
			AddTowerList(buttonID, towerList[i++]);
		}
	}

	private void AddTowerList (int buttonID, TowerProgressData tower) {
		GameObject towerDetailBox = Instantiate(Resources.Load("Instance/Tower/TowerDetailTemplate")) as GameObject;
		towerDetailBox.name = "Tower_" + tower.towerID;
		scroll.AddContentToButton(buttonID, towerDetailBox);

		Transform content = towerDetailBox.transform;
		int towerID = tower.towerID;

		UILabel towerName = content.FindChild("TowerName").GetComponent<UILabel>();
		towerName.text = tower.towerName;

		UIButton rightButton = content.FindChild("Right Button").GetComponent<UIButton>();
		// Only open == 1 counts as open. Any other value grays every widget under the entry's
		// parent and hides the enter button, so the entry has no action.
		if (tower.open == 1) {
			rightButton.onClick = new List<EventDelegate>() { new EventDelegate(() => {
				EnterTowerButtonClicked(tower);
			} ) };
		} else {
			UIWidget[] widgets = content.parent.gameObject.GetComponentsInChildren<UIWidget>();
			foreach (UIWidget widget in widgets) {
				widget.color = Color.gray;
			}
			rightButton.gameObject.SetActive(false);
		}
	}

	private void EnterTowerButtonClicked (TowerProgressData tower) {
		GameObject detailWindow = ResourceSystem.AddLoadLocalToParent("Instance/Tower/TowerDetailBox", typeof(GameObject), gameObject.transform);
		TowerDetailWindowView detailView = detailWindow.GetComponent<TowerDetailWindowView>();
		detailView.RefreshWithData(tower, new CallBack(() => { // enter
			controller.EnterTower(tower.towerID);
		}), new CallBack(() => { // reset
			// After a confirmed reset the controller runs this callback, which marks the tower's
			// progress as new and grays the window's reset button.
			ResetTowerButtonClicked(tower.towerID, new CallBack(() => {
				tower.isNewProgress = true;
				detailView.SetResetButtonGray();
			}));
		}));
	}

	private void ResetTowerButtonClicked (object obj, CallBack callback) {
		// The unboxing cast needs a boxed int; the only caller here passes tower.towerID.
		int towerID = (int)obj;
		Debug.Log("Reset tower " + towerID);
		// The first button confirms and the second cancels. Both close the box, and only the first
		// asks the controller to reset.
		MessageBox.CreateMessageBox(MessageBox.Type.DOUBLE_BUTTON, ConfigStrings.RESET_TOWER_CONFIRM, new string[] { "继续", "取消" }, new MessageBox.ButtonOnclicked[] { 
			(MessageBox box1) => {
				controller.ResetTower(towerID, callback);
				box1.Finish();
			},
			(MessageBox box2) => { 
				box2.Finish();
			}
		});
	}

	void OnMoveOver () {
		moving = false;
	}

	public void Reset () {
		moving = false;
	}

	public void DisableAllButtons () {
		// Clears the click handlers of active buttons under this view, because
		// GetComponentsInChildren with no argument does not return inactive ones.
		UIButton[] buttons = gameObject.GetComponentsInChildren<UIButton>();
		int buttonNum = buttons.Length;
		for (int i = 0; i < buttonNum; i++) {
			buttons[i].onClick = null;
		}
	}

	public void Exit () {
		Destroy(gameObject);
	}
}
