/*
 * Shows one side's player panel: level, head image, HP and energy bars, and a summon halo button.
 * Init finds the widgets by name and hides both head widgets. UpdateViewByPlayer then shows a
 * downloaded texture when UserID is nonzero, or an NPC atlas sprite otherwise. Bar changes are
 * iTween value tweens that call private fill methods by name. Head flips rotate to 90°, swap the
 * image in the completion callback, then rotate on to 180°.
 */
using UnityEngine;

public class SBattlePlayerUIView:MonoBehaviour
{
	private enumBSide battleSide;
	private UILabel PlayerNameLabel;
	private UISprite PlayerHpSprite;
	private UISprite PlayerEnergySprite;
	private UILabel PlayerHpLabel;
	private UILabel playerLvLabel;
	private UICircleTexture PlayerHeadSprit;
	private UITexture PlayerHeadTex;
	private UISprite SummonSelectHalo;
	private UIButton SummonBtn;
	private HeadHitEffect headhiteffect;
	private UIAtlas headAtlas;
	private string headSpritName;
	/// <summary>
	/// Bars map a ratio of 0..1 onto a fill of 0.5..1.0, i.e. fill = 0.5 + ratio × 0.5.
	/// </summary>
	private float defaulAmount = 0.5f;
	private int summonID = -1;

	public void Init()
	{
		this.PlayerHpSprite = UTTools.DeepChildSearch(transform, "HpFillSprit").gameObject.GetComponent<UISprite>();
		this.PlayerEnergySprite = UTTools.DeepChildSearch(transform, "EnergyFillSprit").gameObject.GetComponent<UISprite>();

		this.PlayerHpLabel = UTTools.DeepChildSearch(transform, "HpValue").gameObject.GetComponent<UILabel>();

		this.playerLvLabel = UTTools.DeepChildSearch(transform, "LVLabel").gameObject.GetComponent<UILabel>();

		this.headhiteffect = UTTools.DeepChildSearch(transform, "HeadEffect").GetComponent<HeadHitEffect>();

		Transform curveT = UTTools.DeepChildSearch(transform, "HeadSprite");

		if(curveT != null)
		{
			this.PlayerHeadSprit = curveT.GetComponent<UICircleTexture>();
			// The starting atlas and sprite name are saved so Clear and OnFaceHalfRotate can
			// restore the head.
			this.headAtlas = this.PlayerHeadSprit.atlas;
			this.headSpritName = this.PlayerHeadSprit.spriteName;
			this.PlayerHeadSprit.gameObject.SetActive(false);
		}

		Transform headTF = UTTools.DeepChildSearch(transform, "HeadTex");

		if(headTF != null)
		{
			this.PlayerHeadTex = headTF.GetComponent<UITexture>();
			this.PlayerHeadTex.gameObject.SetActive(false);
		}
		else
		{
			Debug.LogError("can nto find heat!!!!!!");
		}

		Transform skillTF = UTTools.DeepChildSearch(transform, "SummonSelect");

		if(skillTF != null)
		{
			this.SummonSelectHalo = skillTF.GetComponent<UISprite>();
			this.SummonSelectHalo.gameObject.SetActive(false);
			this.SummonBtn = skillTF.GetComponent<UIButton>();
			EventDelegate.Add(SummonBtn.onClick, new EventDelegate.Callback(OnClickNpcSummonSkill));
		}
	}


	public UICircleTexture GetPlayerHeadSprite()
	{
		return this.PlayerHeadSprit;
	}

	public Transform GetPlayerHeadTransform()
	{
		if(this.PlayerHeadTex != null)
		{
			return this.PlayerHeadTex.transform;
		}

		if(this.PlayerHeadSprit != null)
		{
			return this.PlayerHeadSprit.transform;
		}

		return null;
	}

	public void SetUIShow(bool bshow)
	{
		gameObject.SetActive(bshow);
	}

