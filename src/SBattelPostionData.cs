/*
 * Parses one entry pairing a role's uuid string with an integer position; only null input returns
 * false, and a non-numeric position throws.
 */
using UnityEngine;

public class SBattelPostionData : VOData
{
    public string RoleID;
    public int PostionIndex;

    public override bool InitFromJson(LitJson.JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {

            RoleID = data["uuid"].ToString();
            PostionIndex = int.Parse(data["position"].ToString());
            retValue = true;
        }
        return retValue;
    }

}
