/*
 * Maps each level to a count, read from the object stored under the cfg key of the config JSON.
 */
using System.Collections.Generic;

using LitJson;

public class SSummonNeedNumDefaultData : VOData
{
    public Dictionary<int, int> needNumByLvDic;

    public SSummonNeedNumDefaultData()
    {
        needNumByLvDic = new Dictionary<int, int>();
    }

    public override bool InitFromJson(JsonData data)
    {
        bool ret = false;
        if (data != null && data.Keys.Contains("cfg"))
        {
            JsonData cfg = data["cfg"];
            if (cfg != null && cfg.IsObject)
            {
                // Each key is parsed as a level and its value as the count; {"cfg":{"3":5}} maps
                // level 3 to 5.
                foreach (string s in cfg.Keys)
                {
                    int k = int.Parse(s);
                    int v = int.Parse(cfg[s].ToString());
                    this.needNumByLvDic.Add(k, v);
                }
            }

        }

        return ret;
    }
}
