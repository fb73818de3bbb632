/*
 * Debug panel that starts battles either from a local text file or from a server request for a
 * numeric id. The file is read into a list with one JSON battle per line. The first line starts
 * the battle, and each return with result 0 feeds the next line into ContinueBattle. Any other
 * result resets the list and index and shows the main camera's Anchor again. Awake wires all
 * buttons and then hides the panel until SetDebug turns it on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using LitJson;
using UnityEngine;


    /// <summary>
    /// Battle模块控制器;
    /// </summary>
    public class SBattleDebugController : MonoBehaviour
    {
        private UIButton buttonStart;

        private Transform localPart;
        private UIButton localStartBtn;
        private UIInput localInput;

        private Transform netPart;
        private UIButton NetStartBtn;
        private UIInput netInput;


        /// <summary>
        /// One entry per line of the loaded file; each entry is parsed as a JSON battle.
        /// </summary>
        private List<string> localBattleDatalist;
        /// <summary>
        /// Index of the line being played; set back to 0 only when a battle returns a non-zero
        /// result.
        /// </summary>
        private int currentLocalDataIndex = 0;


        public SBattleDebugController()
        {

        }
        /// <summary>
        /// Wiring runs before the object is deactivated, so the panel is ready whenever
        /// SetDebug(true) shows it.
        /// </summary>
        private void Awake()
        {
            Init();
            gameObject.SetActive(false);
        }
        private void Init()
        {
            // Found anywhere under this transform by name; the "start" and "Input" children are
            // looked up directly under the local and net parts.
            buttonStart = UTTools.DeepChildSearch(transform, "buttonStart").GetComponent<UIButton>();
            EventDelegate.Add(buttonStart.onClick, () =>
            {
                OnDebugBtnStart();
            });

            localPart= UTTools.DeepChildSearch(transform,"local");
            localStartBtn = localPart.FindChild("start").GetComponent<UIButton>();
            EventDelegate.Add(localStartBtn.onClick, () =>
            {
                OnLocalStart();
            });
            localInput = localPart.FindChild("Input").GetComponent<UIInput>();
            localPart.gameObject.SetActive(false);

            netPart = UTTools.DeepChildSearch(transform, "net");
            NetStartBtn = netPart.FindChild("start").GetComponent<UIButton>();
            EventDelegate.Add(NetStartBtn.onClick, () =>
            {
                OnNetStart();
            });
            netInput = netPart.FindChild("Input").GetComponent<UIInput>();
            netPart.gameObject.SetActive(false);
        }



        public void SetDebug(bool bactive)
        {
            gameObject.SetActive(bactive);
        }

        private void OnDebugBtnStart()
        {
            // Both parts start hidden and are flipped together, so they show and hide as a pair.
            localPart.gameObject.SetActive(!localPart.gameObject.activeInHierarchy);
            netPart.gameObject.SetActive(!netPart.gameObject.activeInHierarchy);
        }
    /// <summary>
    /// Returns null when the file is missing or cannot be opened. Otherwise it returns every line
    /// in order, including empty ones.
    /// </summary>
    private List<string> GetLocalBattleData(string path)
    {
        if (!File.Exists(path))
        {
            return null;
        }
        StreamReader sr = null;
        try
        {
            sr = File.OpenText(path);
        }
        catch (System.Exception ex)
        {
            Debug.LogWarning("OnLocalStart:"+ex.ToString());
            return null;
        }

        List<string> battleDataList = new List<string>();
        string allStr = string.Empty;
        while ((allStr = sr.ReadLine()) != null)
        {
            battleDataList.Add(allStr);

        }

        sr.Close();
        sr.Dispose();
        return battleDataList;
    }

        private void OnLocalStart()
        {
            string fileName = localInput.value;
            // The entered name is taken as a path relative to Application.dataPath.
            string path = Application.dataPath + "/" +  fileName;
            localBattleDatalist = GetLocalBattleData(path);
            if (localBattleDatalist != null&& localBattleDatalist.Count>0)
            {
                // The Anchor under the main camera stays hidden while the battle runs;
                // OnBattleReturn shows it again when a run ends.
                Camera.main.transform.Find("Anchor").gameObject.SetActive(false);
                // JsonMapper.ToObject throws if the line is not valid JSON.
                JsonData testdata = JsonMapper.ToObject(localBattleDatalist[currentLocalDataIndex]);
                Singleton<SNormalBattleController>.GetInstance().StartBattle(testdata, OnBattleReturn, "localDebug", "1",true);
            }

        }

        private void OnNetStart()
        {
            int fuid = -1;
            // Input that is not an integer sends no request.
            bool tryBool = int.TryParse(netInput.value, out fuid);
            if (!tryBool)
            {
                return;
            }

            //测试一下服务器的请求
            WWWForm form = new WWWForm();
            form.AddField("fuid", fuid);
            form.AddField("manual", 0);
            form.AddField("module", "test");
		    HttpClient.GetInstance().Request(ConfigStrings.BATTLE_REQUEST, form,  response => {

			    JsonData jsonData = response.DetailData;
                Debug.Log("response:"+response.resString);
                Camera.main.transform.Find("Anchor").gameObject.SetActive(false);
                // Network battles share OnBattleReturn. With no local list loaded, a result of 0
                // there does nothing.
                Singleton<SNormalBattleController>.GetInstance().StartBattle(jsonData, OnBattleReturn, "test", "1", true);
            
            }, false);
          
        }

        /// <summary>
        /// Anything that is not an SBattleData is ignored. Example with three lines: at index 0 a
        /// result of 0 moves to index 1 and continues. At index 2 a result of 0 fails the Count
        /// &gt; 3 check, so nothing happens and the Anchor stays hidden.
        /// </summary>
        private void  OnBattleReturn(System.Object obj)
        {
            SBattleData batata = obj as SBattleData;
            if (batata != null)
            {
                if (batata.BattleResult == 0)
                {
                    if (localBattleDatalist != null &&localBattleDatalist.Count> currentLocalDataIndex + 1)
                    {
                        ++currentLocalDataIndex;

                        JsonData testdata = JsonMapper.ToObject(localBattleDatalist[currentLocalDataIndex]);
                        Singleton<SNormalBattleController>.GetInstance().GetBattleController().ContinueBattle(testdata);
                    }
                }
                else
                {

               

                    currentLocalDataIndex = 0;
                    localBattleDatalist = null;

                    Debug.Log("localDebug End!!");
                    Camera.main.transform.Find("Anchor").gameObject.SetActive(true);
                }
            }
        }
    


}
