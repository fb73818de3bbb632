/*
 * At start, creates a size104 icon and parents it under this object at zero local position and
 * unit scale. It then shows a user card with CardID 151 at level 10 in that icon.
 */
using UnityEngine;


public class TestIcon : MonoBehaviour 
{
    // Use this for initialization
    void Start() 
    {
        GameObject obj = ItemIconViewLogic.createIcon(ItemIconViewLogic.IconSize.size104, 10, null);

        obj.transform.parent = this.transform;

        obj.transform.localPosition = Vector3.zero;

        obj.transform.localScale = Vector3.one;

        ItemIconViewLogic viewLogic = obj.GetComponent<ItemIconViewLogic>();

        SUserCardData data = new SUserCardData();

        data.CardID = 151;

        data.Level = 10;

        viewLogic.installUserCard(data);

    }

}
