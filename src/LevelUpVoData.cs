/*
 * Pairs two SUserData snapshots, oldInfo and newInfo, with no parsing.
 */
using LitJson;

public class LevelUpVoData : VOData {

    public SUserData oldInfo;
    public SUserData newInfo;
}
