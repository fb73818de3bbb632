/*
 * Builds the activity list view. init looks up the entry prefab, the grid, the back button and the
 * scroll view, and it must run before installData, which uses them. installData wires the back
 * button and fills the grid. Tapping an entry sends its index through goToActivity to a menu
 * controller screen.
 */
using UnityEngine;

public class ActivityViewLogic : MonoBehaviour {

    Transform activityGrid;
    GameObject SpriteOneActivity;
    UIButton returnBtn;
    SActivityDataVO _data;
    public void init()
    {
        SpriteOneActivity = (GameObject)Resources.Load("Activity/SpriteOneActivity", typeof(GameObject));
        activityGrid = UTTools.DeepChildSearch(this.transform, "ActivityGrid");
        returnBtn = UTTools.DeepChildSearch(this.transform, "btn_back").GetComponent<UIButton>();

        UIScrollView scrollView = UTTools.DeepChildSearch(this.transform, "Activity Scroll View").GetComponent<UIScrollView>();
        scrollView.alwaysTop = true;

    }

    public void installData(SActivityDataVO data)
    {
        _data = data;
        // Clearing first keeps repeated installData calls from stacking back handlers on the
        // button.
        returnBtn.onClick.Clear();
        returnBtn.onClick.Add(new EventDelegate(() =>
        {
            ControllerManager.GetInstance().ClearUICommand();
            ControllerManager.GetInstance().ChangeToViewController(1);
        }));

        if (data == null)
        {
            // Entries are created only when data is null. The loop runs once and makes one entry
            // with activityId 0, which goToActivity routes to showEveryDarR.
            for (int i = 0; i < 1; i++)
            {
                GameObject go = (GameObject)GameObject.Instantiate(SpriteOneActivity);

                ResourceSystem.MoveGameObjToParent(go, this.activityGrid.transform);

                UISprite icon = go.transform.Find("sprite_content").gameObject.GetComponent<UISprite>();
                icon.spriteName = "活动" + (i + 1);
                // Each lambda needs its own copy of the index, so it captures this local instead
                // of the shared loop variable.
                int activityId = i;
                UIButton btn = go.GetComponent<UIButton>();
                btn.onClick.Clear();
                btn.onClick.Add(new EventDelegate(() => { goToActivity(activityId); }));
            }
        }
        this.activityGrid.GetComponent<UIGrid>().Reposition();


    }

    private void goToActivity(int activityId)
    {
        switch (activityId)
        {
            case 1: ControllerManager.GetInstance().GetCoreMenuController().showSevenDayR();
                break;
            case 0: ControllerManager.GetInstance().GetCoreMenuController().showEveryDarR();
                break;

            default: break;
        }
    }

    private void closeThis()
    {
        GameObject.Destroy(this.gameObject);
    }
	
	
}
