/*
 * Shows a level-up popup comparing the old and new level, HP and card-count limit, and announces
 * the first feature that the level range unlocks. installData must run first, because it calls
 * init to look up every child widget by name before filling them. The close button, the dark
 * background and some feature icons all end in close, which runs the caller's callback and then
 * destroys the popup. Update runs every frame and keeps the particle effects' render queues just
 * above the NGUI widgets so the effects draw on top.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class LevelUpViewLogic : MonoBehaviour 
{
    
    /// <summary>
    /// Both this button and Sprite_blackBG are wired to close, so tapping outside the panel also
    /// dismisses it.
    /// </summary>
    UIButton Sprite_closeBtn;
    UIButton Sprite_blackBG;

    UILabel Label_startLevel;
    UILabel Label_endLevel;

    UILabel Label_startHP;
    UILabel Label_endHP;

    UILabel Label_startTime;
    UILabel Label_endTime;

    GameObject NewModuleRender;
    UISprite Sprite_newModule;
    UISprite Sprite_newModuleYellowFrame;
    UISprite Sprite_backGround;

    ParticleSystem winlight;
    ParticleSystem yanhuaguang;
    ParticleSystem yanhuaguang2;
    ParticleSystem yanhuaguang3;
    ParticleSystem yanhuaguang4;
    ParticleSystem yanhuaguang5;

    /// <summary>
    /// Member names must match the strings returned by LevelConfigData.getContentByLevel exactly,
    /// because installData converts them with Enum.Parse, which is case-sensitive and throws on an
    /// unknown name.
    /// </summary>
    public enum enumModuleName
    {   
        section,
        activity,
        demon,
        enhance,
        arena,
        tower,
        task,
        combine,
        specialsection,
        equipment,
        dungeon,
        tournament,
        elite
    }

    /// <summary>
    /// Set on each installData call and may be null; close checks for null before invoking it.
    /// </summary>
    private CallBack _closeCallBack;

    /// <summary>
    /// Must be called before any other use, since the widget fields stay null until init runs here.
    /// </summary>
    public void installData(int newLevel, CallBack closeCallBack = null)
    {
        this._closeCallBack = closeCallBack;

        this.init();

        // The popup always compares the level just below newLevel with newLevel; for newLevel 10
        // the labels show 9 and 10, and HP and card limits are looked up for levels 9 and 10.
        int startLevel = newLevel - 1;
        this.Label_startLevel.text = startLevel.ToString();
        this.Label_endLevel.text = newLevel.ToString();
        this.Label_startHP.text = DefaultDataManager.Instance.getHpByLevel(startLevel).ToString();
        this.Label_endHP.text = DefaultDataManager.Instance.getHpByLevel(newLevel).ToString();
        this.Label_startTime.text = CardPackLimit.getCurrentCardCountLimit(startLevel).ToString();
        this.Label_endTime.text = CardPackLimit.getCurrentCardCountLimit(newLevel).ToString();
        // Clearing before adding keeps a second installData call from stacking a second close
        // handler on the same button.
        this.Sprite_closeBtn.onClick.Clear();
        this.Sprite_closeBtn.onClick.Add(new EventDelegate(delegate ()
        {
            this.close();
        }));

        this.Sprite_blackBG.onClick.Clear();
        this.Sprite_blackBG.onClick.Add(new EventDelegate(delegate ()
        {
            this.close();
        }));

        // Only the first unlocked entry is announced, even if the range unlocks several.
        List<string> moulds = LevelConfigData.getContentByLevel(startLevel, newLevel);
        // With nothing unlocked, the new-feature sprite is hidden and the method ends before the
        // icon widgets are touched.
        if(moulds.Count == 0)
        {
            Sprite_newModule.gameObject.SetActive(false);
            return;
        }
            

        UILabel moduleNameLabel = this.NewModuleRender.transform.Find("Label_newModule").GetComponent<UILabel>();
        UIButton moduleBtn = this.NewModuleRender.transform.Find("Sprite").GetComponent<UIButton>();
        // Throws if the string is not one of the enum names, so the popup would stop before the
        // switch.
        enumModuleName name = (enumModuleName)Enum.Parse(typeof(enumModuleName), moulds[0]);
        // Clickable cases add a tap hint line and a handler that queues a UI command, switches
        // view controller and closes the popup; enhance, equipment and task hide the icon button
        // and drop the hint; activity, arena and elite fall to default and hide the whole feature
        // sprite.
        switch(name)
        {
            case enumModuleName.tournament:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "竞技场");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(55);
                    ControllerManager.GetInstance().ChangeToViewController(11);
                    this.close();
                }));
                break;
            case enumModuleName.combine:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "碎片合成");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(35);
                    ControllerManager.GetInstance().ChangeToViewController(4);
                    this.close();
                }));
                break;
            case enumModuleName.demon:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "魔神");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(22);
                    ControllerManager.GetInstance().ChangeToViewController(17);
                    this.close();
                }));
                break;
            case enumModuleName.dungeon:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "地下城");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(54);
                    ControllerManager.GetInstance().ChangeToViewController(15);
                    this.close();
                }));
                break;
            case enumModuleName.enhance:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启", "强化");
                moduleBtn.gameObject.SetActive(false);
                break;
            case enumModuleName.equipment:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启", "装备");
                moduleBtn.gameObject.SetActive(false);
                break;
            case enumModuleName.section:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "关卡");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(18);
                    ControllerManager.GetInstance().ChangeToViewController(14);
                    this.close();
                }));
                break;
            case enumModuleName.specialsection:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "特殊关卡");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(24);
                    ControllerManager.GetInstance().ChangeToViewController(19);
                    this.close();
                }));
                break;
            case enumModuleName.task:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启", "任务");
                moduleBtn.gameObject.SetActive(false);
                break;
            case enumModuleName.tower:
                moduleNameLabel.text = string.Format("新功能“[ffff00]{0}[-]”开启\n点击图标查看", "塔");
                moduleBtn.onClick.Clear();
                moduleBtn.onClick.Add(new EventDelegate(delegate ()
                {
                    ControllerManager.GetInstance().AddUICommand(20);
                    ControllerManager.GetInstance().ChangeToViewController(16);
                    this.close();
                }));
                break;   
            default:
                Sprite_newModule.gameObject.SetActive(false);
                break;

        }
            
        
    }

    /// <summary>
    /// The callback runs before the object is destroyed, so the caller can still react while this
    /// popup exists.
    /// </summary>
    public void close()
    {
        if(this._closeCallBack != null)
            this._closeCallBack.Invoke();
        // Detaching first takes the popup out of its parent's hierarchy at once, since Unity's
        // Destroy only takes effect at the end of the frame.
        this.transform.parent = null;
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Every widget is found by its child object's name, so renaming a child in the prefab makes
    /// the matching GetComponent call fail here.
    /// </summary>
    private void init()
    {
        this.Sprite_closeBtn = UTTools.DeepChildSearch(this.transform, "Sprite_closeBtn").GetComponent<UIButton>();
        this.Sprite_blackBG = UTTools.DeepChildSearch(this.transform, "Sprite_blackBG").GetComponent<UIButton>();
        this.Label_startLevel = UTTools.DeepChildSearch(this.transform, "Label_startLevel").GetComponent<UILabel>();
        this.Label_endLevel = UTTools.DeepChildSearch(this.transform, "Label_endLevel").GetComponent<UILabel>();

        this.Label_startHP = UTTools.DeepChildSearch(this.transform, "Label_startHP").GetComponent<UILabel>();
        this.Label_endHP = UTTools.DeepChildSearch(this.transform, "Label_endHP").GetComponent<UILabel>();

        this.Label_startTime = UTTools.DeepChildSearch(this.transform, "Label_startTime").GetComponent<UILabel>();
        this.Label_endTime = UTTools.DeepChildSearch(this.transform, "Label_endTime").GetComponent<UILabel>();

        this.NewModuleRender = UTTools.DeepChildSearch(this.transform, "NewModuleRender").gameObject;
        this.Sprite_newModule = UTTools.DeepChildSearch(this.transform, "Sprite_newModule").GetComponent<UISprite>();
        this.Sprite_newModuleYellowFrame = UTTools.DeepChildSearch(this.transform, "Sprite_newModuleYellowFrame").GetComponent<UISprite>();
        this.Sprite_backGround = UTTools.DeepChildSearch(this.transform, "Sprite_backGround").GetComponent<UISprite>();


        this.winlight = UTTools.DeepChildSearch(this.transform, "winlight").GetComponent<ParticleSystem>();
        this.yanhuaguang = UTTools.DeepChildSearch(this.transform, "yanhuaguang").GetComponent<ParticleSystem>();
        this.yanhuaguang2 = UTTools.DeepChildSearch(this.transform, "yanhuaguang2").GetComponent<ParticleSystem>();
        this.yanhuaguang3 = UTTools.DeepChildSearch(this.transform, "yanhuaguang3").GetComponent<ParticleSystem>();
        this.yanhuaguang4 = UTTools.DeepChildSearch(this.transform, "yanhuaguang4").GetComponent<ParticleSystem>();
        this.yanhuaguang5 = UTTools.DeepChildSearch(this.transform, "yanhuaguang5").GetComponent<ParticleSystem>();
        
    }

    private void Update() 
    {
		//锁定对象非活跃，直接返回
        if(!this.gameObject.activeInHierarchy)
            return;

        // The winlight effect is placed one queue above the panel's starting render queue so it
        // draws over that panel's widgets.
        UIPanel RenderPanel = UTTools.DeepChildSearch(this.transform, "Panel").GetComponent<UIPanel>();
        this.winlight.renderer.material.renderQueue = RenderPanel.startingRenderQueue + 1;

        // NGUI assigns a label's draw call only after it has been rendered, so on early frames the
        // firework effects are left alone until it exists.
        if(this.Label_endTime.drawCall == null)
            return;

        // Each particle system under the yanhua object gets the label's batch queue plus one; if
        // that draw call uses queue 3005, the effects use 3006. Doing this every frame follows
        // NGUI if it reassigns queues.
        GameObject yanhuaParent = UTTools.DeepChildSearch(this.transform, "yanhua").gameObject;
        ParticleSystem[] yanhuas = (ParticleSystem[])yanhuaParent.GetComponentsInChildren<ParticleSystem>();
        foreach(ParticleSystem particle in yanhuas)
        {
            particle.renderer.material.renderQueue = this.Label_endTime.drawCall.renderQueue + 1;
        }
    }
}
