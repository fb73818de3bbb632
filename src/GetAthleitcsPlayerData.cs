/*
 * Reads one player's arena record, where "arenas" is a single object rather than the array
 * AthleticsData walks; every field is required and parsed from its string form.
 */
using UnityEngine;
using LitJson;

public class GetAthleitcsPlayerData:VOData
{
    public int userid;
    public string name;
    public int rank;
    public int score;
    public int wincounts;
    public int gamecounts;
    public int honor;
    public override bool InitFromJson(JsonData data)
    {
        bool result = false; 
        if (data != null)
        {
            userid = int.Parse(data["arenas"]["userid"].ToString());
            name = data["arenas"]["name"].ToString();
            // Raised by one like the ranks in AthleticsData: a stored 4 becomes 5.
            rank = int.Parse(data["arenas"]["rank"].ToString()) + 1;
            score = int.Parse(data["arenas"]["score"].ToString());
            wincounts = int.Parse(data["arenas"]["wincounts"].ToString());
            gamecounts = int.Parse(data["arenas"]["gamecounts"].ToString());
            honor = int.Parse(data["arenas"]["honor"].ToString());
            Debug.Log(honor);
            result = true;

        }
        return result;
    }

}
