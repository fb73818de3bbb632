/*
 * Fills a summon-skill detail popup in one of two ways. One path uses default skill data alone;
 * the other uses a user's skill and adds its own level, an experience bar and an operate button.
 * Both paths first resolve child widgets by name through the Init helpers. They then write the
 * name, description, level and rank labels and load a 94×94 icon from the skill icon atlas. The
 * user path wires Button1 to the operate callback and Button2 to the close callback.
 */
using UnityEngine;

public class BackPackbounced2 : MonoBehaviour
{
	private SUserSummonSkillData skill;

	private Transform button1;

	private Transform button2;

	private UILabel lv;

	private UILabel postion;

	private UILabel skillname;

	private UILabel skilldesc;

	private UISprite skillContent;

	private UISlider levelProgress;

	private Transform GetButton1()
	{
		return this.button1;
	}

	private Transform GetButton2()
	{
		return this.button2;
	}

	private UISprite GetSkillSprite()
	{
		return this.skillContent;
	}

	/// <summary>
	/// Display-only path: the labels and icon come straight from default data. levelProgress is
	/// left untouched and no button handlers are added.
	/// </summary>
	public void Init(SSummonSkillDefaultData sssdfd)
	{
		this.InitButton();
		this.InitLabel();
		this.InitSprite();
		this.skillname.text = sssdfd.Summonskillname;
		this.skilldesc.text = sssdfd.Desc;
		this.lv.text = sssdfd.Level.ToString();
		this.postion.text = sssdfd.Rank.ToString();
		UISprite skillSprite = this.GetSkillSprite();
		skillSprite.width = 94;
		skillSprite.height = 94;
		// IconName is passed through int.Parse to pick the atlas and is reused as the sprite name
		// inside it, so it must be a numeric string or int.Parse throws. The sprite is swapped
		// only if the atlas holds that name; otherwise the previous sprite stays, still resized to
		// 94×94.
		UIAtlas skillIconAtlas = DefaultDataManager.Instance.GetSkillIconAtlas(int.Parse(sssdfd.IconName));
		if (skillSprite != null && skillIconAtlas != null && skillIconAtlas.GetSprite(sssdfd.IconName) != null)
		{
			skillSprite.atlas = skillIconAtlas;
			skillSprite.spriteName = sssdfd.IconName;
		}
	}

	/// <summary>
	/// The level shown here comes from the user's skill data. The name, description, rank and icon
	/// come from the default entry for its SummonSkillID.
	/// </summary>
	public void Init(SUserSummonSkillData skillData, BackPackType btype, CallBack OperateCallBack = null, CallBack closeCallBack = null)
	{
		this.InitButton();
		this.InitLabel();
		this.InitSprite();
		this.skill = skillData;
		SSummonSkillDefaultData defaultSummonSkill = DefaultDataManager.Instance.GetDefaultSummonSkill(this.skill.SummonSkillID);
		this.skillname.text = defaultSummonSkill.Summonskillname;
		this.skilldesc.text = defaultSummonSkill.Desc;
		this.lv.text = skillData.Level.ToString();
		this.postion.text = defaultSummonSkill.Rank.ToString();
		SUserSummonSkillLogicClass sUserSummonSkillLogicClass = new SUserSummonSkillLogicClass(this.skill);
		this.levelProgress.value = sUserSummonSkillLogicClass.GetExpPct(0);
		UISprite component = this.button1.GetComponent<UISprite>();
		// Button1 is activated before the switch, so a popup reused after a NoOperation call shows
		// it again. Only NoOperation hides it, and any BackPackType not listed keeps the current
		// sprite name.
		component.gameObject.SetActive(true);
		switch (btype)
		{
		case BackPackType.Strength:
			component.spriteName = "强化";
			break;
		case BackPackType.Equip:
			component.spriteName = "装备";
			break;
		case BackPackType.NoOperation:
			component.gameObject.SetActive(false);
			break;
		}
		UISprite skillSprite = this.GetSkillSprite();
		skillSprite.width = 94;
		skillSprite.height = 94;
		SSummonSkillDefaultData defaultSummonSkill2 = DefaultDataManager.Instance.GetDefaultSummonSkill(this.skill.SummonSkillID);
		UIAtlas skillIconAtlas = DefaultDataManager.Instance.GetSkillIconAtlas(int.Parse(defaultSummonSkill2.IconName));
		// CardIcon's sprite is set to back1 on every call, whether or not the skill icon is found.
		UISprite component2 = UTTools.DeepChildSearch(base.transform, "CardIcon").GetComponent<UISprite>();
		component2.spriteName = "back1";
		if (skillSprite != null && skillIconAtlas != null && skillIconAtlas.GetSprite(defaultSummonSkill2.IconName) != null)
		{
			skillSprite.atlas = skillIconAtlas;
			skillSprite.spriteName = defaultSummonSkill2.IconName;
		}
		// The operate and close handlers test their callbacks for null at click time, so passing
		// null leaves the button clickable but inert.
		UIButton component3 = this.GetButton1().GetComponent<UIButton>();
		if (component3 != null)
		{
			EventDelegate.Add(component3.onClick, delegate
			{
				if (OperateCallBack != null)
				{
					OperateCallBack();
				}
			});
		}
		UIButton component4 = this.GetButton2().GetComponent<UIButton>();
		if (component4 != null)
		{
			EventDelegate.Add(component4.onClick, delegate
			{
				if (closeCallBack != null)
				{
					closeCallBack();
				}
			});
		}
	}

	private void InitButton()
	{
		this.button1 = UTTools.DeepChildSearch(base.transform, "Button1");
		this.button2 = UTTools.DeepChildSearch(base.transform, "Button2");
	}

	private void InitLabel()
	{
		this.lv = UTTools.DeepChildSearch(base.transform, "LV2").GetComponent<UILabel>();
		this.postion = UTTools.DeepChildSearch(base.transform, "Tp2").GetComponent<UILabel>();
		this.skillname = UTTools.DeepChildSearch(base.transform, "IconName").GetComponent<UILabel>();
		this.skilldesc = UTTools.DeepChildSearch(base.transform, "Describe").GetComponent<UILabel>();
	}

	private void InitSprite()
	{
		this.skillContent = UTTools.DeepChildSearch(base.transform, "Card").GetComponent<UISprite>();
		this.levelProgress = UTTools.DeepChildSearch(base.transform, "ProgressBar").GetComponent<UISlider>();
	}
}
