/*
 * Drives a bar of three battle buttons, each a normal button paired with a disabled twin found by
 * name under this view. Init wires the normal buttons' clicks to the battle controller singleton
 * (set card, speed cycling, auto) and starts with every button hidden. Callers supply lock values
 * through UpdateBtnLockInfo and speed multipliers through UpdateSpeedShift. SetAllBtns then shows
 * either the normal button or its disabled twin for each slot.
 */
using System;
using UnityEngine;
public class SBottomBtnView : SUIView
{
	private UISprite selectCardSprite;

	private UILabel selectLabel;

	private UILabel autoSpeedLabel;

	private int speedCount;

	private int[] currentShift;

	/// <summary>
	/// Per-slot lock value, indexed by the button enum cast to int; any value above zero counts as
	/// locked.
	/// </summary>
	private int[] btnlockInfo = new int[3];

	private UIButton[] battleBtn = new UIButton[3];

	private UIButton[] disableBattleBtn = new UIButton[3];

	public override void Init()
	{
		// Slot 0 is the set-card button; its child sprite and label are changed later by
		// UpdateSetCardShow.
		Transform transform = UTTools.DeepChildSearch(base.transform, "Button0");
		this.battleBtn[0] = transform.GetComponent<UIButton>();
		this.selectCardSprite = transform.FindChild("Sprite").GetComponent<UISprite>();
		this.selectCardSprite.gameObject.SetActive(false);
		this.selectLabel = transform.FindChild("ButtonLabel").GetComponent<UILabel>();
		EventDelegate.Add(this.battleBtn[0].onClick, delegate
		{
			this.OnSetCard();
		});
		this.disableBattleBtn[0] = UTTools.DeepChildSearch(base.transform, "Button0_0").GetComponent<UIButton>();
		EventDelegate.Add(this.disableBattleBtn[0].onClick, delegate
		{
			this.OnDisableSetCard();
		});
		Transform transform2 = UTTools.DeepChildSearch(base.transform, "Button1");
		this.battleBtn[1] = transform2.GetComponent<UIButton>();
		this.autoSpeedLabel = transform2.FindChild("ButtonLabel").GetComponent<UILabel>();
		// This changes nothing unless UpdateSpeedShift has already supplied multipliers, because
		// UpdateSpeedLabel returns when currentShift is null.
		this.UpdateSpeedLabel(0);
		EventDelegate.Add(this.battleBtn[1].onClick, delegate
		{
			this.OnAccelerate();
		});
		this.disableBattleBtn[1] = UTTools.DeepChildSearch(base.transform, "Button1_1").GetComponent<UIButton>();
		EventDelegate.Add(this.disableBattleBtn[1].onClick, delegate
		{
			this.OnDisableAccelerate();
		});
		Transform transform3 = UTTools.DeepChildSearch(base.transform, "Button2");
		this.battleBtn[2] = transform3.GetComponent<UIButton>();
		EventDelegate.Add(this.battleBtn[2].onClick, delegate
		{
			this.OnAuto();
		});
		this.disableBattleBtn[2] = UTTools.DeepChildSearch(base.transform, "Button2_2").GetComponent<UIButton>();
		EventDelegate.Add(this.disableBattleBtn[2].onClick, delegate
		{
			this.OnDiableAuto();
		});
		// Every button starts hidden; SetAllBtns(true) is what reveals them.
		this.SetAllNormalBtn(false);
		this.SetAllDisableBtn(false);
	}

	private void OnSetCard()
	{
		Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_SetCard();
	}

	private void OnDisableSetCard()
	{
	}

	private void OnAccelerate()
	{
		if (this.currentShift == null)
		{
			return;
		}
		// With a single multiplier the index cannot advance, so a tip is shown instead,
		// rate-limited by IsClickWithStep.
		if (this.currentShift.Length == 1 && UTTools.IsClickWithStep(3f))
		{
			UTTools.TipsModel("可以通过提高VIP等级提高加速倍速");
		}
		// Cycles the index with wrap-around: for {1, 2, 4} with speedCount 2, the next index is 0
		// and the speed becomes 1.
		this.speedCount = (this.speedCount + 1) % this.currentShift.Length;
		float num = (float)(1 * this.currentShift[this.speedCount]);
		Singleton<SNormalBattleController>.GetInstance().GetBattleController().CurTimeSpeed = num;
		// The controller's CurTimeSpeed and the engine time scale are set to the same value.
		UTTools.SetTimeScale(num);
		this.UpdateSpeedLabel(this.speedCount);
	}

