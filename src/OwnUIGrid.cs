/*
 * A grid that orders its children with the assigned SCompare's Sort comparison, and falls back to
 * the base UIGrid sort when none is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OwnUIGrid : UIGrid
{
    public SCompare compareMode;

    protected override void Sort(List<Transform> list)
    {
        if (compareMode != null)
            list.Sort(compareMode.Sort);
        else
            base.Sort(list);
    }

}