	public void UpdateViewByPlayer(enumBSide side, SBattlePlayerData playerdata)
	{
		//as for today Side no mean
		if(this.playerLvLabel != null)
		{
			this.playerLvLabel.text = playerdata.Level.ToString();
		}

		if(playerdata.UserID != 0) //use SDK picture
		{
			if(this.PlayerHeadTex != null)
			{
				this.PlayerHeadTex.gameObject.SetActive(true);
			}

			DefaultDataManager.Instance.UpdateTencentHeadTex(playerdata.picture100, this.PlayerHeadTex, playerdata.picture40);
			// With headAtlas cleared, a later Clear or OnFaceHalfRotate assigns a null atlas to
			// the head sprite.
			this.headAtlas = null;
		}
		else//use NPCID
		{
			this.headAtlas = DefaultDataManager.Instance.GetDynamicAtlas("NPCHeadIcon", playerdata.AvataID.ToString());

			if(this.PlayerHeadTex != null)
			{
				this.PlayerHeadTex.gameObject.SetActive(false);
			}

			if(this.headAtlas != null)
			{
				this.headSpritName = playerdata.AvataID.ToString();
				this.PlayerHeadSprit.atlas = this.headAtlas; //if local NPC
				this.PlayerHeadSprit.spriteName = playerdata.AvataID.ToString();
				this.PlayerHeadSprit.gameObject.SetActive(true);
			}
		}

		this.UpdatePlayerHP(playerdata.Hp, playerdata.MaxHp);
		this.UpdatePlayerEnergy(playerdata.playerSkilldata.energy, playerdata.playerSkilldata.maxEnergy);
	}