	private void OnDisableAccelerate()
	{
	}

	private void OnAuto()
	{
		Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_Auto();
	}

	private void OnDiableAuto()
	{
		// The tip appears only when the auto slot's lock value is above zero; otherwise a click on
		// the disabled twin does nothing.
		if (this.IsBtnLock(enumBattleBtn.BB_Auto) <= 0)
		{
			return;
		}
		if (UTTools.IsClickWithStep(1f))
		{
			UTTools.TipsModel("尚未通关，无法自动战斗");
		}
	}

	private void UpdateSpeedLabel(int shiftindex)
	{
		if (this.autoSpeedLabel == null || shiftindex < 0 || this.currentShift == null || shiftindex > this.currentShift.Length)
		{
			return;
		}
		// Shows the multiplier with an "x" prefix, so 2 becomes "x2".
		this.autoSpeedLabel.text = "x" + this.currentShift[shiftindex];
	}

	public void UpdateBtnLockInfo(enumBattleBtn btn, int lockint)
	{
		this.btnlockInfo[(int)btn] = lockint;
	}

	public void UpdateSpeedShift(int[] shift)
	{
		this.currentShift = shift;
	}

	public int IsBtnLock(enumBattleBtn btn)
	{
		return this.btnlockInfo[(int)btn];
	}

	public void SetBtnActive(enumBattleBtn btn, bool bactive)
	{
		this.battleBtn[(int)btn].gameObject.SetActive(bactive);
		// Exactly one of the pair is visible after this call.
		this.disableBattleBtn[(int)btn].gameObject.SetActive(!bactive);
	}

	public void UpdateSetCardShow(bool bSet)
	{
		// Does nothing while the set-card button is inactive, so a hidden slot 0 keeps its current
		// sprite and label.
		if (!this.battleBtn[0].gameObject.activeInHierarchy)
		{
			return;
		}
		this.selectCardSprite.gameObject.SetActive(bSet);
		this.selectLabel.text = ((!bSet) ? "回合结束" : "    出击");
	}

	public void SetAllBtns(bool bactive)
	{
		// Both sets are hidden first, so SetAllBtns(false) leaves everything hidden.
		this.SetAllNormalBtn(false);
		this.SetAllDisableBtn(false);
		if (bactive)
		{
			// Relies on the enum values matching indexes 0 to 2 of the three-slot arrays.
			foreach (enumBattleBtn enumBattleBtn in Enum.GetValues(typeof(enumBattleBtn)))
			{
				if (this.IsBtnLock(enumBattleBtn) > 0)
				{
					this.SetBtnActive(enumBattleBtn, false);
					// A locked slot shows its disabled twin and also turns off the normal button's
					// UIButton component.
					this.battleBtn[(int)enumBattleBtn].enabled = false;
				}
				else
				{
					this.SetBtnActive(enumBattleBtn, bactive);
					this.battleBtn[(int)enumBattleBtn].enabled = true;
				}
			}
			// Puts slot 0 back to its unselected look once the bar is shown.
			this.UpdateSetCardShow(false);
		}
	}

	public void SetAllNormalBtn(bool bactive)
	{
		for (int i = 0; i < 3; i++)
		{
			this.battleBtn[i].gameObject.SetActive(bactive);
		}
	}

	public void SetAllDisableBtn(bool bactive)
	{
		for (int i = 0; i < 3; i++)
		{
			this.disableBattleBtn[i].gameObject.SetActive(bactive);
		}
	}

	public Transform GetBtnTransform(enumBattleBtn btn)
	{
		return this.battleBtn[(int)btn].gameObject.transform;
	}
}
