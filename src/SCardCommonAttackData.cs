/*
 * Parses an attack-display record whose JSON keys are PascalCase, unlike the lower-case keys
 * elsewhere. Cardid, Position, Target, Scope, LongRangeType and FlyType must be integer strings,
 * while CardName and AttackRes are kept as text. Only null input returns false.
 */
using UnityEngine;
using LitJson;

public class SCardCommonAttackData : VOData
{
    public int cardID;
    public string cardName;
    public int cardPosition;
    public int cardTarget;
    public int cardScope;
    public int longRangeType;
    public string attackRes;
    public int flyType;

    public override bool InitFromJson(JsonData data)
    {
        bool retValue = false;
        if (data != null)
        {
            cardID = int.Parse(data["Cardid"].ToString());
            cardName = data["CardName"].ToString();
            cardPosition = int.Parse(data["Position"].ToString());
            cardTarget = int.Parse(data["Target"].ToString());
            cardScope = int.Parse(data["Scope"].ToString());
            longRangeType = int.Parse(data["LongRangeType"].ToString());
            attackRes = data["AttackRes"].ToString();
            flyType = int.Parse(data["FlyType"].ToString());

            retValue = true;
        }

        return retValue;
    }

    
}
