/*
 * Parses an honor shop reply in which four counters and times are read only when present. The
 * required "goodslist" array is unpacked into parallel lists, so index i in each describes the
 * same item, with each item field getting its own pass over the array. Item fields use explicit
 * casts and so must be integer JSON numbers, while the header values go through int.Parse on their
 * string form.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using LitJson;


public class AthleticsHonorShop : VOData
{
   public int goodlistcount;
   public int freeze_honorpoint;
   public int currtime;
   public int endtime;
   public int left_count;

   /// <summary>
   /// Lists are appended to and never cleared, so a second InitFromJson on the same instance puts
   /// the new items after the old ones and goodlistcount no longer matches their length.
   /// </summary>
   public List<int> honorshopid = new List<int>();
   public List<string> name=new List<string>();
   public List<int> groupid = new List<int>();
   public List<int> type = new List<int>();
   public List<int> typeid = new List<int>();
   public List<int> num = new List<int>();
   public List<int> price = new List<int>();
   
  public override bool InitFromJson(JsonData data)
    {
        bool result = false;
   
        if (data != null)
        {
            // A missing or null key leaves the field at its earlier value, 0 on a new instance,
            // instead of throwing.
            if (data.Contains("currtime") && data["currtime"] != null)
            {
             currtime = int.Parse(data["currtime"].ToString());
            Debug.Log(currtime+"currtime ");
            }
            
            if (data.Contains("endtime") && data["endtime"] != null)
            {
              endtime=int.Parse(data["endtime"].ToString());
              Debug.Log(endtime+"edntime");
            }
            
            if (data.Contains("freeze_honorpoint") && data["freeze_honorpoint"] != null)
            {
             freeze_honorpoint = int.Parse(data["freeze_honorpoint"].ToString());
            Debug.Log(freeze_honorpoint+"freeze_honorpoint");
            }
            if (data.Contains("left_count") && data["left_count"] != null)
            {
            left_count = int.Parse(data["left_count"].ToString());
            Debug.Log(left_count+"left_count");
            }


            // goodslist is not checked with Contains, so a reply without it throws here before
            // result becomes true.
            goodlistcount = data["goodslist"].Count;
            Debug.Log(data["goodslist"].Count);
            for (int i = 0; i < goodlistcount; i++)
            {
                int honorshopids=(int)data["goodslist"][i]["honorshopid"];
                honorshopid.Add(honorshopids);
               
            }
            for (int i = 0; i < goodlistcount; i++)
            {
                string names= data["goodslist"][i]["name"].ToString();
                name.Add(names);
            }
            for (int i = 0; i < goodlistcount; i++)
                {
                    int groupids = (int)data["goodslist"][i]["groupid"];
                    groupid.Add(groupids);
                }
            for (int i = 0; i < goodlistcount; i++)
                {
                    int types = (int)data["goodslist"][i]["type"];
                    type.Add(types);
                }
            for (int i = 0; i < goodlistcount; i++)
            {
                int typeids = (int)data["goodslist"][i]["typeid"];
                typeid.Add(typeids);
            }
            for (int i = 0; i < goodlistcount; i++)
            {
                int nums = (int)data["goodslist"][i]["num"];
                num.Add(nums);
            }
            for (int i = 0; i < goodlistcount; i++)
                {
                    int prices = (int)data["goodslist"][i]["price"];
                    price.Add(prices);
                }
                        
        
            result = true;
           
        }
        return result;
    }
}
