/*
 * Follows the same grid flow as the equipment version, but for summon skills. Icons are plain
 * copies of the hidden EquipmentIcon template, made visible and keyed by a running serial number
 * that persists across CreateButtons calls. SetContentToIcon puts the skill's atlas icon in the
 * Equip child, hides Race and Star, and toggles Used. SetIconClickEvent replaces the click list.
 * Init must run first, and CreateButtons must run before either Set method.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnapsackDetail2 : MonoBehaviour
{
	private int serialNumber;

	private SortedDictionary<int, Transform> iconsDic;

	private Transform IconPerfab;

	private Transform ImGrid;

	private Transform ButtonReturn;

	public UIPanel scrollview;

	public Transform GetIconPerfab()
	{
		return this.IconPerfab;
	}

	public Transform GetImGrid()
	{
		return this.ImGrid;
	}

	public Transform GetButtonReturn()
	{
		return this.ButtonReturn;
	}

	public void Init()
	{
		this.InitIconPerfab();
		this.InitImGrid();
		this.InitButtonSimpleReturn();
		// Raises the scroll panel one depth above the enclosing panel so the list draws on top.
		this.scrollview.depth = NGUITools.FindInParents<UIPanel>(base.gameObject).depth + 1;
	}

	public SortedDictionary<int, Transform> CreateButtons(int count)
	{
		SortedDictionary<int, Transform> sortedDictionary = new SortedDictionary<int, Transform>();
		for (int i = 0; i < count; i++)
		{
			// Copies are activated because the template itself was hidden in InitIconPerfab.
			GameObject gameObject = ResourceSystem.CopyGameObjToParent(this.IconPerfab.gameObject, this.ImGrid);
			gameObject.SetActive(true);
			sortedDictionary.Add(this.serialNumber++, gameObject.transform);
		}
		this.iconsDic = sortedDictionary;
		return sortedDictionary;
	}

	/// <summary>
	/// Ids that are not in the latest batch from CreateButtons are ignored.
	/// </summary>
	public void SetContentToIcon(int id, SUserSummonSkillData skill, bool isEquiped)
	{
		if (this.iconsDic.ContainsKey(id))
		{
			Transform transform = this.iconsDic[id];
			GameObject gameObject = transform.gameObject;
			SSummonSkillDefaultData defaultSummonSkill = DefaultDataManager.Instance.GetDefaultSummonSkill(skill.SummonSkillID);
			UISprite component = transform.FindChild("Equip").GetComponent<UISprite>();
			// IconName is parsed to pick the atlas and reused as the sprite name, so it must be
			// numeric. If the atlas lacks that sprite, the Equip child keeps its template sprite
			// but is still resized to 94×94.
			UIAtlas skillIconAtlas = DefaultDataManager.Instance.GetSkillIconAtlas(int.Parse(defaultSummonSkill.IconName));
			if (component != null && skillIconAtlas != null && skillIconAtlas.GetSprite(defaultSummonSkill.IconName) != null)
			{
				component.atlas = skillIconAtlas;
				component.spriteName = defaultSummonSkill.IconName;
			}
			component.width = 94;
			component.height = 94;
			transform.FindChild("Race").gameObject.SetActive(false);
			transform.FindChild("Star").gameObject.SetActive(false);
			transform.FindChild("Used").gameObject.SetActive(isEquiped);
		}
	}

	/// <summary>
	/// Unlike the equipment grid, no UIButton is added here: an icon without a UIButton gets no
	/// click handler. The new list replaces any earlier handlers.
	/// </summary>
	public void SetIconClickEvent(int id, CallBack callback)
	{
		if (this.iconsDic.ContainsKey(id))
		{
			Transform transform = this.iconsDic[id];
			UIButton component = transform.GetComponent<UIButton>();
			if (component != null)
			{
				List<EventDelegate> list = new List<EventDelegate>();
				list.Add(new EventDelegate(delegate
				{
					if (callback != null)
					{
						callback();
					}
				}));
				component.onClick = list;
			}
		}
	}

	private void InitIconPerfab()
	{
		this.IconPerfab = UTTools.DeepChildSearch(base.transform, "EquipmentIcon");
		this.IconPerfab.gameObject.SetActive(false);
	}

	private void InitImGrid()
	{
		this.ImGrid = UTTools.DeepChildSearch(base.transform, "ImGrid");
	}

	private void InitButtonSimpleReturn()
	{
		this.ButtonReturn = UTTools.DeepChildSearch(base.transform, "ButtonReturn");
	}
}
