/*
 * Shows an equipment icon, chosen by id, on a child sprite cached in Awake.
 */
using UnityEngine;

public class DungeonStoreIconView : MonoBehaviour {


	private UISprite CardIconSprit;
	public void Awake()
	{
		Init();
	}

	public void Init()
	{
		CardIconSprit = transform.FindChild("CardSprite").GetComponent<UISprite>();
	}
	public void SetHeadIcon(int id)
	{
		UIAtlas atalas = DefaultDataManager.Instance.GetEquipIconAtlas(id);
		if (CardIconSprit != null && atalas != null)
		{
			CardIconSprit.atlas = atalas;
			// The atlas is assigned even when it lacks the sprite; the sprite name only changes
			// when a sprite named after the id exists.
			UISpriteData data = atalas.GetSprite(id.ToString());
			if (data != null)
			{
				CardIconSprit.spriteName = id.ToString();
			}
		}
		else
		{
			
			// Reached only when the sprite component or the atlas is missing.
			UnityEngine.Debug.LogWarning("check atlas and sprite.");
		}
		
	}
}
