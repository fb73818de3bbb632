/*
 * Keeps process-wide lookups of section maps, chapters and sections by id, in two groups:
 * configuration records and the player's own records. Parsing code registers records through the
 * Set methods, which replace any entry with the same id. The Get methods return null for unknown
 * ids. ClearUserData drops only the player group, so configuration survives it.
 */
using System.Collections.Generic;
using LitJson;

public class SectionDataFastIndex
{
    /// <summary>
    /// Configuration records, keyed by mapId, chapterId and sectionId.
    /// </summary>
    private static Dictionary<int, SSectionMapDefaultData> sectionMapDictionary = new Dictionary<int, SSectionMapDefaultData>();
    private static Dictionary<int, SSectionChapterDefaultData> sectionChapterDictionary = new Dictionary<int, SSectionChapterDefaultData>();
    private static Dictionary<int, SSectionDefaultData> sectionDictionary = new Dictionary<int, SSectionDefaultData>();

    /// <summary>
    /// Player records; the section dictionary is keyed by sectionId rather than userSectionId, so
    /// each configured section holds at most one player record.
    /// </summary>
    private static Dictionary<int, SUserSectionMapData> userMapDictionary = new Dictionary<int, SUserSectionMapData>();
    private static Dictionary<int, SUserSectionChapterData> userChapterDictionary = new Dictionary<int, SUserSectionChapterData>();
    private static Dictionary<int, SUserSectionData> userSectionDictionary = new Dictionary<int, SUserSectionData>();

    /// <summary>
    /// Last write wins, so registering a second record with the same mapId replaces the first.
    /// </summary>
    public static void SetDefaultMap(SSectionMapDefaultData data)
    {
        if (sectionMapDictionary.ContainsKey(data.mapId))
        {
            sectionMapDictionary[data.mapId] = data;
        }
        else
        {
            sectionMapDictionary.Add(data.mapId, data);
        }
    }

    public static void SetDefaultChapter(SSectionChapterDefaultData data)
    {
        if (sectionChapterDictionary.ContainsKey(data.chapterId))
        {
            sectionChapterDictionary[data.chapterId] = data;
        }
        else
        {
            sectionChapterDictionary.Add(data.chapterId, data);
        }
    }

    /// <summary>
    /// Keyed by sectionId, the same key used for player sections.
    /// </summary>
    public static void SetDefaultSection(SSectionDefaultData data)
    {
        int key = data.sectionId;

        if (sectionDictionary.ContainsKey(key))
        {
            sectionDictionary[key] = data;
        }
        else
        {
            sectionDictionary.Add(key, data);
        }
    }

    public static void SetUserMap(SUserSectionMapData data)
    {
        if (userMapDictionary.ContainsKey(data.mapId))
        {
            userMapDictionary[data.mapId] = data;
        }
        else
        {
            userMapDictionary.Add(data.mapId, data);
        }
    }

    public static void SetUserChapter(SUserSectionChapterData data)
    {
        if (userChapterDictionary.ContainsKey(data.chapterId))
        {
            userChapterDictionary[data.chapterId] = data;
        }
        else
        {
            userChapterDictionary.Add(data.chapterId, data);
        }
    }

    /// <summary>
    /// Keyed by the configured sectionId, so GetUserSection takes the same id as GetDefaultSection.
    /// </summary>
    public static void SetUserSection(SUserSectionData data)
    {
        int key = data.sectionId;

        if (userSectionDictionary.ContainsKey(key))
        {
            userSectionDictionary[key] = data;
        }
        else
        {
            userSectionDictionary.Add(key, data);
        }
    }



    /// <summary>
    /// Returns null rather than throwing when the id was never registered.
    /// </summary>
    public static SSectionMapDefaultData GetDefaultMap(int key)
    {
        if (sectionMapDictionary.ContainsKey(key))
        {
            return sectionMapDictionary[key];
        }

        return null;
    }

    public static SSectionChapterDefaultData GetDefaultChapter(int key)
    {
        if (sectionChapterDictionary.ContainsKey(key))
        {
            return sectionChapterDictionary[key];
        }

        return null;
    }

    public static SSectionDefaultData GetDefaultSection(int key)
    {
        if (sectionDictionary.ContainsKey(key))
        {
            return sectionDictionary[key];
        }

        return null;
    }



    public static SUserSectionMapData GetUserMap(int key)
    {
        if (userMapDictionary.ContainsKey(key))
        {
            return userMapDictionary[key];
        }

        return null;
    }

    public static SUserSectionChapterData GetUserChapter(int key)
    {
        if (userChapterDictionary.ContainsKey(key))
        {
            return userChapterDictionary[key];
        }

        return null;
    }

    public static SUserSectionData GetUserSection(int key)
    {
        if (userSectionDictionary.ContainsKey(key))
        {
            return userSectionDictionary[key];
        }

        return null;
    }



    /// <summary>
    /// Replaces the three player dictionaries with new empty ones; records already handed out are
    /// unchanged, and the configuration dictionaries are untouched.
    /// </summary>
    public static void ClearUserData()
    {
        userMapDictionary = new Dictionary<int, SUserSectionMapData>();
        userChapterDictionary = new Dictionary<int, SUserSectionChapterData>();
        userSectionDictionary = new Dictionary<int, SUserSectionData>();
    }

    public static List<SUserSectionChapterData> GetAllChapters()
    {
        if (userChapterDictionary == null)
        {
            return null;
        }
        // Returns a new list, so adding to or removing from it leaves the index unchanged; the
        // records themselves are shared.
        return new List<SUserSectionChapterData>(userChapterDictionary.Values);
    }
    public static List<SUserSectionData> GetAllSections()
    {
        if (userSectionDictionary == null)
        {
            return null;
        }
        return new List<SUserSectionData>(userSectionDictionary.Values);
    }
}
