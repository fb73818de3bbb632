/*
 * Parses one skill's display config (cast and hit effect names, fly-effect path and target,
 * close-up and delay settings, and sounds) and lists which effect names to preload. Text fields
 * use "N" to mean none, both in the parsed values and in the defaults set here. SContinueBuffInfo
 * is a separate plain holder with no parsing.
 */
using UnityEngine;
using LitJson;
using System.Collections.Generic;


public class SSkillBuffData : VOData
{
    public int skillID;
    public string skillName;
    public int affectType;
    public int castType;
    public int skillRange;
    public int skillType;
    //关键效果－－－用于程序表演特殊情形的处理
    public int skillKeyType;
    //发射端绑定特效1
    public string sendEffectName_0;
    //发射端绑定特效2－－环绕特效
    public string sendEffectName_1;
    //接收端绑定特效1
    public string receEffectName_0;
    //接收端绑定特效2－－环绕特效
    public string receEffectName_1;
    //QiTraceObject的名字
    public string buffEffectName_0;
    //QiTraceObject的名字
    public string buffEffectName_1;
    public string extraEffectName;
    //飞行路线特效
    public string flyEffectName;
    //飞行路线中间流程是否需要特殊挂点(置于飞行技能第二步结束后。由字段 FlyStep"BakOrMid")
    public FlyStepType flyStep;
    //飞行特效的类型(中间过度部分节点(instantiate)，终结部分节点)
    public int flyEffectType;
    
    //飞行结束的目标区域
    public FlyTargetType flyTargetType;
    /// <summary>
    /// 远程目标是否镜头拉近
    /// </summary>
    public int IfCloseUp;
    /// <summary>
    /// 伤害类技能显示伤害的时间延迟
    /// </summary>
    public int buffOpp;

    /// <summary>
    /// 当前技能使用的普攻ID 
    /// </summary>
    public int commonAtkID;


    /// <summary>
    /// N表示无，否则为资源路径名 卡牌由于有不同的技能，因此需要使用自己配置的音效 
    /// </summary>
    public string castSound;

    /// <summary>
    /// N表示无，否则为资源路径名 卡牌由于有不同的技能，因此需要使用自己配置的音效 
    /// </summary>
    public string hitSound;
    public override bool InitFromJson(JsonData data)
    {
        bool bResult = false;
        // Null input returns false without touching any field. Otherwise, a required key that is
        // missing or non-numeric makes the indexer or int.Parse throw instead of returning false.
        if(data!=null){
            this.skillID = int.Parse(data["SkillID"].ToString());//SkillID",
            this.skillName = data["SkillName"].ToString();//SkillName
            this.affectType = int.Parse(data["Affecttype"].ToString());//:    0:攻击技能；1防御技能
            this.castType = int.Parse(data["CastType"].ToString());//":  发方式－单体0，全体1，群体2
            // SkillType is optional; when it is absent, skillType keeps its prior value, which is
            // 0 on a new object.
            if(data.Keys.Contains("SkillType")){
                this.skillType= int.Parse(data["SkillType"].ToString());
            }
            this.skillRange = int.Parse(data["SkillRange"].ToString());//":  技能的攻击范围：1为只攻击当前敌人；2为攻击3个以内的敌人
            this.skillKeyType = int.Parse(data["SkillKeyType"].ToString());
            this.sendEffectName_0 = data["SendEffect0"].ToString();//":  绑在AE上的特效
            this.sendEffectName_1 = data["SendEffect1"].ToString();//":  AE的属性-动态添加的特效，具有旋转属性
            this.receEffectName_0 = data["ReceEffect0"].ToString();//":  AE上的子物体特效1
            this.receEffectName_1 = data["ReceEffect1"].ToString();//":  AE上的子物体特效2
            this.buffEffectName_0 = data["BuffEffect0"].ToString();//":  AE上的子物体特效3，死亡特效
            this.buffEffectName_1 = data["BuffEffect1"].ToString();//":  AE上的子物体特效4.
            this.extraEffectName = data["ExtraEffect"].ToString();//":   额外特效
            this.flyEffectName = data["FlyEffect"].ToString();//"    :  飞行特效
            // The parsed number is cast straight to the enum with no range check, so an undefined
            // value such as 9 becomes an unnamed FlyTargetType instead of an error; the same holds
            // for FlyStep.
            this.flyTargetType = (FlyTargetType)(int.Parse(data["FlyTargetType"].ToString()));
            this.flyEffectType = int.Parse(data["FlyEffectType"].ToString());
            //0 表示不需要，2表示多次实例化节点
            this.flyStep = (FlyStepType)(int.Parse(data["FlyStep"].ToString()));
            if (data.Keys.Contains("IfCloseUp"))
            {
                this.IfCloseUp = int.Parse(data["IfCloseUp"].ToString());
            }
            if (data.Keys.Contains("BuffOpp"))
            {
                string strBuffOpp = data["BuffOpp"].ToString();
                // Any value that contains N, such as "N", leaves buffOpp unparsed and unchanged;
                // "300" sets it to 300.
                if (!strBuffOpp.Contains("N"))
                {
                    this.buffOpp = int.Parse(strBuffOpp);
                }
            }
            if (data.Keys.Contains("CommonAtkID")) {
                string cmnAtk = data["CommonAtkID"].ToString();
                // Same N check as BuffOpp: a value that contains N leaves commonAtkID unchanged.
                if (!cmnAtk.Contains("N"))
                {
                    this.commonAtkID = int.Parse(cmnAtk);
                }
            }

            // A missing key or a null entry falls back to "N", so castSound is not null after a
            // successful parse.
            if (data.Keys.Contains("CastSound") && data["CastSound"] != null)
            {
                this.castSound = data["CastSound"].ToString();
            }
            else {
                this.castSound = "N";
            }

            if (data.Keys.Contains("HitSound") && data["HitSound"]!=null)
            {
                this.hitSound = data["HitSound"].ToString();
            }
            else {
                this.hitSound = "N";
            }

            bResult = true;
        }
        return bResult;
    }

