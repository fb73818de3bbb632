/*
 * Shows one dungeon shop item with buy and cancel buttons. Init stores the item, caches the labels
 * and image, wires buy to pass the item to OnBuyClicked and cancel to destroy the page, and points
 * OnBuyFinished at the same destroy so the owner can close the page once a purchase completes.
 * Only chip items whose chip type is 2 get an image.
 */
using UnityEngine;

public class DungeonStoreGoodsDetailPageView : MonoBehaviour {
	
	private Transform buyBtn;
	private Transform cancelBtn;
	private Transform goodsName;
	private Transform goodsLvValue;
	private Transform goodsTypeValue;
	private Transform goodsImg;
	private Transform goodsComment;

	/// <summary>
	/// Invoked without a null check, so the owner must assign it before the buy button can be
	/// pressed.
	/// </summary>
	public CallBackWithObj OnBuyClicked;
	public CallBack OnBuyFinished;
	private SDungeonShopItem item;
	
	public void Init(SDungeonShopItem item)
	{
		this.item = item;
		InitButton();
	}
	
	private void InitButton()
	{
		buyBtn = UTTools.DeepChildSearch(transform,"DungeonStoreGoodsDetailBuy");
		cancelBtn = UTTools.DeepChildSearch(transform,"DungeonStoreGoodsDetaiCancel");
		goodsName = UTTools.DeepChildSearch(transform,"GoodsName");
		goodsLvValue = UTTools.DeepChildSearch(transform,"GoodsLvValue");
		goodsTypeValue = UTTools.DeepChildSearch(transform,"GoodsTypeValue");
		goodsImg = UTTools.DeepChildSearch(transform,"GoodsImg");
		goodsComment = UTTools.DeepChildSearch(transform,"GoodsComment");
		// Handlers are added without clearing, so each further Init call adds another buy and
		// cancel handler.
		buyBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
			OnBuyClicked(item);
		}));
		OnBuyFinished = delegate() {
			Destroy(gameObject);
		};
		cancelBtn.GetComponent<UIButton>().onClick.Add(new EventDelegate(delegate() {
			Destroy(gameObject);
		}));

		InitContent();
	}

	private void InitContent()
	{
		//shopitem & EquipmentData
		goodsName.GetComponent<UILabel>().text = item.name;
		// Shows the enum name of the item type.
		goodsTypeValue.GetComponent<UILabel>().text = item.type.ToString();
		goodsComment.GetComponent<UILabel>().text = item.desc;

		switch (item.type) {
			case SItemType.CHIP:
				SChipDefaultData data = DefaultDataManager.Instance.GetDefaultChip(item.typeID);
				switch (data.Chiptype) {
					case 2:
						// The atlas depends on the chip's type and target id, and the sprite name
						// comes from the card equipment data for that target.
						goodsImg.GetComponent<UISprite>().atlas = DefaultDataManager.Instance.GetChipsIconAtlas(data.Chiptype, data.targetid);
						goodsImg.GetComponent<UISprite>().spriteName = DefaultDataManager.Instance.GetDefaultCardEquip(data.targetid).IconName;
						break;
				}
				break;
		}
	}
}
