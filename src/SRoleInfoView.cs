/*
 * Shows a pop-up panel describing one card: its title, stars, level, race, stand position, stats,
 * skills and an animated role model. Init must run first. It looks up every child widget by name,
 * wires the backdrop and close buttons to OnBGClick, and hides the panel. UpdateRoleInfo then
 * fills the panel from an SUserCardData, taking the battle branch for an SUserBattleCardData, and
 * scales it in. Clear destroys the role model and the created skill icons, hides each section and
 * shrinks the panel, and OnBGClick follows Clear with the close callback.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class SRoleInfoView : MonoBehaviour
{
    Transform InfoBG;

	Transform ScaleParent;

    Transform TitelTF;
	
	UISprite TitleBG;
	
	UILabel TitleNameLabel;
	
	UIButton CloseButton;
	
	UIButton RoleClick;
	
	UISprite RoleBgSprite;
	
	UIButton BGButton;
	
	UILabel cardbuffLabel;
	
	Transform buffTf;

	UISprite cardstarValueSprite;
	
	UISprite cardraceSprite;
	
	UILabel cardlevelLabel;
	
	GameObject cardrolePos;
	
	GameObject cardroleObj;
	
	/// <summary>
	/// Battle stat panel showing current/max values; UpdateRoleInfo turns on either this panel or
	/// the _N panel, never both.
	/// </summary>
	Transform frontValueRect_B;
	
	Transform frontValueRect_N;

	
	UISprite cardStandPosSprite;
	
	Transform cardSoundInfo;
	
	UISpriteAnimation soundAniInfo;
	
	Transform backtopinfo;
	
	Transform[] FrontEquipTFlist;
	
	/// <summary>
	/// Three skill slots, DetailSkillPart0 to DetailSkillPart2, set up in Init; each has a child
	/// named Skill that serves as the icon placeholder.
	/// </summary>
	Transform[] FrontSkillTFlist;
	
	/// <summary>
	/// The card last passed to UpdateRoleInfo; OnClickRole does nothing while it is null.
	/// </summary>
	SUserCardData currentCardData;
	
	CallBack closeCallback;
	
	/// <summary>
	/// Skill icons made by CreateSkillIcon; Clear destroys them and empties the list.
	/// </summary>
	List<GameObject> creatNewIconobjList = new List<GameObject>();

	public void Init()
    {
        ScaleParent = UTTools.DeepChildSearch(transform, "ScaleParent");
        BGButton = UTTools.DeepChildSearch(transform, "BlackBG").GetComponent<UIButton>();
        // The dark backdrop and the close button both end in OnBGClick, so either one closes the
        // panel.
        EventDelegate.Add(BGButton.onClick, delegate { OnBGClick(); });

        TitelTF = UTTools.DeepChildSearch(ScaleParent, "Title");
		
		// FindChild looks children up by name, so a missing child makes the following GetComponent
		// call throw.
		TitleBG = TitelTF.FindChild("TitleBG").GetComponent<UISprite>();
		
		TitleNameLabel = TitelTF.FindChild("TitleNameLabel").GetComponent<UILabel>();
		
		CloseButton = TitelTF.FindChild("CloseBtn").GetComponent<UIButton>();
		
		EventDelegate.Add(CloseButton.onClick, delegate { OnBGClick(); });
		
		TitelTF.gameObject.SetActive(false);
		
		//***About Content详细信息
		
		InfoBG = UTTools.DeepChildSearch(ScaleParent, "InfoBG");
		
		cardraceSprite = UTTools.DeepChildSearch(InfoBG, "RaceInfo").GetComponent<UISprite>();
		
		cardrolePos = UTTools.DeepChildSearch(InfoBG, "RolePos").gameObject;
		
		Transform lvbginfo = UTTools.DeepChildSearch(InfoBG, "LvBG");
		
		cardlevelLabel = lvbginfo.FindChild("LvNum").GetComponent<UILabel>();
		
		cardStandPosSprite = UTTools.DeepChildSearch(InfoBG, "StandInfo").GetComponent<UISprite>();
		
		cardSoundInfo = UTTools.DeepChildSearch(InfoBG, "SoundInfo");
		
		soundAniInfo = cardSoundInfo.GetComponent<UISpriteAnimation>();
		
		// The sound icon animation starts stopped and runs only while a dub plays.
		soundAniInfo.ResetAndStop();
		
		frontValueRect_B = UTTools.DeepChildSearch(InfoBG, "Numinfos_B");
		
		frontValueRect_B.gameObject.SetActive(false);
		
		frontValueRect_N = UTTools.DeepChildSearch(InfoBG, "Numinfos_N");
		
		frontValueRect_N.gameObject.SetActive(false);
		
		Transform starRect = UTTools.DeepChildSearch(InfoBG, "StarRect");
		
		cardstarValueSprite = starRect.FindChild("StarValue").GetComponent<UISprite>();
		
		
		RoleClick = UTTools.DeepChildSearch(InfoBG, "RoleClick").GetComponent<UIButton>();
		
		RoleBgSprite = RoleClick.gameObject.GetComponent<UISprite>();

		EventDelegate.Add(RoleClick.onClick, delegate { OnClickRole(); });

		//技能
		Transform skillpart = InfoBG.FindChild("Skill");

		// Each slot stays hidden until a skill is shown in it.
		FrontSkillTFlist = new Transform[3];
		
		for (int i = 0; i < 3; ++i)
		{
			FrontSkillTFlist[i] = skillpart.FindChild("DetailSkillPart" + i);
			
			FrontSkillTFlist[i].gameObject.SetActive(false);
		}
		
		buffTf = UTTools.DeepChildSearch(InfoBG, "BuffState");
		
		cardbuffLabel = buffTf.FindChild("BuffTxt").GetComponent<UILabel>();
		
		buffTf.gameObject.SetActive(false);
		
		// Every section starts hidden; UpdateRoleInfo turns on the ones it needs.
		InfoBG.gameObject.SetActive(false);
	}
	
	void OnClickRole()
	{
		if (currentCardData == null) return;
		
		// The role model may not exist yet, because it is created in a callback.
		if (cardroleObj != null)
		{
			SSimpleSpineView spineview = cardroleObj.GetComponent<SSimpleSpineView>();
			
			if (spineview != null)
			{
				spineview.PlayRandomAction();
			}
		}
		
		// The callback receives the dub length as a boxed float. The icon is reset to the Trumpet1
		// sprite either way, and a negative length skips the animation.
		RoleDubController.GetInstance().PlayDubSoundByID(currentCardData.CardID, delegate(object obj)
        {
            float continuetime = (float)obj;

            cardSoundInfo.GetComponent<UISprite>().spriteName = "Trumpet1";

            if (continuetime < 0)
            {
                return;
            }

            // Stopping by name first makes a repeated click restart the timer rather than run two
            // timers; the string form of StartCoroutine is what lets StopCoroutine find it by
            // name.
            StopCoroutine("ContinuePlaySoundFrame");

            StartCoroutine("ContinuePlaySoundFrame", continuetime);
        });
	}
	
	/// <summary>
	/// Runs the trumpet animation for the dub's length, for example 2.5 seconds, then lets it come
	/// smoothly to a stop.
	/// </summary>
	IEnumerator ContinuePlaySoundFrame(float continuetime)
	{
		soundAniInfo.Reset();
		
		yield return new WaitForSeconds(continuetime);
		
		soundAniInfo.SmoothStop();
	}

	public void SetCallBack(CallBack callback)
	{
		closeCallback = callback;
	}
	
	/// <summary>
	/// Fills the three battle labels: attack as current/max, HP as current/max, and the wait value
	/// from the card's default data.
	/// </summary>
	void OnUpdateValueRect_B(Transform tf,SUserBattleCardData carddata)
	{
        SNewCardDefaultData cardDefaultData = DefaultDataManager.Instance.GetNewDefaultCard(carddata.CardID);
		
		UILabel valuelabel0 = tf.FindChild("Infobg0").FindChild("infoLabel").GetComponent<UILabel>();
		
		UILabel valuelabel1 = tf.FindChild("Infobg1").FindChild("infoLabel").GetComponent<UILabel>();
		
		UILabel valuelabel2 = tf.FindChild("Infobg2").FindChild("infoLabel").GetComponent<UILabel>();
		
		valuelabel0.text = carddata.Atk.ToString() + "/" + carddata.MaxAtk.ToString();
		
		// HP below 20% of max is shown in red; for example, 15/100 gives 0.15. With MaxHP zero,
		// float division gives infinity or NaN, and neither is below 0.2, so the text is not red.
		if ((float)carddata.Hp / (float)carddata.MaxHP < 0.2f)
		{
			valuelabel1.text = UTTools.GetColorString(carddata.Hp.ToString(), Color.red) + "/" + carddata.MaxHP.ToString();

        }
        else
        {
            valuelabel1.text = carddata.Hp.ToString() + "/" + carddata.MaxHP.ToString();
        }

		valuelabel2.text = cardDefaultData.wait.ToString();
	}
	
	/// <summary>
	/// Non-battle variant showing plain attack and HP without maximums.
	/// </summary>
	void OnUpdateValueRect_N(Transform tf,SUserCardData carddata)
	{
        SNewCardDefaultData cardDefaultData = DefaultDataManager.Instance.GetNewDefaultCard(carddata.CardID);
		
		UILabel valuelabel0 = tf.FindChild("Infobg0").FindChild("infoLabel").GetComponent<UILabel>();
		
		UILabel valuelabel1 = tf.FindChild("Infobg1").FindChild("infoLabel").GetComponent<UILabel>();
		
		UILabel valuelabel2 = tf.FindChild("Infobg2").FindChild("infoLabel").GetComponent<UILabel>();
		
		valuelabel0.text = carddata.Atk.ToString();
		
		valuelabel1.text = carddata.Hp.ToString();
		
		valuelabel2.text = cardDefaultData.wait.ToString();
	}
	
	void OnUpdateCardRole(int cardid)
	{
        // The model resource is keyed by "cardrole" plus the card ID. If the view is hidden when
        // the callback runs, nothing is created.
        SSpineRoleCreater.GetInstance().CreateRole("cardrole" + cardid, delegate(object res) 
		{
            if (gameObject.activeInHierarchy)
            {
                cardroleObj = Instantiate(res as UnityEngine.Object) as GameObject;

                cardroleObj.SetActive(true);

                cardroleObj.transform.parent = cardrolePos.transform;

                cardroleObj.transform.localPosition = Vector3.zero;

                // The model is scaled 1.5 under RolePos and given RolePos's layer so the same
                // camera renders it.
                cardroleObj.transform.localScale = Vector3.one * 1.5f;

                NGUITools.SetLayer(cardroleObj, cardrolePos.layer);

                SSimpleSpineView spineview = cardroleObj.AddComponent<SSimpleSpineView>();

                spineview.Init();

                spineview.PlayStand();

                spineview.SetIgnoreTimeScale(true);
            }

		}, false);
	}

	void Update()
	{
		// Each frame, the model's render queue follows the role background sprite's draw call so
		// the model is drawn in step with that panel; 3100 is used until the sprite has a draw
		// call.
		if (cardroleObj != null && RoleBgSprite != null)
		{
			int renderqueue = 3100;
			
			if(RoleBgSprite.drawCall != null)
			{
				renderqueue = RoleBgSprite.drawCall.renderQueue;
			}
			
			SSimpleSpineView spinview = cardroleObj.GetComponent<SSimpleSpineView>();
			
			if (spinview != null)
			{
				spinview.BringRenderQ(renderqueue);
			}
		}
	}
	
	void OnUpdateFrontValues(SUserCardData carddata)
	{
        SNewCardDefaultData cardDefaultData = DefaultDataManager.Instance.GetNewDefaultCard(carddata.CardID);

		// The card name gets a suffix derived from quality by GetNameAddInt.
		TitleNameLabel.text = cardDefaultData.CardName +  UTTools.GetNameAddInt(carddata.quality);

        // The star strip shows half the default star value, truncated, at 36 pixels per star: star
        // 5 gives 2.5, then 2 stars and a width of 72.
        int cardINT = (int)(cardDefaultData.star * 0.5);
		
		float starWidth = cardINT * 36;
		
		cardstarValueSprite.width = (int)starWidth;
		
		UTTools.GetColorIntByQulity(carddata.quality);
		
		// The title background, race and stand-position sprite names are built by appending a
		// number to a fixed prefix, so matching sprites must exist in the atlas.
		TitleBG.spriteName = "title_" + UTTools.GetColorIntByQulity(carddata.quality);
		
		cardlevelLabel.text = carddata.Level.ToString();
		
		cardraceSprite.spriteName = "race_70_" + cardDefaultData.race;
		
		cardStandPosSprite.spriteName = "profession_" + cardDefaultData.scope;




	}
	
	void OnUpdateBuffState(SCardActor actor)
	{
        // Each buff description is followed by six spaces, and the whole line is tinted green; an
        // empty list still shows the buff row, with empty text.
        List<int> buffopList = actor.GetContinueBuffOppList();

        string strbuff = string.Empty;

        foreach (int op in buffopList)
        {
            strbuff += DefaultDataManager.Instance.GetBuffDesByOP(op);
            
            strbuff = strbuff + "      ";
        }

        strbuff = UTTools.GetColorString(strbuff, Color.green);

        buffTf.gameObject.SetActive(true);

        cardbuffLabel.text = strbuff;
    }
	
	void OnUpdateFrontSkill(SUserCardData carddata)
	{
		// Every slot and its placeholder is hidden first, so slots this card does not set stay
		// hidden.
		Transform[] SkillObjList = new Transform[FrontSkillTFlist.Length];
		
		for (int i = 0; i < FrontSkillTFlist.Length; ++i)
		{
			FrontSkillTFlist[i].gameObject.SetActive(false);
			
			SkillObjList[i] = FrontSkillTFlist[i].FindChild("Skill");
			
			SkillObjList[i].gameObject.SetActive(false);
		}
		
		
      

		SNewCardDefaultData dfdata = DefaultDataManager.Instance.GetNewDefaultCard(carddata.CardID);
		
		// Without default data the method returns, leaving every slot hidden.
		if (dfdata == null)
		{
			Debug.LogError("can not find SCardDefaultData:" + carddata.CardID);
			
			return;
		}
		
		int[] skillarray = dfdata.skillArray;
		
		SCardSkillDefaultData info = null;

		// Default skills decide which slots show. A positive ID shows the slot with a locked
		// placeholder and its unlock tip, and zero gives the empty marker; the description comes
		// from the default skill.
		for (int j = 0; j < skillarray.Length; ++j)
		{
			if (skillarray[j] > 0)
			{
				FrontSkillTFlist[j].gameObject.SetActive(true);
			}
			
			InitSkillIconDefault(SkillObjList[j], j, skillarray[j]);

            info = DefaultDataManager.Instance.GetDefaultCardSkillData(skillarray[j]);

			OnUpdateFrontSkillItem(FrontSkillTFlist[j], info);
        }
	


		// The card's own skills then replace the placeholders with real icons and overwrite the
		// descriptions in the same slots.
		int[] skillids = carddata.skillArray;
		
		for (int j = 0; j < skillids.Length; ++j)
		{
			CreateSkillIcon(SkillObjList[j], skillids[j]);


			info = DefaultDataManager.Instance.GetDefaultCardSkillData(skillids[j]);
			
			OnUpdateFrontSkillItem(FrontSkillTFlist[j], info);
		}
	}
	
	//战斗时候显示技能
	
	void OnUpdateFrontSkillInBattle(SUserBattleCardData carddata)
	{
		// Monsters show their skills straight from the battle data, without default placeholders;
		// other battle cards take the normal path.
		if (carddata.MonsterID > 0)
		{
			Transform[] SkillObjList = new Transform[FrontSkillTFlist.Length];
			
			for (int i = 0; i < FrontSkillTFlist.Length; ++i)
			{
				FrontSkillTFlist[i].gameObject.SetActive(false);
				
				SkillObjList[i] = FrontSkillTFlist[i].FindChild("Skill");
				
				SkillObjList[i].gameObject.SetActive(false);
			}
			
			// A null skill array leaves every slot hidden.
			int[] skillarray = carddata.skillArray;


			//怪物就这样显示
			if (skillarray == null) return;

			{

				SCardSkillDefaultData info = null;
				
				for (int j = 0; j < skillarray.Length; ++j)
				{
					if (skillarray[j] > 0)
					{
						FrontSkillTFlist[j].gameObject.SetActive(true);
					}
					
					CreateSkillIcon(SkillObjList[j], skillarray[j]);
					
					info = DefaultDataManager.Instance.GetDefaultCardSkillData(skillarray[j]);
					
					OnUpdateFrontSkillItem(FrontSkillTFlist[j], info);
				}
			}


		}
		else
		{
			OnUpdateFrontSkill(carddata);
		}
	}
	
	void InitSkillIconDefault(Transform skillicon, int index, int skillid)
	{
		if (skillicon == null)
		{
			return;
		}
		
		skillicon.gameObject.SetActive(true);
		
		if (skillid > 0)
		{
			// A locked slot is labelled with the unlock text for this slot index.
			UpdateSkillIcon(skillicon, true, false, ConfigStrings.unLockString[index]);
		}
		else
		{
			UpdateSkillIcon(skillicon, false, true);
		}
	}

	/// <summary>
	/// block and bnone toggle the lock and empty markers, and tip is written to the label.
	/// </summary>
	void UpdateSkillIcon(Transform tf, bool block, bool bnone, string tip = "")
	{
		tf.gameObject.SetActive(true);
		
		UILabel skilllabel = tf.FindChild("SkillLabel").GetComponent<UILabel>();
		
		UISprite lockskill = tf.FindChild("SkillLock").GetComponent<UISprite>();
		
		UISprite noneskill = tf.FindChild("SkillNone").GetComponent<UISprite>();
		
		skilllabel.text = tip;

        lockskill.gameObject.SetActive(block);

        noneskill.gameObject.SetActive(bnone);
	}
	
	void CreateSkillIcon(Transform skillicon, int skillid, ItemIconViewLogic.IconSize size = ItemIconViewLogic.IconSize.size76)
	{
		// Zero means no skill, so the placeholder stays visible.
		if (skillid == 0)
		{
			Debug.LogWarning("Sillid is 0");
			
			return;
		}
		
		GameObject skillObj = ItemIconViewLogic.createIcon(size, ItemIconViewLogic.IconFlags.SkillIcon, null);
		
		ItemIconViewLogic control = skillObj.GetComponent<ItemIconViewLogic>();
		
		control.installSkillDefaultData(skillid);
		
		// The icon becomes a sibling at the placeholder's position, and the placeholder is hidden,
		// so the icon takes its place.
		skillObj.transform.parent = skillicon.parent;
		
		skillObj.transform.localPosition = skillicon.localPosition;
		
		skillObj.transform.localScale = Vector3.one;

        skillicon.gameObject.SetActive(false);
		
		creatNewIconobjList.Add(skillObj);
	}

	public void UpdateRoleInfo(SUserCardData roledata)
	{
		// The call is ignored whenever UTTools.IsClickWithStep(0.3f) returns false.
		if(UTTools.IsClickWithStep(0.3f) == false) return;

        currentCardData = roledata;

        gameObject.SetActive(true);

        InfoBG.gameObject.SetActive(true);

        TitelTF.gameObject.SetActive(true);

        OnUpdateCardRole(currentCardData.CardID);
		
		OnUpdateFrontValues(currentCardData);



		// Exact type check: only SUserBattleCardData itself takes the battle branch, and any other
		// type, subclasses included, is shown as a normal card.
		if (roledata.GetType() == typeof(SUserBattleCardData))
		{
            SUserBattleCardData iteminfo = currentCardData as SUserBattleCardData;
			
			OnUpdateFrontSkillInBattle(iteminfo);
			
			frontValueRect_B.gameObject.SetActive(true);
			
			OnUpdateValueRect_B(frontValueRect_B, iteminfo);
        }
        else
        {
            OnUpdateFrontSkill(currentCardData);

            frontValueRect_N.gameObject.SetActive(true);

            OnUpdateValueRect_N(frontValueRect_N, currentCardData);
        }

        // The panel grows from 0.1 to full size in 0.2 seconds; Clear leaves the scale at 0.1 to
        // match this start.
        TweenScale ts = TweenScale.Begin(ScaleParent.gameObject, 0.2f, Vector3.one);


		ts.from = new Vector3(.1f, .1f, .1f);
		
		ts.to = Vector3.one;



	}
	
	public void UpdateRoleBuff(SCardActor actor)
	{
		OnUpdateBuffState(actor);
	}
	
	public void TutorialShowSkill(int index)
	{
	}

	public void Clear()
	{
		// The role model is owned here and destroyed on close; nulling cardroleObj makes Update
		// and OnClickRole stop using it.
		if(cardroleObj != null)
		{
			Destroy(cardroleObj);
			
			cardroleObj = null;
		}
		
		//非常华丽的消失
		
		ScaleParent.transform.localScale = new Vector3(.1f,.1f,.1f);
		
		InfoBG.gameObject.SetActive(false);
		
		TitelTF.gameObject.SetActive(false);

		buffTf.gameObject.SetActive(false);

		frontValueRect_B.gameObject.SetActive(false);

		frontValueRect_N.gameObject.SetActive(false);
		
		if(creatNewIconobjList.Count > 0)
		{
			foreach(GameObject obj in creatNewIconobjList)
			{
				Destroy(obj);
			}
			
			creatNewIconobjList.Clear();
		}

        gameObject.SetActive(false);
	}

	/// <summary>
	/// Null skill data hides the slot; otherwise the description, the "Lv." level and the name in
	/// black are filled in.
	/// </summary>
	void OnUpdateFrontSkillItem(Transform tf, SCardSkillDefaultData data)
	{
		tf.gameObject.SetActive(true);

		if (data == null)
		{
			tf.gameObject.SetActive(false);
			
			return;
		}
		
		UILabel deslabel = tf.FindChild("DesLabel").GetComponent<UILabel>();
		
		deslabel.text = data.Description;
		
		UILabel lvlabel = tf.FindChild("LvLabel").GetComponent<UILabel>();
		
		lvlabel.text = "Lv." + data.skillLevel;
		
		UILabel namelabel = tf.FindChild("NameLabel").GetComponent<UILabel>();
		
		namelabel.text = UTTools.GetColorString(data.SkillName, Color.black);
	}
	
	public void OnBGClick()
	{
		Clear();
		
		if(closeCallback != null)
		{
			closeCallback();
		}
	}
	
	public void SetActive(bool bactive)
	{
		gameObject.SetActive(bactive);
	}

	/// <summary>
	/// Returns the world position of the stand-position sprite.
	/// </summary>
	public Vector3 GetAttackInfoPos()
	{
		return cardStandPosSprite.transform.position;
	}
	
	//skill1 就是第一个技能
	public Vector3 GetSkill1Pos()
	{
		Vector3 resPos = Vector3.zero;
		
		// Returns the position of the first slot's placeholder, or zero with an error log when the
		// slots are not set up, for example before Init.
		if(FrontSkillTFlist != null && FrontSkillTFlist.Length > 0)
		{
			resPos = FrontSkillTFlist[0].FindChild("Skill").transform.position;
		}
		else
		{
			Debug.LogError("Wrong with FrontskillTf");
		}
		
		return resPos;
	}
}
