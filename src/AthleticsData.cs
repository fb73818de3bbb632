/*
 * Parses a JSON arena listing into parallel lists, so index i of userid, usename, rank, score,
 * wincounts, gamecounts and honor all describe the same entry of "arenas". Each field gets its own
 * pass over the array. The first pass also fills summon data keyed by the entry's index and used
 * card ids keyed by user id. Every number except the card ids goes through its string form and
 * int.Parse, so a missing key or non-numeric text throws out of InitFromJson instead of returning
 * false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class AthleticsData : VOData
{
  public int arenalefttime;
  public int athcount;
  public List<int> userid = new List<int>();
  public List<string> usename=new List<string>();
  public List<int> rank = new List<int>();
  public List<int> score = new List<int>();
  public List<int> wincounts = new List<int>();
  public List<int> gamecounts =new List<int>();
  public List<int> honor = new List<int>();
  /// <summary>
  /// Keyed by position in "arenas", not by user id; a freshly constructed SUserSummonData is stored
  /// when no summon object is sent, but the entry gets no value if its summon fails to parse.
  /// </summary>
  public Dictionary<int, SUserSummonData> usersummonsdic = new Dictionary<int, SUserSummonData>();
  /// <summary>
  /// Keyed by user id, so two entries with the same id make Dictionary.Add throw.
  /// </summary>
  public Dictionary<int, List<int>> usedIdCardID = new Dictionary<int, List<int>>();

  public override bool InitFromJson(JsonData data)
  {
    bool result = false;
    if (data != null)
    {
      Debug.Log(data);
      athcount = data["arenas"].Count;
      arenalefttime = int.Parse(data["aranalefttimes"].ToString());
      Debug.Log("arenalefttimes"+arenalefttime);
      for (int i = 0; i < athcount; i++)
      {
      
            int userids = int.Parse(data["arenas"][i]["userid"].ToString());
            userid.Add(userids);

            Debug.Log(i);
            Debug.Log("dddddd"+data["arenas"][i]["cardpack"]["usercards"].Count);
           int list = data["arenas"][i]["cardpack"]["usercards"].Count;

           JsonData summonData = data["arenas"][i]["cardpack"].Contains("summon") ? data["arenas"][i]["cardpack"]["summon"] : null;
           if (summonData != null && summonData.IsObject)
           {
               SUserSummonData summondata = new SUserSummonData();
               if (summondata.InitFromJson(summonData))
               {
                   usersummonsdic.Add(i, summondata);
               }
           }
           else
           {
               SUserSummonData summondata = new SUserSummonData();
               usersummonsdic.Add(i, summondata);
               Debug.Log(i+"召唤兽为空的状况");
           }
           List<int> usercardsdata = new List<int>();
           for (int ids = 0; ids < list; ids++)
           {
               // The explicit cast needs an integer JSON number here, unlike the int.Parse reads
               // used for the other fields.
               int idss = (int)data["arenas"][i]["cardpack"]["usercards"][ids]["cardid"];
               usercardsdata.Add(idss);
           }
           usedIdCardID.Add(userids,usercardsdata);
      }
      for (int i = 0; i < athcount; i++)
      {
   
            string names = data["arenas"][i]["name"].ToString();
            usename.Add(names);
      }
      for (int i = 0; i < athcount; i++)
      {
      
            // Stored one above the server value: a rank of 0 in the JSON becomes 1.
            int ranks = int.Parse(data["arenas"][i]["rank"].ToString())+1;
            rank.Add(ranks);
      }
      for (int i = 0; i < athcount; i++)
      {
    
          int scores= int.Parse(data["arenas"][i]["score"].ToString());
          score.Add(scores);
      }
      for (int i = 0; i < athcount; i++)
      {
    
          int winc= int.Parse(data["arenas"][i]["wincounts"].ToString());
          wincounts.Add(winc);
      }
      for (int i = 0; i < athcount; i++)
      {
         
         int gamec = int.Parse(data["arenas"][i]["gamecounts"].ToString());
         gamecounts.Add(gamec);
      }
      for (int i = 0; i < athcount; i++)
      {
         
          int honors = int.Parse(data["arenas"][i]["honor"].ToString());
          honor.Add(honors);
      }

      result = true;

    }
    return result;
  }
}
