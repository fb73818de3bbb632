/*
 * Fills one SSaveInfo record from a LitJson object: all seven keys are read without a presence
 * check, numbers go through int.Parse, and a null object returns false with the fields untouched.
 */
using UnityEngine;
using LitJson;

public class SSaveInfo : VOData 
{
    public int saveid;
    public int cash;
    public int normcash;
    public int save_amt;
    public int img;
    public string title;
    public string desc;

    public SSaveInfo()
    {

    }

    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
            this.saveid = int.Parse(data["saveid"].ToString());
            this.cash = int.Parse(data["cash"].ToString());
            this.normcash = int.Parse(data["normcash"].ToString());
            this.save_amt = int.Parse(data["save_amt"].ToString());
            this.img = int.Parse(data["img"].ToString());
            this.title = data["title"].ToString();
            this.desc = data["desc"].ToString();
            return true;
        }
        else
        {
            return false;
        }
    }
}