    //关键动态加载的资源名－－用于先前的加载
    public List<string> GetValidEffectName() {
        // Collects the effect names to load ahead of use and skips any name whose first character
        // is N, so "N" and any other name starting with a capital N are both left out.
        List<string> list=new List<string>();
        if(!sendEffectName_0.StartsWith("N")){
            list.Add(sendEffectName_0);
        }
        if(!sendEffectName_1.StartsWith("N")){
            list.Add(sendEffectName_1);
        }
        if(!receEffectName_0.StartsWith("N")){
            list.Add(receEffectName_0);
        }

        if(!receEffectName_1.StartsWith("N")){
            list.Add(receEffectName_1);
        }
        if(!buffEffectName_0.StartsWith("N")){
            list.Add(buffEffectName_0);
        }
        if(!buffEffectName_1.StartsWith("N")){
            list.Add(buffEffectName_1);
        }
        if(!flyEffectName.StartsWith("N")){
            list.Add(flyEffectName);
        }
        return list;
    }



    /// <summary>
    /// Numbered from 0 in declaration order, matching the integers in FlyTargetType data: 0 is
    /// FTT_None, 1 is FTT_SelfToTarget, and so on.
    /// </summary>
    public enum FlyTargetType
    {
        FTT_None,
        FTT_SelfToTarget,
        FTT_TargetToSelf,

        FTT_SelfCemeteryToTarget,
        FTT_SelfCemeteryToSelf,
        FTT_TargetCemeteryToSelf,
        FTT_TargetCemeteryToTarget
    }
    /// <summary>
    /// FlyStep data maps 0 to FST_None, 1 to FST_AfterCast and 2 to FST_AfterBuff.
    /// </summary>
    public enum FlyStepType
    {
        FST_None,
        FST_AfterCast,
        FST_AfterBuff,
    }
    public enum ExtraEffectType { 
        EET_None,
        EET_Shine,
        EET_CameraShake
    }
}
/// <summary>
/// Plain holder with no parsing; its fields are set directly.
/// </summary>
public class SContinueBuffInfo {
    public string senderID;
    public string name;
    public string effectName;
    public int skillID;
}
