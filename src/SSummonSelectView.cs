/*
 * Shows or hides a summon selection entry and passes a selection on to the battle controller's
 * skill selection.
 */
using UnityEngine;

public class SSummonSelectView : MonoBehaviour
{
    private UIButton summonBtn;
    private UISprite summonSelectOutSprite;

    public SSummonSelectView()
    {

    }

    public void Init()
    {
        
    }

    public UISprite GetSummonHeadSprite()
    {
        return summonSelectOutSprite;
    }
    /// <summary>
    /// Null data leaves the view unchanged.
    /// </summary>
    public void UpdateView(SBattleSummonRoleData summondata)
    {
        if (summondata != null)
        {
            SetSummonHead(summondata.SummonID);
        }
    }

    public void SetSummonHead(int id)
    {
        UIAtlas uiat = DefaultDataManager.Instance.GetHeadIconAtlas(1, id);
        if (uiat != null)
        {
        }
    }

    /// <summary>
    /// Shows or hides the whole entry; the out sprite, when set, is hidden in both cases.
    /// </summary>
    public void SetSummonSelect(bool bselect)
    {
        gameObject.SetActive(bselect);
        if (summonSelectOutSprite != null)
            summonSelectOutSprite.gameObject.SetActive(false);
    }
    #region 界面交互



    private void On_SelectSummon()
    {
        // Selecting a summon is routed through the controller's skill selection.
        Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_SkillSelect();
    }
    #endregion
}
