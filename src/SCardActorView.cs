/*
 * Drives one card in the battle hand. Init finds the child sprites and labels, builds the card
 * icon and attaches an SBattleCardDragItem that sends press and drag events back to the OnDrag
 * methods. The wait value set through UpdateWait controls the cover and counter, and a card that
 * can be dragged is highlighted and lifted. Dragging moves the card under the drag parent, takes
 * it out of its container and reports to the battle controller and background view. On release the
 * background view either accepts the card, which is then hidden, or the card goes back to the
 * container. SetContainer and SetDragTargetTransform must be called before dragging can start or
 * end.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class SCardActorView : MonoBehaviour
{
	UISprite OutLineSprite;
	UISprite OutCoverSprite;
	UILabel cardWaitLabel;
	UILabel cardDebugLabel;

	private string cardactorID;
    private Transform iconParent;
    private GameObject iconItem;
	/// <summary>
	/// Slot of this card in its container; -1 means it is not in the container.
	/// </summary>
	private int cardIndex = -1;
	private int currentWait;

	/// <summary>
	/// Both locks start set, so the card can't be dragged or clicked until SetLock clears them.
	/// </summary>
	private bool dragLock = true;
	private bool clickLock = true;
	/// <summary>
	/// Set when a drag starts and cleared on release, so a press that turned into a drag is not
	/// also treated as a click.
	/// </summary>
	private bool haveDraged;

	SBattleCardDragItem cardDragItem; 

	protected Transform mTrans;
	/// <summary>
	/// Resting y of the card, recorded only by a non-animated MoveToPos and used by On_PrepareMove
	/// as the base for the lift.
	/// </summary>
	private float defaultHeight;

	private SBattleCardsContainer container;

	private Transform dragParent;

	private SBattleBGView bgview;

	public void Init(SUserBattleCardData data)
	{
        // All four child names must exist under this transform, or FindChild returns null and the
        // GetComponent calls fail.
        iconParent = transform.FindChild("IconParent");
		OutLineSprite = transform.FindChild("CardOutline").GetComponent<UISprite>();
		OutLineSprite.gameObject.SetActive (false);

		OutCoverSprite = transform.FindChild("CardCover").GetComponent<UISprite>();
		OutCoverSprite.gameObject.SetActive (false);

		cardWaitLabel = transform.FindChild("CardWaitLabel").GetComponent<UILabel>();
		cardDebugLabel = transform.FindChild("CardDebug").GetComponent<UILabel>(); 
		cardDebugLabel.gameObject.SetActive(false);

        iconItem = CreateIcon(data);

		// The drag item sits on the icon rather than on this object, so input on the icon reaches
		// this view through InitCardView.
		cardDragItem = iconItem.AddComponent<SBattleCardDragItem>();
		cardDragItem.InitCardView(this);

		cardactorID = data.RoleUStrID; 
	}

    private GameObject CreateIcon(SUserCardData data)
    {
        // Creates a 104-size item icon, moves it onto the parent's layer so the same camera draws
        // it, and centres it at unit scale under IconParent.
        GameObject icon = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, ItemIconViewLogic.CREATE_TYPE.ItemIcon, null);
        NGUITools.SetLayer(icon, iconParent.gameObject.layer);

        ItemIconViewLogic item = icon.GetComponent<ItemIconViewLogic>();

        item.installUserCard(data);

        icon.transform.parent = iconParent;
        icon.transform.localPosition = Vector3.zero;
        icon.transform.localScale = Vector3.one;

        return icon;
    }

	public string GetActorID()
	{
		return cardactorID;
	}


	public void SetSelected(bool bselect)
	{
        OutLineSprite.gameObject.SetActive(bselect);
	}

	public void SetCovered(bool bcover)
	{
        OutCoverSprite.gameObject.SetActive(bcover);
	}

	public void DebugLogOut(string str)
	{
		if (cardDebugLabel != null)
		{
			cardDebugLabel.gameObject.SetActive(true);
			cardDebugLabel.text = str;
		}

	}

	/// <summary>
	/// Stores the wait even when the label is missing. A non-zero wait shows the count and covers
	/// the card, and zero hides both. A card that can then be dragged is highlighted and lifted.
	/// </summary>
	public void UpdateWait(int waitvalue)
	{
		SetWait(waitvalue);

		if (cardWaitLabel != null)
		{
			if (waitvalue != 0)
			{
				cardWaitLabel.gameObject.SetActive(true);
				cardWaitLabel.text = waitvalue.ToString();
				SetCovered(true);
			}
			else
			{	
				cardWaitLabel.gameObject.SetActive(false);
				SetCovered(false);
			}
		}

		if (CanDrag())
		{
			// 鎵€宸蹭笅椋炴満
			SetSelected(true);
			On_PrepareMove();

		}
	}

	void SetWait(int waitvalue)
	{
		currentWait =waitvalue;

	}

	public int GetCurrentWait()
	{
		return currentWait;
	}

	/// <summary>
	/// Caches the Transform lookup on first use.
	/// </summary>
	public Transform cachedTransform
	{
		get
		{
			if (mTrans == null)
				mTrans = transform;
			return mTrans;
		}
	}

	public void SetContainer(SBattleCardsContainer sc)
	{
		container = sc;
	}

	public void SetDragTargetTransform(Transform parent)
	{
		dragParent = parent;
	}

	public SBattleCardDragItem GetDragCardItem()
	{
		return cardDragItem; 
	}

	/// <summary>
	/// Fetches the background view from the battle controller once and reuses it after that.
	/// </summary>
	public SBattleBGView GetBGView()
	{
		if (bgview == null)
		{
			bgview = Singleton<SNormalBattleController>.GetInstance().GetBattleController().GetBGView();
		}
		return bgview;
	}

	public int GetDargIndex()
	{
		return cardIndex;
	}

	public void UpdateDragIndex(int index)
	{
		cardIndex = index;
	}

	/// <summary>
	/// Calls UpdateWait again so the highlight and lift are applied at once under the new drag
	/// lock.
	/// </summary>
	public void SetLock(bool bdrag,bool bclick)
	{
		dragLock = bdrag;
		clickLock = bclick;

		//hostcard鐘舵€佷細褰卞搷棰勫厛
		UpdateWait(currentWait);

	}

	public void UpdateContainer(SBattleCardsContainer container)
	{
		SetContainer(container);
	}

	// drag operation
	/// //////////////////////////////////////////////////////////

	// 鍒ゆ柇鏄惁鍙互鎷栧姩
	public bool CanDrag(bool checkSelf = true)
	{
		// Only one card can be dragged at a time: the check passes when no drag is active or when
		// the active drag is this card.
		string currentDrag = Singleton<SNormalBattleController>.GetInstance().GetBattleController().GetCurrentDragID();
		bool bIDCheck = currentDrag == string.Empty || currentDrag == GetActorID();


		// Needs an ID containing "atk", zero wait and no drag lock. With checkSelf false the
		// current-drag check is skipped.
		return cardactorID.Contains("atk") && GetCurrentWait() == 0 && !dragLock && (checkSelf ? bIDCheck : true ); 
	}

	// 鍒ゆ柇鏄惁鍙互鐐瑰嚮
	public bool CanClick()
	{
		return cardactorID.Contains("atk") && !clickLock;
	}

	// 鎷栧姩鐩稿叧鍙戣捣
	public void OnDragPress(bool isPressed)
	{
		// A release with no drag in between counts as a click, if clicks are allowed.
		if(!isPressed)
		{
			if(!haveDraged && CanClick())
			{
				Singleton<SNormalBattleController>.GetInstance().GetBattleController().OnClickCardActorView(GetActorID());
			}
			haveDraged = false;
		}
	}

	// 鎷栭殑鍣ㄥ瓙鍒楄〃鍙戠敓鎷栧姩
	public void OnDragMove(Vector3 delta)
	{
		if (CanDrag(true))
		{
			SetDelata(delta);
			// 閫氱煡鎻掑叆
			GetBGView().OnDragCard(GetActorID()); 
		}

	}

	// 鎶婂崱鐗囨斁鍒版嫋鎷[閲?
	public void OnDragStart()
	{
		// Without a container the drag does not start, and OnDragEnd returns early for the same
		// reason.
		if (CanDrag(true) && container != null)
		{

			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}

			haveDraged = true;
			ChangeCardParent(dragParent);
			// Applies the press offset from the drag item at once, so the card doesn't lag behind
			// the pointer after reparenting.
			SetDelata(GetDragCardItem().GetPressDelta());

			// 濡傛灉鏄壊骞叉媺鍙栧崱鐗?
			if (GetDargIndex() > -1)
			{
				container.RemoveCard(this);
			}

			Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_CardDragBegin(GetActorID());

		}

	}

	// 鎶婂崱鐗囨斁鍒板鍣ㄤ腑, 濡傛灉鎷栨嫿鎴愬姛锛屽紑濮嬫搷浣?
	public void OnDragEnd()
	{
		if (!CanDrag(true) || container == null)
			return;

		// The background view decides whether the drop succeeded. On success the card is hidden;
		// otherwise it is shown again and returned to the container.
		if (GetBGView().OnReleaseCard(GetActorID()))
		{
			SetCardViewDisable();
		}
		else
		{
			gameObject.SetActive(true);
			container.ReturnCard(this);
		}

		Singleton<SNormalBattleController>.GetInstance().GetBattleController().On_CardDragEnd(GetActorID());

	}

	/// <summary>
	/// Clears the slot index first so that the container's index recount leaves this card out, then
	/// hides it.
	/// </summary>
	public void SetCardViewDisable()
	{


		// 鏀惧畬鍏堢簿鐏靛崱鐗?
		UpdateDragIndex(-1);

		// battle controler List
		if (container != null)
		{
			container.UpdateDargIndexInContainer();
		}

		gameObject.SetActive(false);
	}

	/// <summary>
	/// Whatever its state before, the card ends up active with unit local scale under the new
	/// parent.
	/// </summary>
	public void ChangeCardParent(Transform parent)
	{
		gameObject.SetActive(false);
		cachedTransform.parent = parent;
		cachedTransform.transform.localScale = Vector3.one;
		gameObject.SetActive(true);

	}

	public void SetDelata(Vector3 delta)
	{
		// Adds the delta to the local position, relative to the current parent.
		cachedTransform.localPosition += delta;
	}
	/// ///////////////////////////////////////////////////////////////////////。

	void ReturnToContainer()
	{
		ChangeCardParent(container.transform);

		// Passing false skips the current-drag check, so the card can be lifted again while it is
		// itself the active drag.
		if (CanDrag(false))
		{
			On_PrepareMove();
		}
	}

	public void On_PrepareMove()
	{
		Vector3 pos = cachedTransform.transform.localPosition;
		// The lift is taken from the stored resting height, not the current y, so repeated calls
		// don't stack: a resting height of 0 always gives y 20.
		Vector3 newpos = new Vector3(pos.x, defaultHeight, pos.z) + new Vector3(0, 20, 0); 

		MoveToPos(newpos, true);


	}

	public void FromBattleRetun() 
	{
		container.AddCard(this); 
	}

	public void MoveToPos(Vector3 locpos, bool isDynamic = false,float delaytime = 0.0f, String method = null)
	{
		if (isDynamic)
		{
			// Stops any running tween first so two moves never run at once. The move is a linear
			// 0.3 second tween in local space, starting after delaytime and optionally sending the
			// oncomplete message named by method.
			iTween.Stop(this.gameObject);

			if (method == null)
			{
				iTween.MoveTo(this.gameObject, 
				              iTween.Hash("delay",delaytime,"position", locpos, "time", 0.3f, "easetype", iTween.EaseType.linear, "islocal", true));
			}
			else
			{
                iTween.MoveTo(this.gameObject,
				              iTween.Hash("delay", delaytime, "position", locpos, "time", 0.3f, "easetype", iTween.EaseType.linear, "islocal", true,"oncomplete",method));
				
			}


		}
		else
		{
			// An instant move also records its y as the new resting height.
			cachedTransform.localPosition = locpos;
			this.defaultHeight = locpos.y;
		}
	}



}