	/// <summary>
	/// Example: 30 of 100 HP gives ratio 0.3 and target fill 0.65. From a fill of 1.0 the tween
	/// lasts |0.65 − 1.0| / 0.5 = 0.7 s, which is returned. The number turns red below 20%. Float
	/// division means maxhp 0 gives infinity or NaN instead of throwing.
	/// </summary>
	public float UpdatePlayerHP(int curenthp, int maxhp)
	{
		if(this.PlayerHpSprite != null && this.PlayerHpLabel != null)
		{
			float curveP = (float)curenthp / (float)maxhp;
			string curveStr1 = UTTools.GetColorString(curenthp.ToString(), (curveP < 0.2F) ? Color.red : Color.white);
			string curveStr2 = UTTools.GetColorString("/" + maxhp.ToString(), Color.white);
			this.PlayerHpLabel.text = curveStr1 + curveStr2;
			float curveF = this.PlayerHpSprite.fillAmount;
			float curveX = this.defaulAmount + curveP * 0.5F;
			float curveY = Mathf.Abs(curveX - curveF) / 0.5F;

			// The "onupdate" string must match the private method name; iTween invokes it on this
			// gameObject each step.
			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from", curveF,
				"to", curveX,
				"easetype", iTween.EaseType.linear,
				"onupdate", "OnHpFillAmountChange",
				"time", curveY
			}));
			return curveY;
		}
		return 0.0F;
	}

	/// <summary>
	/// Same mapping and timing as UpdatePlayerHP, without a label; returns the tween duration, or 0
	/// when the bar is missing.
	/// </summary>
	public float UpdatePlayerEnergy(int currentEnergy, int maxEnergy)
	{
		if(this.PlayerEnergySprite != null)
		{
			float float2 = (float)currentEnergy / (float)maxEnergy;
			float fillAmount = this.PlayerEnergySprite.fillAmount;
			float FillAmountEnergy = this.defaulAmount + float2 * 0.5F;
			float time = Mathf.Abs(FillAmountEnergy - fillAmount) / 0.5F;

			iTween.ValueTo(base.gameObject, iTween.Hash(new object[]
			{
				"from", fillAmount,
				"to", FillAmountEnergy,
				"easetype", iTween.EaseType.linear,
				"onupdate", "OnEnergyFillAmountChange",
				"time", time
			}));
			return time;
		}
		return 0.0F;
	}

	public void OnClickNpcSummonSkill()
	{
		StopWaitingSummon();
		Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_SkillSelect();
	}

	private void OnHpFillAmountChange(float value)
	{
		PlayerHpSprite.fillAmount = value;
	}

	private void OnEnergyFillAmountChange(float value)
	{
		PlayerEnergySprite.fillAmount = value;
	}

	public void ChangeHeadSprite(int type, int id)
	{
		UIAtlas curveAL = DefaultDataManager.Instance.GetHeadIconAtlas(type, id);

		if(curveAL != null)
		{
			PlayerHeadSprit.atlas = curveAL;
			PlayerHeadSprit.spriteName = id.ToString();
		}
	}

	/// <summary>
	/// iTween calls the named completion method on this gameObject when the rotation ends.
	/// </summary>
	private void RotateHeadSprite(Vector3 rotate, string endmethod, float time)
	{
		iTween.RotateTo(PlayerHeadSprit.gameObject, iTween.Hash(new object[]
		{
			"rotation", rotate,
			"time", time,
			"oncompletetarget", base.gameObject,
			"oncomplete", endmethod
		}));
	}

	/// <summary>
	/// Runs when the head is edge-on at 90°, so the swap to the summon icon (type 1) is hidden
	/// before the turn continues to 180°.
	/// </summary>
	private void OnHalfRotate()
	{
		this.ChangeHeadSprite(1, this.summonID);
		this.RotateHeadSprite(new Vector3(0F, 180F, 0F), "OnEndRotate", 0.5F);
		Debug.LogWarning("on half rotate!!!");
	}

	private void OnFaceHalfRotate()
	{
		this.PlayerHeadSprit.atlas = this.headAtlas;
		this.PlayerHeadSprit.spriteName = this.headSpritName;
		this.RotateHeadSprite(new Vector3(0F, 180F, 0F), "OnEndRotate", 0.5F);
	}

	private void OnEndRotate()
	{
	}

	private void OnEndFaceRotate()
	{
		Debug.LogError("return normal!!");
	}

	/// <summary>
	/// summonID is read in OnHalfRotate after the 0.5 s tween, so setting it just after starting
	/// the tween still takes effect.
	/// </summary>
	public void ChangeToSummonSelect(int id)
	{
		this.RotateHeadSprite(new Vector3(0F, 90F, 0F), "OnHalfRotate", 0.5F);
		this.summonID = id;
		this.SummonSelectHalo.gameObject.SetActive(true);
	}

	public void ChangeToPlayerFace()
	{
		this.StopWaitingSummon();
		this.RotateHeadSprite(new Vector3(0F, 90F, 0F), "OnFaceHalfRotate", 0.5F);
		this.SummonSelectHalo.gameObject.SetActive(false);
	}

	public void StartWaitingSummon()
	{
		if(this.SummonSelectHalo == null)
		{
			return;
		}

		this.SummonSelectHalo.gameObject.SetActive(true);
		// Requires a TweenColor on the halo object; the pulse fades alpha from 0 to 1 and back
		// over one second each way.
		TweenColor curveTC = this.SummonSelectHalo.gameObject.GetComponent<TweenColor>();
		curveTC.Play(true);
		curveTC.duration = 1.0F;
		curveTC.from = new Color(1f, 1f, 1f, 0f);
		curveTC.to = new Color(1f, 1f, 1f, 1f);
		curveTC.style = UITweener.Style.PingPong;
	}

	public void StopWaitingSummon()
	{
		if(this.SummonSelectHalo == null)
		{
			return;
		}

		TweenColor curveTC = this.SummonSelectHalo.gameObject.GetComponent<TweenColor>();

		if(curveTC != null)
		{
			curveTC.enabled = false;
			this.SummonSelectHalo.color = Color.white;
		}

		this.SummonSelectHalo.gameObject.SetActive(false);
	}

	public float DoHeadEffect()
	{
		this.headhiteffect.DoEffect();
		// Any running shake on this object is stopped first, so repeated hits restart rather than
		// stack. The returned 0.3 matches the shake length.
		iTween.Stop(base.gameObject, "shake");
		iTween.ShakePosition(base.gameObject, new Vector3(0.2F, 0.1F, 0F), 0.3F);
		return 0.3F;
	}

	/// <summary>
	/// Restores the head saved in Init or last set by UpdateViewByPlayer.
	/// </summary>
	public void Clear()
	{
		PlayerHeadSprit.atlas = this.headAtlas;
		PlayerHeadSprit.spriteName = this.headSpritName;

		if(SummonSelectHalo != null)
		{
			SummonSelectHalo.gameObject.SetActive(false);
		}

		if(PlayerNameLabel != null)
		{
			PlayerNameLabel.text = string.Empty;
		}
	}
}
