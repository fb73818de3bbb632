/*
 * Parses the shop response into goods keyed by their JSON key, plus a pair of coin counts. Each
 * goods item starts its own TimeTask when it is built. That task counts lefttimes down toward zero
 * and notifies an optional delegate on each tick. Because these timers keep running after a parse,
 * InitFromJson stops the previous goods' timers before replacing the dictionary, so the same
 * object can be parsed again.
 */
using System.Collections.Generic;
using LitJson;

public class SStoreData : VOData
{
    public Dictionary<int, goods> goodslist;
    public coinsInfo coinsinfo;
    public SStoreData()
    {
        
    }

    /// <summary>
    /// Returns true in every case that does not throw, and null data leaves both containers empty.
    /// Each field goes through ToString and int.Parse, so a missing or non-numeric field throws
    /// partway through, and goods added before that point stay in the new dictionary.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        // Both containers are recreated on each parse, so earlier goods are dropped, their timers
        // stopped first.
        if (goodslist != null)
        {
            foreach (goods g in goodslist.Values)
            {
                TimeManager.GetInstance().RemoveTask(g.tt);
            }
        }
        goodslist = new Dictionary<int, goods>();
        coinsinfo = new coinsInfo();
        if (data!= null)
        {
           JsonData dataStore = data["goodslist"];
           // A null goodslist value leaves the goods empty, but coinsinfo is still read.
           if (dataStore !=  null)
           {
               foreach (string o in dataStore.Keys)
               {
                   int key;
                   // The object key, for example "3", becomes the dictionary key; it is separate
                   // from the goodsid field inside the entry.
                   key = int.Parse(o.ToString());
                   goodslist.Add(key, new goods(int.Parse(dataStore[o]["goodsid"].ToString()),dataStore[o]["name"].ToString(),dataStore[o]["desc"].ToString(),int.Parse(dataStore[o]["buytype"].ToString()),int.Parse(dataStore[o]["lefttimes"].ToString()),int.Parse(dataStore[o]["price"].ToString()),int.Parse(dataStore[o]["pricetype"].ToString()),int.Parse(dataStore[o]["ui_type"].ToString()),int.Parse(dataStore[o]["packtype"].ToString()),int.Parse(dataStore[o]["is_discount"].ToString()),int.Parse(dataStore[o]["gold_10_value"].ToString())));
               }
           }
            JsonData dataCoins = data["coinsinfo"];
            if (dataCoins !=null )
            {
                // Without a coinsinfo value, both counts stay 0.
                coinsinfo.l_count = int.Parse(dataCoins["l_count"].ToString());
                coinsinfo.r_count = int.Parse(dataCoins["r_count"].ToString());
            }
        }
        return true;
    }

    /// <summary>
    /// One shop entry; after construction, only its own timer changes lefttimes.
    /// </summary>
    public class goods
    {
        public int goodsid;
        public string name;
        public string desc;
        public int buytype;
        public int lefttimes;
        public int price;
        public int pricetype;
        public int ui_type;
        public int packtype;
        public int is_discount;
        public int gold_10_value;
        public EventDelegate updateTimeDelegate;   //回调
        public TimeTask tt;
        public goods(int goodsid, string name, string desc, int buytype, int lefttimes, int price, int pricetype,int ui_type, int packtype, int is_discount, int gold_10_value)
        {
            this.goodsid = goodsid;
            this.name = name;
            this.desc = desc;
            this.buytype = buytype;
            this.lefttimes = lefttimes;
            this.price = price;
            this.pricetype = pricetype;
            this.ui_type = ui_type;
            this.packtype = packtype;
            this.is_discount = is_discount;
            this.gold_10_value = gold_10_value;
            // The tick argument is ignored. Each tick lowers lefttimes by one while it is positive
            // and then fires updateTimeDelegate, so with lefttimes 2 the first two ticks notify
            // and later ticks do nothing.
            tt = new TimeTask(new object(), new UpdateTime((int v) =>
            {
                if (this.lefttimes > 0)
                {
                    this.lefttimes --;
                    if (updateTimeDelegate != null)
                    {
                        updateTimeDelegate.Execute();
                    }
                }
            }));
            // The timer starts on construction; reparsing the shop stops it and creates new timers
            // for the new goods.
            tt.StartTimer();
        }
    }

    public class coinsInfo
    {
        public int l_count;
        public int r_count;
    }

    

}
