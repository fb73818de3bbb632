/*
 * Shows a scrolling list of card chips. It finds its widgets by name and links the return button
 * to Combine_Page5. It sets up a hidden icon template as the grid's render, then fills the list in
 * InstallData and scrolls it back to the start. Init must run before InstallData, because it binds
 * the list and the grid.
 */
#region

using System.Collections.Generic;
using UnityEngine;

#endregion

public class Combine_View5 : SUIView {
    private Combine_Page5 m_combinePage5;
    private UIButton m_btnReturn;
    private UIToggle m_cardToggle;

    private UIList m_cardChipScrollView;
    private GameObject m_cardChipObj;
    private UIGrid m_cardScrollViewGrid;

    private void FindComponent() {
        m_btnReturn = UTTools.DeepChildSearch(transform, "buttonReturn").GetComponent<UIButton>();
        m_cardToggle = UTTools.DeepChildSearch(transform, "cardToggle").GetComponent<UIToggle>();

        m_cardChipScrollView = UTTools.DeepChildSearch(transform, "CardChipPanel").GetComponent<UIList>();
        m_cardChipObj = m_cardChipScrollView.gameObject;
        // The field is typed UIGrid but holds a UIListGrid, so InitGrid fetches UIListGrid again
        // to set its render.
        m_cardScrollViewGrid = UTTools.DeepChildSearch(m_cardChipScrollView.transform, "CardChipContainer").GetComponent<UIListGrid>();
    }

    public override void Init() {
        base.Init();
        var t = UTTools.DeepChildSearch(transform, "TransFromBord");
        AddUIAniItems(t.gameObject);
        FindComponent();
        var controller = ControllerManager.GetInstance().GetStateUIController(4);
        m_combinePage5 = controller.GetPageController(35) as Combine_Page5;

        InitGrid();

        EventDelegate.Add(m_btnReturn.onClick, delegate { m_combinePage5.BtnReturnClick(); });
    }

    private void InitGrid() {
        //创建Icon
        var iconPfb = ResourceSystem.AddLoadLocalToParent("Combine/CombineIcon/ChipIconPfb", typeof(GameObject), m_cardScrollViewGrid.transform);
        iconPfb.SetActive(false);
        iconPfb.GetComponent<UIDragScrollView>().scrollView = m_cardChipScrollView;
        m_cardScrollViewGrid.GetComponent<UIListGrid>().render = iconPfb.GetComponent<EachChipRender>();
        var t = UTTools.DeepChildSearch(iconPfb.transform, "Icon");
        var headIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 1, t);
        headIcon.name = "HeadIcon";
        //拖拽时滑动列表
        headIcon.AddComponent<UIDragScrollView>().scrollView = m_cardChipScrollView;
    }

    /// <summary>
    /// Unlike Combine_View1, there is no padding, and the list always scrolls back to its start.
    /// </summary>
    public void InstallData(List<EachChipLogicData> eachChipLst) {
        var dataLst = new List<object>();
        foreach (var data in eachChipLst) {
            dataLst.Add(data);
        }

        m_cardChipScrollView.data = dataLst;
        m_cardChipScrollView.ResetPosition();
        m_cardScrollViewGrid.Reposition();
    }
}
