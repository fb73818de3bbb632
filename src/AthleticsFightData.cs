/*
 * Reads both players' nicknames and levels and the battle id from a fight reply; craduuid is not
 * touched by InitFromJson.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class AthleticsFightData : VOData
{
  public string battleid;
    public string attackplayername;
    public string defendplayername;
    public int attckplaylevel;
    public int defendplaylevel;
   public List<string> craduuid = new List<string>();

   public override bool InitFromJson(JsonData data)
   {
       bool result = false;
   
           if (data != null)
           {
               attackplayername = data["attackplayer"]["nickname"].ToString();
               // Levels are parsed from their string form with int.Parse, which throws on
               // non-numeric values, so result stays false only for a null argument.
               attckplaylevel = int.Parse(data["attackplayer"]["level"].ToString());
               defendplayername = data["defendplayer"]["nickname"].ToString();
               defendplaylevel=int.Parse(data["defendplayer"]["level"].ToString());
               Debug.Log( attckplaylevel+ defendplaylevel+"等级");
               battleid = data["battleid"].ToString();
               Debug.Log("battleid"+battleid);
               result = true;
           
           }
           return result;
       
   }
}
