/*
 * Builds the display object for a card or summon: it maps the id and type to a resource path,
 * loads that under the container, and falls back to a fixed card resource when the load returns
 * null. It parks the object far along z, starts its stand animation when a spine view is present,
 * and a coroutine snaps it to the container's origin after the frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CreatRoles : MonoBehaviour
{
    public CreatRoles()
    {
    }

    GameObject creatrole(int id, Transform container,enumItemsType roletype)
    {
        string resName = string.Empty;
        switch (roletype)
		{
			case enumItemsType.card:
				resName = "Roles/cardrole" + id;
				break;
			case enumItemsType.summons:
				resName = "Summons/summonrole" + id;
				break;
		}
        GameObject temp = ResourceSystem.AddLoadLocalToParent(resName,
                typeof(GameObject), container);
		if (temp == null) 
		{
			temp = ResourceSystem.AddLoadLocalToParent("Roles/cardrole4143",
                typeof(GameObject), container);
		}
		// Stays at this far position until MoveEffect runs at the end of the frame, then moves to
		// local zero.
		temp.transform.position = new Vector3(0, 0, 3000);
		SSimpleSpineView spineView = temp.GetComponent<SSimpleSpineView>();
		if(spineView != null)
		{
			spineView.PlayStand();
		}
        StartCoroutine(MoveEffect(temp));
		return temp;
    }

    System.Collections.IEnumerator MoveEffect(GameObject role)
    {
        yield return new WaitForEndOfFrame();
        role.transform.localPosition = Vector3.zero;
    }

    
	public GameObject CreatCardRoles(int cardID,Transform container)
    {
        return creatrole(cardID,container,enumItemsType.card);
    }

	public GameObject CreatSummonRoles(int summonID,Transform container)
    {
        return creatrole(summonID, container, enumItemsType.summons);
    }
}
