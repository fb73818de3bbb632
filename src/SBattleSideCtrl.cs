/*
 * Groups one battle side's UI: player panel, hand-card container, drag panel, round counter and
 * summon select view. Init finds them among the children and initializes them; the player panel
 * and card container are dereferenced directly, while the round and summon views are optional.
 * Adding and removing cards wires each card to the container and the drag target. Skill-select
 * mode pulses the player's halo and shows a lazily created effect, which Clear destroys.
 */
using UnityEngine;

public class SBattleSideCtrl:MonoBehaviour
{
	private SBattlePlayerUIView playerUIView;
	private SBattleCardsContainer cardsContainer;
	private Transform dragPanelBackGround;
	private SRoundUIView roundUIView;
	private SSummonSelectView summonSelectView;
	private GameObject skillSelectEffect;

	public SBattlePlayerUIView GetPlayerUI()
	{
		return this.playerUIView;
	}

	public SBattleCardsContainer GetContainer()
	{
		return this.cardsContainer;
	}

	public void Init()
	{
		playerUIView = transform.GetComponentInChildren<SBattlePlayerUIView>();
		playerUIView.Init();
		dragPanelBackGround = transform.FindChild("DragPanel");
		cardsContainer = transform.GetComponentInChildren<SBattleCardsContainer>();
		cardsContainer.InitAnchors();
		roundUIView = transform.GetComponentInChildren<SRoundUIView>();

		if(roundUIView != null)
		{
			roundUIView.Init();
		}

		summonSelectView = transform.GetComponentInChildren<SSummonSelectView>();

		if(summonSelectView != null)
		{
			summonSelectView.Init();
		}
	}

	public void Clear()
	{
		if(skillSelectEffect != null)
		{
			GameObject.Destroy(skillSelectEffect);
		}
	}

	public void UpdateViewByPlayer(enumBSide side, SBattlePlayerData playerdata)
	{
		if(playerUIView != null)
		{
			playerUIView.UpdateViewByPlayer(side, playerdata);
		}
	}

	public void UpdateRoundIndex(int index)
	{
		if(roundUIView != null)
		{

			roundUIView.UpdateToIndex(index, 20);
		}
	}

	public void AddCardToHand(SCardActorView cardview)
	{
		if(cardsContainer != null)
		{
			cardsContainer.AddCard(cardview);
			cardview.SetContainer(cardsContainer);

			if(dragPanelBackGround != null)
			{
				// Cards get the drag panel as their drag target only when a "DragPanel" child
				// exists.
				cardview.SetDragTargetTransform(dragPanelBackGround);
			}
		}
	}

	public void RemoveCardFromHand(SCardActorView cardview)
	{
		// The card is disabled only when the container reports that it actually held and removed
		// it.
		if(cardsContainer != null && cardsContainer.RemoveCard(cardview))
		{
			cardview.SetCardViewDisable();
		}
	}

	/// <summary>
	/// iTween invokes the completion method by name on this gameObject.
	/// </summary>
	private void RotateUIObject(GameObject rotateObj, Vector3 rotate, string endmethod, float time)
	{
		iTween.RotateTo(rotateObj, iTween.Hash(new object[]
		{
			"rotation", rotate,
			"time", time,
			"oncompletetarget", gameObject,
			"oncomplete", endmethod
		}));
	}

	public void ChangeToSkillSelect()
	{
		playerUIView.StartWaitingSummon();

		if(skillSelectEffect == null)
		{
			// Created once and reused. It is placed at the player panel's world position only when
			// created.
			skillSelectEffect = ResourceSystem.InitFromLoadLocal("BattleItems/xiaoyuzhoufix", typeof(GameObject)) as GameObject;
			NGUITools.SetLayer(skillSelectEffect, LayerMask.NameToLayer("EffectFront"));
			skillSelectEffect.transform.position = this.playerUIView.transform.position;
		}

		skillSelectEffect.SetActive(true);
	}

	/// <summary>
	/// Swaps the visible panel while the head is edge-on: the summon head starts at 90° and turns
	/// to 180°.
	/// </summary>
	private void OnHalfRotateToSkill()
	{
		this.playerUIView.SetUIShow(false);
		this.summonSelectView.gameObject.SetActive(true);
		UISprite curvePT = this.summonSelectView.GetSummonHeadSprite();
		curvePT.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		this.RotateUIObject(curvePT.gameObject, new Vector3(0f, 180f, 0f), "OnSkillMode", 0.5f);
	}

	private void OnSkillMode()
	{
	}

	public void ChangeToPlayerFace()
	{
		playerUIView.StopWaitingSummon();

		if(skillSelectEffect != null)
		{
			skillSelectEffect.SetActive(false);
		}
	}

	/// <summary>
	/// Mirrors OnHalfRotateToSkill in the other direction, restoring the player panel and turning
	/// its head from 90° to 180°.
	/// </summary>
	private void OnHalfRotateToPlayer()
	{
		this.summonSelectView.SetSummonSelect(false);
		this.playerUIView.SetUIShow(true);
		UICircleTexture curveCT = this.playerUIView.GetPlayerHeadSprite();
		curveCT.transform.localEulerAngles = new Vector3(0f, 90f, 0f);
		this.RotateUIObject(curveCT.gameObject, new Vector3(0f, 180f, 0f), "OnPlayerMode", 0.5f);
	}

	private void OnPlayerMode()
	{
	}
}
