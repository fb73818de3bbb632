/*
 * Carries a page-change request. It holds the issuing UI controller and the source and target page
 * IDs, fixed at construction, plus a data object and an int array that can be attached afterwards.
 */
using UnityEngine;

public class SUICommand  {

	SUIController currentUIController;
	int commandPageID;
	int targetPageID;
	object commandData;
	int[] extraData;
	public SUICommand(SUIController cur,int curentpage,int targetpage)
	{
        currentUIController = cur;
        commandPageID = curentpage;
        targetPageID = targetpage;
	}

	public void SetExtraData(int[] extraOrder)
	{
		extraData= extraOrder;
	}

	public void InitCommandData(object data)
	{
		commandData = data;
	}
	public object GetOrderData()
	{
		return commandData;
	}

    public int GetCommandPageID()
    {
        return commandPageID;
    }

    public int GetTargetPageID()
    {
        return targetPageID;
    }

    public SUIController GetUIController()
    {
        return currentUIController;
    }
}
