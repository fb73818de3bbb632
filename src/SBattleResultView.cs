/*
 * Drives the end-of-battle result panel. InitView must run first: it finds and hides every child
 * part, wires the button clicks and loads the win effect. ShowBattleResult opens the win or lose
 * half and queues timed reveals on a new SDelayList, and each reveal checks that its panel still
 * exists. bShowEnd records whether the reveal has finished. A background click while it is false
 * shows the rest at once, and a click once it is true hides the view, destroys the effect and ends
 * the battle. Cash, coin and exp fill three fixed reward slots; other reward types take item
 * slots.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SBattleResultView : MonoBehaviour
{
    Transform winPartUp = null;
    Transform winPartDown = null;
    Transform[] winRewardTfPoint = new Transform[3]; //放置奖励的三个点
    Transform wincashReward = null;
    Transform wincoinReward = null;
    Transform winexpReward = null;
    /// <summary>
    /// Item slots from "ItemBG0" to "ItemBG7", filled from index 0 upward by UpdateWinItems.
    /// </summary>
    Transform[] winItemTflist = null;
    UISprite winrewardline = null;
    UISprite loserewardline = null;
    UISprite winitemline = null;

    Transform losePartUp = null;
    Transform losePartDown = null;
    Transform[] loseRewardTfPoint = new Transform[3]; //放置奖励的三个点
    Transform losecashReward = null;
    Transform losecoinReward = null;
    Transform loseexpReward = null;

    Transform BgPanel = null;
    UIButton closeBGBtn = null;

    UIButton functionbtn0 = null;
    UIButton functionbtn1 = null;

    private int rewardCount = 0;
    private int dropCount = 0;

    private SBattleData currentdata;
    private SSectionRewardData currentRewardData;

    UISprite backBG;
    int lottery = 0;
    /// <summary>
    /// False while staged reveals are pending. OnClose reads it to choose between skipping ahead
    /// and closing for good.
    /// </summary>
    bool bShowEnd = false;

    /// <summary>
    /// Created by InitWinEffect and destroyed by OnClose when it closes, which is why the delayed
    /// actions null-check it.
    /// </summary>
    GameObject effectObj = null;
    Transform wineffct0 = null;
    Transform wineffct1 = null;
    Transform wineffct2 = null;

    void Start()
    {
    }

    public void InitView()
    {
        winPartUp = UTTools.DeepChildSearch(transform, "WinPanelUp");
        winPartUp.gameObject.SetActive(false);

        winPartDown = UTTools.DeepChildSearch(transform, "WinPanelDown");
        winPartDown.gameObject.SetActive(false);
        winrewardline = winPartDown.FindChild("Line0").GetComponent<UISprite>();
        winrewardline.gameObject.SetActive(false);
        winitemline = winPartDown.FindChild("Line1").GetComponent<UISprite>();
        winitemline.gameObject.SetActive(false);

        Transform winRewrdTFParent = winPartDown.FindChild("RewardParent");
        // Slots r0 to r2 are the positions that active reward slots are moved to, in the order
        // their types appear in the reward data.
        for (int i = 0; i < 3; i++)
        {
            winRewardTfPoint[i] = winRewrdTFParent.FindChild("r" + i.ToString());
        }

        // Reward0, Reward1 and Reward2 are the cash, coin and exp slots, matching the cases in
        // UpdateWinRewards.
        wincashReward = winPartDown.FindChild("Reward0");
        wincashReward.gameObject.SetActive(false);
        wincoinReward = winPartDown.FindChild("Reward1");
        wincoinReward.gameObject.SetActive(false);
        winexpReward = winPartDown.FindChild("Reward2");
        winexpReward.gameObject.SetActive(false);

        winItemTflist = new Transform[8];
        for (int i = 0; i < 8; i++)
        {
            winItemTflist[i] = winPartDown.FindChild("ItemBG" + i.ToString());
            winItemTflist[i].gameObject.SetActive(false);
        }

        losePartUp = UTTools.DeepChildSearch(transform, "LosePanelUp");
        losePartUp.gameObject.SetActive(false);

        losePartDown = UTTools.DeepChildSearch(transform, "LosePanelDown");
        losePartDown.gameObject.SetActive(false);
        loserewardline = losePartDown.FindChild("Line0").GetComponent<UISprite>();
        loserewardline.gameObject.SetActive(false);

        Transform loseRewardTFParent = losePartDown.FindChild("RewardParent");
        for (int i = 0; i < 3; i++)
        {
            loseRewardTfPoint[i] = loseRewardTFParent.FindChild("r" + i.ToString());
        }

        losecashReward = losePartDown.FindChild("Reward0");
        losecashReward.gameObject.SetActive(false);
        losecoinReward = losePartDown.FindChild("Reward1");
        losecoinReward.gameObject.SetActive(false);
        loseexpReward = losePartDown.FindChild("Reward2");
        loseexpReward.gameObject.SetActive(false);

        // Both buttons sit under the lose half; each handler records a code and then goes through
        // OnClose.
        functionbtn0 = UTTools.DeepChildSearch(losePartDown, "Button0").GetComponent<UIButton>();
        EventDelegate.Add(functionbtn0.onClick, delegate()
        {
            OnFunction0();
        });
        functionbtn0.gameObject.SetActive(false);

        functionbtn1 = UTTools.DeepChildSearch(losePartDown, "Button1").GetComponent<UIButton>();
        EventDelegate.Add(functionbtn1.onClick, delegate()
        {
            OnFunction1();
        });
        functionbtn1.gameObject.SetActive(false);

        BgPanel = UTTools.DeepChildSearch(transform, "BGPanel");
        BgPanel.gameObject.SetActive(false);
        backBG = BgPanel.FindChild("BackBG").GetComponent<UISprite>();
        backBG.width = Screen.width * 2;
        backBG.height = Screen.height * 2;
        // BackBG carries both the sprite and the button, so a click anywhere on the background is
        // the skip or close click.
        closeBGBtn = BgPanel.FindChild("BackBG").GetComponent<UIButton>();
        closeBGBtn.gameObject.SetActive(false);
        EventDelegate.Add(closeBGBtn.onClick, delegate()
        {
            OnClose();
        });

        InitWinEffect();
    }

    void InitWinEffect()
    {
        // Each child effect is hidden on its own so ShowBattleResult and OnClose can turn them on
        // one at a time. The effect is put on this view's layer so it renders with it.
        effectObj = ResourceSystem.InitFromLoadLocal("BattleItems/winEffect",typeof(GameObject)) as GameObject;
        NGUITools.SetLayer(effectObj,this.gameObject.layer);
        wineffct0 = effectObj.transform.FindChild("starwin");
        wineffct0.gameObject.SetActive(false);
        wineffct1 = effectObj.transform.FindChild("winlight");
        wineffct1.gameObject.SetActive(false);
        wineffct2 = effectObj.transform.FindChild("winlizi");
        wineffct2.gameObject.SetActive(false);
        effectObj.SetActive(false);
    }

    private void OnClose()
    {
        if (currentdata == null)
        {
            Debug.Log("something wrong!!!!");
            return;
        }

        // When the helper rejects the click, nothing changes and the current phase stays.
        if (!UTTools.IsClickWithStep(0.3f))
        {
            return;
        }

        // Closing phase. After Destroy, effectObj compares equal to null, so any delayed action
        // still pending skips its effect work.
        if (bShowEnd)
        {
            this.gameObject.SetActive(false);
            effectObj.SetActive(false);
            GameObject.Destroy(effectObj);
            Singleton<SNormalBattleController>.GetInstance().GetBattleController().EndBattle();
        }
        else //跳过面板显示
        {
            // With no reward data there is nothing to reveal, so this click only marks the end and
            // the next click closes.
            if (currentRewardData == null)
            {
                bShowEnd = true;
                return;
            }
            // Shows at once everything the win's delayed actions would have shown: reward row,
            // items if any, and all three effects.
            if (currentdata.BattleResult == 1) //胜利的话
            {
                winrewardline.gameObject.SetActive(true);
                UpdateWinRewards(currentRewardData);

                if (GetWinItemsCount(currentRewardData) > 0)
                { //如果有道具奖励才显示下一步
                    winitemline.gameObject.SetActive(true);
                    UpdateWinItems(currentRewardData);
                }
                wineffct0.gameObject.SetActive(true);
                wineffct1.gameObject.SetActive(true);
                wineffct2.gameObject.SetActive(true);
            }
            else //失败的话
            {
                // When the tutorial's current step is 0, the lose rewards and buttons are never
                // shown; the click only marks the end.
                if (TutorialController.getInstance().currentStep == 0)
                {
                    bShowEnd = true;
                    return;
                }
                loserewardline.gameObject.SetActive(true);
                UpdateLoseRewards(currentRewardData);
                functionbtn0.gameObject.SetActive(true);
                functionbtn1.gameObject.SetActive(true);
            }
            bShowEnd = true;
        }
    }

    private void OnFunction0()
    {
        // The buttons only become visible in the same step that sets bShowEnd, so this OnClose
        // normally takes the closing branch with tipCode already set in currentdata.
        currentdata.tipCode = 1;
        OnClose();
    }

    private void OnFunction1()
    {
        currentdata.tipCode = 2;
        OnClose();
    }

    public void ShowBattleResult(int win, SSectionRewardData reward, SBattleData data,bool bArena = false)
    {
        // Each call builds its own delay list on a new "Delay" object. Actions are only queued
        // here, and they start when DoAll runs at the end.
        SDelayList dl = new GameObject("Delay").AddComponent<SDelayList>();

        BgPanel.gameObject.SetActive(true);
        closeBGBtn.gameObject.SetActive(true);

        currentdata = data;
        currentRewardData = reward;
        bShowEnd = false;

        if (win == 1) //胜利的话
        {
            winPartUp.gameObject.SetActive(true);

            Transform weaponTF = UTTools.DeepChildSearch(winPartUp,"weaponcenter");
            effectObj.transform.position = weaponTF.position;
            effectObj.SetActive(true);
            Animator winUpAnim = weaponTF.GetComponent<Animator>();
            // length is the duration of the state playing at this moment. For example, a 1.2 s
            // clip turns the light effects on 1.2 s after this call.
            AnimatorStateInfo info = winUpAnim.GetCurrentAnimatorStateInfo(0);
            float wtime1 = info.length;
            dl.AddDelayAction(wtime1, delegate()
            {
                // The effect may already be destroyed by OnClose before the delay fires;
                // the null check guards that case.
                if (effectObj != null && effectObj.activeInHierarchy)
                {
                    UIPanel panel = BgPanel.GetComponent<UIPanel>();
                    wineffct1.gameObject.SetActive(true);
                    // Both particle materials take the background panel's starting render queue so
                    // they sort together with that panel.
                    wineffct1.GetComponent<ParticleSystem>().renderer.material.renderQueue = panel.startingRenderQueue;
                    wineffct2.gameObject.SetActive(true);
                    wineffct2.GetComponent<ParticleSystem>().renderer.material.renderQueue = panel.startingRenderQueue;
                }
            });

            Animator winAnim = UTTools.DeepChildSearch(winPartUp,"uiwinnofont").GetComponent<Animator>();
            info = winAnim.GetCurrentAnimatorStateInfo(0);
            float wtime2 = info.length;
            dl.AddDelayAction(wtime2, delegate()
            {
                if (effectObj != null && effectObj.activeInHierarchy)
                {
                    wineffct0.gameObject.SetActive(true);
                    wineffct0.GetComponent<ParticleSystem>().renderer.material.renderQueue = 3990;
                }
            });

            winPartDown.gameObject.SetActive(true);

            // The arena win shows no reward rows; it only allows closing after 1.5 s.
            if (bArena)
            {
                dl.AddDelayAction(1.5f, delegate()
                {
                    bShowEnd = true;
                });
            }
            else
            {
                dl.AddDelayAction(1f, delegate()
                {
                    if (winPartDown != null && UTTools.CheckValid(winPartDown.gameObject))
                    {
                        winrewardline.gameObject.SetActive(true);
                    }
                });
                dl.AddDelayAction(1.5f, delegate()
                {
                    if (winPartDown != null && UTTools.CheckValid(winPartDown.gameObject))
                    {
                        UpdateWinRewards(currentRewardData);
                    }
                });

                // The item count is taken now, not when the delays fire. With no items, bShowEnd
                // is true at once, so the first click closes instead of skipping.
                if (GetWinItemsCount(currentRewardData) <= 0)
                {
                    bShowEnd = true;
                }
                else
                {
                    dl.AddDelayAction(2f, delegate()
                    {
                        if (winPartDown != null && UTTools.CheckValid(winPartDown.gameObject))
                        {
                            winitemline.gameObject.SetActive(true);
                        }
                    });
                    // On a win with items, the full timeline is: 1 s reward line, 1.5 s values, 2
                    // s item line, 2.5 s items and end.
                    dl.AddDelayAction(2.5f, delegate()
                    {
                        if (winPartDown != null && UTTools.CheckValid(winPartDown.gameObject))
                        {
                            UpdateWinItems(currentRewardData); //如果有道具，显示道具
                            bShowEnd = true;
                        }
                    });
                }
            }

            SoundManager.Instance.playEffect("Audio/new Music/Won 04-28",1.0f);
        }
        else //失败的话
        {
            losePartUp.gameObject.SetActive(true);

            losePartDown.gameObject.SetActive(true);
            // The arena and tutorial step 0 skip every reveal and can be closed at once. Music is
            // muted here because this branch returns before the shared mute below.
            if (bArena || TutorialController.getInstance().currentStep == 0)
            {
                SoundManager.Instance.playEffect("Audio/new Music/Failed 04-23",1.0f);
                bShowEnd = true;
                SoundManager.Instance.setMusicVolume(0);
                return;
            }

            // Lose timeline: 1.2 s reward line, 1.5 s values, 2 s buttons and end.
            dl.AddDelayAction(1.2f, delegate()
            {
                if (losePartDown != null && UTTools.CheckValid(losePartDown.gameObject))
                {
                    loserewardline.gameObject.SetActive(true);
                }
            });
            dl.AddDelayAction(1.5f, delegate()
            {
                if (losePartDown != null && UTTools.CheckValid(losePartDown.gameObject))
                {
                    UpdateLoseRewards(reward);
                }
            });
            dl.AddDelayAction(2f, delegate()
            {
                if (losePartDown != null && UTTools.CheckValid(losePartDown.gameObject))
                {
                    functionbtn0.gameObject.SetActive(true);
                    functionbtn1.gameObject.SetActive(true);
                    bShowEnd = true;
                }
            });
            SoundManager.Instance.playEffect("Audio/new Music/Failed 04-23",1.0f);
        }
        // Music stays muted until Clear restores the volume to 1.
        SoundManager.Instance.setMusicVolume(0);
        dl.DoAll();
    }

    /// <summary>
    /// Shows only the top win or lose half and plays the sound. bShowEnd and the reward data stay
    /// as an earlier call left them. With the reward data still null, the first click sets bShowEnd
    /// and the second click closes.
    /// </summary>
    public void SetAthleteResult(int win, SBattleData data)
    {
        currentdata = data;
        BgPanel.gameObject.SetActive(true);
        closeBGBtn.gameObject.SetActive(true);
        if (win == 1)
        {
            winPartUp.gameObject.SetActive(true);
            losePartUp.gameObject.SetActive(false);
            SoundManager.Instance.playEffect("Audio/new Music/Won 04-28",1.0f);
        }
        else
        {
            winPartUp.gameObject.SetActive(false);
            losePartUp.gameObject.SetActive(true);
            SoundManager.Instance.playEffect("Audio/new Music/Failed 04-23",1.0f);
        }
    }


    public void Clear()
    {
        // Restores the volume that ShowBattleResult set to 0.
        SoundManager.Instance.setMusicVolume(1);

        winPartUp.gameObject.SetActive(false);
        winPartUp.gameObject.SetActive(false);
        losePartUp.gameObject.SetActive(false);
        losePartDown.gameObject.SetActive(false);
        closeBGBtn.gameObject.SetActive(false);

        Destroy(this.gameObject);
    }

    /// <summary>
    /// rewardList and typeList are parallel lists, so rewards[i] belongs to types[i]. On a length
    /// mismatch this logs and changes nothing.
    /// </summary>
    private void UpdateWinRewards(SSectionRewardData data) //更新UI面板
    {
        List<object> rewards = data.rewardList;
        List<SItemType> types = data.typeList;

        if (rewards.Count != types.Count)
        {
            Debug.LogError("something wrong with rewards!!");
            return;
        }

        List<Transform> rewardTF = new List<Transform>(); //用来放置mark格子
        for (int i = 0; i < types.Count; i++)
        {
            switch (types[i])
            {
                case SItemType.CASH:
                    wincashReward.gameObject.SetActive(true);
                    // The value must be a boxed int; any other boxed type throws on this cast.
                    wincashReward.GetComponentInChildren<UILabel>().text = UTTools.NumberToKString((int)rewards[i]);
                    rewardTF.Add(wincashReward);
                    break;
                case SItemType.COIN:
                    wincoinReward.gameObject.SetActive(true);
                    wincoinReward.GetComponentInChildren<UILabel>().text = UTTools.NumberToKString((int)rewards[i]);
                    rewardTF.Add(wincoinReward);
                    break;
                case SItemType.EXP:
                    winexpReward.gameObject.SetActive(true);
                    winexpReward.GetComponentInChildren<UILabel>().text = UTTools.NumberToKString((int)rewards[i]);
                    rewardTF.Add(winexpReward);
                    break;
            }
        }

        //调整mark格子的位置
        if (rewardTF.Count > 0 && rewardTF.Count <= winRewardTfPoint.Length)
        {
            for (int i = 0; i < rewardTF.Count; i++)
            {
                rewardTF[i].localPosition = winRewardTfPoint[i].localPosition;
            }
        }
    }

    private void UpdateWinItems(SSectionRewardData data)
    {
        List<object> rewards = data.rewardList;
        List<SItemType> types = data.typeList;

        if (rewards.Count != types.Count)
        {
            Debug.LogError("something wrong with rewards!!");
            return;
        }

        // count indexes the item slots separately from i, so each shown entry takes the next free
        // slot whatever its position in the list.
        int count = 0;
        for (int i = 0; i < types.Count; i++)
        {
            // Type 0 is coin; cash, coin and exp are shown in the reward row, so they take no item
            // slot.
            if (types[i] == SItemType.CASH || types[i] == 0 || types[i] == SItemType.EXP) //元宝不计入
            {
                continue;
            }
            else
            {
                UILabel numLabel = winItemTflist[count].FindChild("ItemNumLabel").GetComponent<UILabel>();
                // Hidden by default and shown only for the stacked types below: chip, both ticket
                // types and dungeon icon.
                numLabel.gameObject.SetActive(false);

                GameObject itemIcon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 2, winItemTflist[count]);
                ItemIconViewLogic iivl = itemIcon.GetComponent<ItemIconViewLogic>();

                switch (types[i])
                {
                    case SItemType.CARD:
                        SUserCardData cardData = rewards[i] as SUserCardData;
                        iivl.installUserCard(cardData);
                        break;
                    case SItemType.EQUIPMENT:
                        SUserCardEquipData equipData = rewards[i] as SUserCardEquipData;
                        iivl.installUserEquipment(equipData);
                        break;
                    case SItemType.CHIP:
                        SUserChipData chipData = rewards[i] as SUserChipData;
                        SChipItem cItem = new SChipItem(chipData);
                        iivl.installChip(cItem);
                        numLabel.gameObject.SetActive(true);
                        numLabel.text = "X" + chipData.chipNum.ToString();
                        break;
                    case SItemType.NPC_SKILL:
                        SUserNPCSkillData npcSkillData = rewards[i] as SUserNPCSkillData;
                        iivl.installNpcSkill(npcSkillData);
                        break;
                    case SItemType.TICKET:
                        iivl.installItem(7, 1);
                        numLabel.gameObject.SetActive(true);
                        numLabel.text = "X" + ((int)rewards[i]).ToString();
                        break;
                    case SItemType.CARD_TICKET:
                        iivl.installItem(8, 1);
                        numLabel.gameObject.SetActive(true);
                        numLabel.text = "X" + ((int)rewards[i]).ToString();
                        break;
                    case SItemType.SKILL_BOOK:
                        SUserGameItemData mygameItemData = rewards[i] as SUserGameItemData;
                        iivl.installGameItem(mygameItemData);
                        break;
                    case SItemType.DUNGEON_ICON:
                        iivl.installItem(12, 1);
                        numLabel.gameObject.SetActive(true);
                        numLabel.text = "X" + ((int)rewards[i]).ToString();
                        break;
                    // An unhandled type still uses up a slot and turns it on, with an icon that
                    // has nothing installed.
                    default:
                        Debug.LogWarning("can not show" + types[i].ToString());
                        break;
                }

                winItemTflist[count].gameObject.SetActive(true);
                count = count + 1;
            }
        }
    }

    /// <summary>
    /// Uses the same skip rule as UpdateWinItems, so the result equals the number of slots that
    /// call fills. For example, [CASH, CARD, EXP, CHIP] gives 2.
    /// </summary>
    int GetWinItemsCount(SSectionRewardData data)
    {
        List<SItemType> types = data.typeList;
        int count = 0;
        for (int i = 0; i < types.Count; i++)
        {
            if (types[i] == SItemType.CASH || types[i] == 0 || types[i] == SItemType.EXP) //现金和空奖励不计入
            {
                continue;
            }
            else
            {
                count = count + 1;
            }
        }

        return count;
    }

    /// <summary>
    /// Works like UpdateWinRewards but uses the lose slots; a loss has no item section.
    /// </summary>
    private void UpdateLoseRewards(SSectionRewardData data) //更新面板
    {
        List<object> rewards = data.rewardList;
        List<SItemType> types = data.typeList;

        if (rewards.Count != types.Count)
        {
            Debug.LogError("something wrong with rewards!!");
            return;
        }

        List<Transform> rewardTF = new List<Transform>(); //用来防止mark格子
        for (int i = 0; i < types.Count; i++)
        {
            switch (types[i])
            {
                case SItemType.CASH:
                    losecashReward.gameObject.SetActive(true);
                    losecashReward.GetComponentInChildren<UILabel>().text = UTTools.NumberToKString((int)rewards[i]);
                    rewardTF.Add(losecashReward);
                    break;
                case SItemType.COIN:
                    losecoinReward.gameObject.SetActive(true);
                    losecoinReward.GetComponentInChildren<UILabel>().text = UTTools.NumberToKString((int)rewards[i]);
                    rewardTF.Add(losecoinReward);
                    break;
                case SItemType.EXP:
                    loseexpReward.gameObject.SetActive(true);
                    loseexpReward.GetComponentInChildren<UILabel>().text = UTTools.NumberToKString((int)rewards[i]);
                    rewardTF.Add(loseexpReward);
                    break;
            }
        }

        //调整mark格子的位置
        if (rewardTF.Count > 0 && rewardTF.Count <= loseRewardTfPoint.Length)
        {
            for (int i = 0; i < rewardTF.Count; i++)
            {
                rewardTF[i].localPosition = loseRewardTfPoint[i].localPosition;
            }
        }
    }
}
