/*
 * Builds the challenge types from specialtype, then attaches each entry of specialList to its type
 * using the section's type field. Types must be built first, because a section whose type is not
 * in typeDic is dropped. There is no null check, so null data throws.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class SChallengeDefaultData : VOData
{
    public Dictionary<int, SChallengeTypeDefaultData> typeDic;

    public override bool InitFromJson(JsonData data)
    {
        JsonData typeJD = data["specialtype"];
        JsonData sectionJD = data["specialList"];

        // Replaced on every parse, so types from an earlier parse are discarded.
        this.typeDic = new Dictionary<int, SChallengeTypeDefaultData>();

        foreach (string typeID in typeJD.Keys)
        {
            JsonData sdJD = typeJD[typeID];

            int tid = int.Parse(typeID);
            SChallengeTypeDefaultData std = new SChallengeTypeDefaultData();
            std.InitFromJson(sdJD);

            typeDic.Add(tid, std);

        }



        foreach (string sectionID in sectionJD.Keys)
        {
            JsonData ssdJD = sectionJD[sectionID];

            SChallengeSectionDefaultData ssd = new SChallengeSectionDefaultData();
            ssd.InitFromJson(ssdJD);

            int typeID = ssd.type;

            if (typeDic.ContainsKey(typeID))
            {
                SChallengeTypeDefaultData tempSTD = typeDic[typeID];
                tempSTD.AddSection(ssd);
            }

        }

        return true;
    }
}
