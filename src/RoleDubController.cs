/*
 * Indexes voice clip names per card from the asset bundles found under the key "dubsound". It
 * picks one clip at random while avoiding an immediate repeat, and plays it once the clip is
 * loaded. InitDubInfos must run before GetRandomDubNameByCardID can find anything. The single
 * lazily created instance holds the index, the last pick and the audio source of the last dub it
 * started.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoleDubController
{
    /// <summary>
    /// Maps the prefix before the underscore in each resource name to the full names sharing it.
    /// The prefix is compared against a card ID converted to a string.
    /// </summary>
    Dictionary<string, List<string>> dubSoundDic = new Dictionary<string, List<string>>();
    RoleDubController()
    {

    }
    static RoleDubController _instance = null;
    static readonly object lockHelper = new object();
    /// <summary>
    /// Double-checked lock. The outer test skips locking once the instance exists, and the inner
    /// test stops two threads that both saw null from each building an instance.
    /// </summary>
    public static RoleDubController GetInstance()
    {
        if (_instance == null)
        {
            lock (lockHelper)
            {
                if (_instance == null)
                {
                    _instance = new RoleDubController();
                }
            }
        }

        return _instance;
    }

    public void InitDubInfos()
    {
        BundleInfoReference bundleinfo = AssetBundleManager.GetInstance().GetBundleInfo();
        List<SAssetBundleData> dublist = bundleinfo.GetAssetBundleByKeyName("dubsound");
        string[] onedub = null;
        Dictionary<string, ResourceData> resourceDic = null;
        foreach (SAssetBundleData bundle in dublist)
        {
            resourceDic = bundle.GetResourceDic();
            foreach (string key in resourceDic.Keys)
            {
                // Only names with exactly one underscore are kept. For example, "1001_2" is filed
                // under "1001", while "1001" or "1001_a_b" are skipped.
                onedub = key.Split('_');
                if (onedub == null || onedub.Length != 2)
                {
                    continue;
                }
                   
                if (!dubSoundDic.ContainsKey(onedub[0]))
                {
                    dubSoundDic.Add(onedub[0], new List<string>());
                }
                dubSoundDic[onedub[0]].Add(key);
            }
        }
            
    }
    string lastrandres = string.Empty;
    List<string> randcontainer = new List<string>();
    public string GetRandomDubNameByCardID(int cardid)
    {
        if (dubSoundDic.ContainsKey(cardid.ToString()))
        {
            randcontainer.Clear();
            foreach (string dubname in dubSoundDic[cardid.ToString()])
            {
                randcontainer.Add(dubname);
            }

            // The previous pick is dropped only when another choice remains. A card with one clip
            // therefore always returns it, and a card with two alternates between them on
            // consecutive calls. lastrandres is shared by all cards; removing a name that belongs
            // to another card leaves the list as it was.
            if (lastrandres != string.Empty && randcontainer.Count > 1)
            {
                randcontainer.Remove(lastrandres);
            }
            // Range with int bounds excludes the maximum, so ran is a valid index from 0 to Count
            // - 1.
            int ran = UnityEngine.Random.Range(0, randcontainer.Count);
            lastrandres = randcontainer[ran];
            return lastrandres;
        }
        return  string.Empty;
    }
    AudioSource currentAudioSource;
    /// <summary>
    /// The callback gets the clip length in seconds, or -1 when loading returned nothing. On
    /// success, the previously started dub is stopped before the new one plays.
    /// </summary>
    public void PlayDubSoundByID(int cardid,CallBackWithObj callback=null)
    {
        string dubname = GetRandomDubNameByCardID(cardid);
        AssetBundleManager.GetInstance().LoadResFromNet(dubname, delegate(object res)
        {
            if(res==null)
            {
                if (callback != null)
                {
                    callback(-1f);
                }
                return ;
            }
            if (currentAudioSource != null)
            {
                currentAudioSource.Stop();
            }
            AudioClip audioclip = res as AudioClip;
            if (callback != null)
            {
                callback(audioclip.length);
            }
            currentAudioSource = SoundManager.Instance.playEffect(audioclip, 1f);
        });
    }
}
