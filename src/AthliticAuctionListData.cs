/*
 * Parses a goods-and-bids list payload into parallel per-item lists plus the currtime, endtime,
 * freeze_honorpoint and bid_flag scalars. InitFromJson reads the goodslist array once per list, so
 * index i in gooodsid, goodname, bidcount, type, typeid and startprice always refers to the same
 * item. The bidlist, last_low_price and left_bidcount arrays are read separately, and their
 * lengths are not checked against goodsCount. Lists are only appended to, so a second parse on the
 * same instance adds duplicates.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;
public class AthliticAuctionListData : VOData
{
    public int currentTime ;
    public int endTime ;
	public int goodsCount;
	public List<int> gooodsid = new List<int>();
	public List<string> goodname = new List<string>();
	public List<int> bidcount = new List<int>();
    public List<int> type = new List<int>();
	public List<int> typeid = new List<int>();
	public List<int> startprice = new List<int>();
	public List<int> bidlist = new List<int>();

    public List<int> left_bidcount = new List<int>();
    public List<int> last_low_price = new List<int>();
	
	public int freeze_honorpoint;
	
	public bool bid_flag;
	
	/// <summary>
	/// Declared and created here but not filled by InitFromJson.
	/// </summary>
	public Dictionary<int,List<string>> goods = new Dictionary<int,List<string>>();
	
	
	
	public override bool InitFromJson(JsonData data)
	{
		bool retValue = false;
		if(data != null)
		{
            currentTime = int.Parse(data["currtime"].ToString());
            endTime=int.Parse(data["endtime"].ToString());
            freeze_honorpoint=int.Parse(data["freeze_honorpoint"].ToString());
			
			// The explicit JsonData-to-bool conversion needs bid_flag to be a JSON boolean; a
			// number or string here throws.
			bid_flag=(bool)data["bid_flag"];
			
			// 商品id
			goodsCount = data["goodslist"].Count;
			for(int i=0 ;i<goodsCount;i++)
            {
                int goodsid = int.Parse(data["goodslist"][i]["goodsid"].ToString());
				gooodsid.Add(goodsid);
			}
			
			for(int j=0 ;j<goodsCount;j++)
            {
				string Goodname = data["goodslist"][j]["name"].ToString();
				goodname.Add(Goodname);
			}
			
			for(int k=0 ;k<goodsCount;k++)
            {
				int gBidcount = int.Parse (data["goodslist"][k]["bidcount"].ToString());
				bidcount.Add(gBidcount);
            }   
           
            for(int l=0 ;l<goodsCount;l++)
            {
				int gtype= int.Parse (data["goodslist"][l]["type"].ToString());
				type.Add(gtype);
            }   
			
			for(int tp=0 ;tp<goodsCount;tp++)
            {
				int Typeid= int.Parse (data["goodslist"][tp]["typeid"].ToString());
				typeid.Add(Typeid);
			}
			
			for(int m=0 ;m<goodsCount;m++)
            {
				int startPrice = int.Parse(data["goodslist"][m]["startprice"].ToString());
				startprice.Add(startPrice);
            }   			
			
			
			// 出价信息
            int bidLe= data["bidlist"].Count;// 长度
            // Each bid array is sized by its own length: three goods with a two-entry bidlist give
            // gooodsid.Count 3 but bidlist.Count 2.
            for(int u=0;u<bidLe;u++)
            {
                int bidprice= int.Parse(data["bidlist"][u].ToString());
				bidlist.Add(bidprice);
            }
            int lowLe = data["last_low_price"].Count;
            for(int u=0;u<lowLe;u++)
            {
                int low_price = int.Parse(data["last_low_price"][u].ToString());
                last_low_price.Add(low_price);
            }
            int leftLe = data["left_bidcount"].Count;
            for(int u=0;u<leftLe;u++)
            {
                int left_bidCount= int.Parse(data["left_bidcount"][u].ToString());
                left_bidcount.Add(left_bidCount);
            }

            // Only null input returns false; a null or non-integer field throws out of this method
            // instead.
            retValue = true;
		}

        return retValue;
	}
}
