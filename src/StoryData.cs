/*
 * Parses a story script into a background, a name and an ordered list of clips, each a command
 * type with optional details. Clips keep the order of RoundItems, and any detail key missing from
 * a clip leaves that field at its default.
 */
using System.Collections.Generic;
using LitJson;

//配置Json
public class SStoryData : VOData
{
    public int storyID;
    public List<SStoryClip> clips;
    public string storyBg;
    public string storyName;

    public SStoryData()
    {

    }

    /// <summary>
    /// Returns true in every case that does not throw. clips is created only when RoundItems is an
    /// array; otherwise a new object keeps it null.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
            storyBg = data["TheatreBg"].ToString();
            storyName = data["TheatreName"].ToString();
            JsonData roundItems = data["RoundItems"];
            if (roundItems != null && roundItems.IsArray)
            {
                clips = new List<SStoryClip>();

                for (int i = 0, leni = roundItems.Count; i < leni; i++)
                {
                    SStoryClip clip = new SStoryClip();
                    JsonData roundItem = roundItems[i];
                    // The integer Type is cast to StoryCommand with no range check, so an unlisted
                    // number still yields a value.
                    clip.type = (StoryCommand)int.Parse(roundItem["Type"].ToString());
                    // DetailInfo itself is optional; without it, the clip has only its type.
                    if (roundItem.Keys.Contains("DetailInfo"))
                    {
                        JsonData detailInfo = roundItem["DetailInfo"];
                        ICollection<string> keysC = detailInfo.Keys;
                        if (keysC.Contains("Index"))
                        {
                            clip.index = int.Parse(detailInfo["Index"].ToString());
                        }
                        if (keysC.Contains("Name"))
                        {
                            clip.name = detailInfo["Name"].ToString();
                        }
                        if (keysC.Contains("Pic"))
                        {
                            clip.pic = detailInfo["Pic"].ToString();
                        }
                        if (keysC.Contains("Direct"))
                        {
                            clip.direct = int.Parse(detailInfo["Direct"].ToString());
                        }
                        if (keysC.Contains("Say"))
                        {
                            clip.say = detailInfo["Say"].ToString();
                        }
                        if (keysC.Contains("MoveIndex"))
                        {
                            clip.moveIndex = int.Parse(detailInfo["MoveIndex"].ToString());
                        }
                        if (keysC.Contains("Bg"))
                        {
                            clip.bg = detailInfo["Bg"].ToString();
                        }
                        if (keysC.Contains("Delay"))
                        {
                            // Delay is parsed as a float, the only non-integer detail.
                            clip.delay = float.Parse(detailInfo["Delay"].ToString());
                        }
                    }
                    this.clips.Add(clip);
                }
            }
        }

        return true;
    }
}

/// <summary>
/// One step of a story; every field except type is filled only when its key is present.
/// </summary>
public class SStoryClip
{
    public StoryCommand type;
    public string name;
    public string pic;
    public int direct;
    public int index;
    public int moveIndex;
    public string say;
    public string emotion;
    public string bg;
    public float delay;
}
