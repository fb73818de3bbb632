/*
 * Keeps a hand of card views laid out on five anchor slots, taken from child transforms named
 * bggrid0 to bggrid4. List order is slot order. Adding sorts the cards by current wait and snaps
 * them into place, while removing and returning re-index the cards and animate the ones that
 * shift. InitAnchors must run first, since until then the anchors are the origin and the slot
 * transforms are null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SBattleCardsContainer : MonoBehaviour {
    private Vector3[] anchorPointList = new Vector3[5];
    private Transform[] anchorTransformList = new Transform[5];
    private List<SCardActorView> cardlist = new List<SCardActorView>();

    /// <summary>
    /// Caches each anchor's local position and hides its marker. A missing child is logged and
    /// leaves that slot at Vector3.zero.
    /// </summary>
    public void InitAnchors()
    {
        for (int i = 0; i < 5; i++)
        {
            Transform tf = transform.FindChild("bggrid" + (i));
            if (tf != null)
            {
                anchorTransformList[i] = tf;
                anchorPointList[i] = tf.localPosition;
                tf.gameObject.SetActive(false);
            }
            else
            {
                Debug.LogWarning("can not find anchorPoint: bggrid" + ( i));
            }
        }
    }
    /// <summary>
    /// Matches by actor ID, not by reference, and removes only the first match. After re-indexing,
    /// the cards from the removed card's former drag index onward slide to their new slots, each
    /// 0.1 s after the one before.
    /// </summary>
    public bool RemoveCard(SCardActorView item)
    {
        bool remove = false;
        for (int i=0;i<cardlist.Count;i++)
        {
            if(item.GetActorID()==cardlist[i].GetActorID())
            {
                cardlist.RemoveAt(i);
                remove = true;
                break;
            }
        }
        if(!remove)
        {
            Debug.Log("Have Removed!!!");
            return remove;
        }
        UpdateDargIndexInContainer();
        int n = 0;
        for(int t = 0; t < cardlist.Count;t++)
        {
                if (t >= item.GetDargIndex())
                {
                    cardlist[t].MoveToPos(new Vector3(anchorPointList[t].x, cardlist[t].cachedTransform.localPosition.y, anchorPointList[t].z), true, n * 0.1F, null);
                    n++;
                }
        }
        return remove;
    }
    public void ReturnCard(SCardActorView item)
    {
        int index = item.GetDargIndex();
        // Out-of-range drag indexes put the card back in slot 0. An index past the card count puts
        // the card at the end.
        if(index<0||index>5)
        {
            DynamicInsert(0, item);
        }
        else
        {
            DynamicInsert(Mathf.Min(index, cardlist.Count), item);
        }
    }

    /// <summary>
    /// Cards after the inserted one shift one slot right, staggered from the last card backward. A
    /// card already within 5 units of its anchor's height lands on it, otherwise 20 above it. The
    /// inserted card moves last, with 0.3 s extra delay and the "ReturnToContainer" tag.
    /// </summary>
    private void DynamicInsert(int index, SCardActorView item)
    {
        cardlist.Insert(index, item);
        UpdateDargIndexInContainer();
        int n = 0;
        for (int t = cardlist.Count - 1; t > index; t--)
        {
            Vector3 anchor = anchorPointList[t];
            Vector3 oldpos = cardlist[t].cachedTransform.localPosition;
            float posy = Mathf.Abs(oldpos.y - anchor.y) < 5 ? anchor.y : anchor.y + 20;
            cardlist[t].MoveToPos(new Vector3(anchor.x, posy, anchor.z), true, n * 0.1F, null);
            n++;
        }
        cardlist[index].MoveToPos(anchorPointList[index], true, (n - 1) * 0.1F+ 0.3F, "ReturnToContainer");
    }


    public void UpdateDargIndexInContainer()
    {
        for(int i = 0;i<cardlist.Count;i++)
        {
            cardlist[i].UpdateDragIndex(i);
        }
    }

    public void AddCard(SCardActorView item)
    {      
        item.ChangeCardParent(this.transform);
        item.gameObject.SetActive(true);
        cardlist.Add(item);
        // Sorted by ascending current wait, so the lowest wait takes slot 0. All cards jump to
        // their slots without animation.
        cardlist.Sort((SCardActorView item0, SCardActorView item1) => { return item0.GetCurrentWait().CompareTo(item1.GetCurrentWait()); });
        for (int i = 0; i < cardlist.Count; i++)
        {
            cardlist[i].MoveToPos(anchorPointList[i], false, 0, null);
        }
        UpdateDargIndexInContainer();
    }

    /// <summary>
    /// Out-of-range indexes return Vector3.zero here, and null in the getters below, instead of
    /// throwing.
    /// </summary>
    public Vector3 GetAnchorPos(int index)
    {
        if(index>-1&&index<5)
        {
            return anchorPointList[index];
        }
        return Vector3.zero;
    }

    public Transform GetAnchorTF(int index)
    {
        if (index > -1 && index < 5)
        {
            return anchorTransformList[index];
        }
        return null;
    }

    public Transform GetCardTF(int index)
    {
        if(index>-1&&index<cardlist.Count)
        {
            return cardlist[index].transform;
        }
        return null;
    }

    public SCardActorView GetCardView(int index)
    {
        if(index > -1 && index < cardlist.Count)
        {
            return cardlist[index];
        }
        return null;
    }
}
