/*
 * Parses one equipment entry from a JSON object. equipmentid and num are optional and keep their
 * earlier values when absent, and UserEquipmentID is never set here.
 */
using UnityEngine;
using LitJson;

public class SUserCardEquipData : VOData
{

    public int UserEquipmentID;
    public int EquipmentID;
    public int Num;

    public override bool InitFromJson(JsonData data)
    {
        bool retValue = false;
        if (data != null && data.IsObject)
        {
            if (data.Keys.Contains("equipmentid"))
            {
                this.EquipmentID = int.Parse(data["equipmentid"].ToString());
            }
            if (data.Keys.Contains("num"))
            {
                this.Num = int.Parse(data["num"].ToString());
            }

            retValue = true;
        }
        return retValue;
    }
}
