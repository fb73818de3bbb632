/*
 * At start, fills a test achievement record and hands it to the DungeonAchivementViewLogic on the
 * same object. With showTime the record gets a reset time of 200; otherwise it gets -1 and three
 * tasks.
 */
using UnityEngine;

public class TestDungeonTaskView : MonoBehaviour {

	public bool showTime = true;

	// Use this for initialization
	void Start () {



		DungeonAchivementViewLogic logic = this.gameObject.GetComponent<DungeonAchivementViewLogic> ();
		SDungeonAchievementDataVO testVo = new SDungeonAchievementDataVO ();

		testVo.title = "我是标题";

		if (showTime) 
		{
			testVo.resetTime = 200;
		} 
		else 
		{
			testVo.resetTime = -1;
			for (int i = 0; i < 3; i++) 
			{
				SDungeonAchievementDataVO.TaskData task = new SDungeonAchievementDataVO.TaskData();
				task.desc = "desc" + i;
				
				testVo.tasks.Add(task);
			}
		}

		logic.installData (testVo, null, null);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
