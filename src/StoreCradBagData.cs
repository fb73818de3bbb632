/*
 * Parses the card ids from a store card bag response, plus optional full card records, and in a
 * second class reads the card id list on its own.
 */
using System.Collections.Generic;
using LitJson;

public class SStoreCradBagData : VOData
{
   public List<int> CardBag = new List<int>();
   public List<int> NpcSkillChipIDs = new List<int>();
   public List<SUserCardData> UserCardData = new List<SUserCardData>();

    public SStoreCradBagData()
    {

    }
    /// <summary>
    /// Clears all three lists first, so each parse replaces the previous contents. itemids.cardids
    /// must be present, while cardlist is optional.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;
        CardBag.Clear();
        NpcSkillChipIDs.Clear();
        UserCardData.Clear();
        if (data != null)
        {
            JsonData cardbags = data["itemids"]["cardids"];
            if (cardbags.IsArray)
            {
                for (int i = 0; i < cardbags.Count; i++)
                {
                    int a = int.Parse(cardbags[i].ToString());
                    CardBag.Add(a);
                }
            }
            if (data["itemids"].Contains("cardlist"))
            {
                JsonData cardlist = data["itemids"]["cardlist"];
                if (cardlist.IsArray)
                {
                    for (int i = 0; i < cardlist.Count; i++)
                    {
                        SUserCardData tmpCardData = new SUserCardData();
                        // Each card record parses itself, and its result is not checked.
                        tmpCardData.InitFromJson(cardlist[i]);
                        UserCardData.Add(tmpCardData);
                    }
                }
            }
        }
        return ret;
    }
}

public class SStoreAllCradBagData : VOData
{
    public int cradBDNum;
    public List<int> item = new List<int>();
  

    public SStoreAllCradBagData()
    {

    }
    /// <summary>
    /// Unlike the class above, this does not clear item first, so parsing again appends to the
    /// earlier ids.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;

        if (data != null)
        {
            // cradBDNum is the number of entries in cardids.
            cradBDNum = data["itemids"]["cardids"].Count;

            for (int i = 0; i < cradBDNum; i++)
            {
                string a = data["itemids"]["cardids"][i].ToString();
                item.Add(int.Parse(a));
            }
        }
        return ret;
    }
}
