// Controller ids (keys of ControllerManager.uistateCtrlDic), from the literal ids the code passes.
public enum TabName
{
	FirstLOADING = 0,
	LOGIN = 1,
	ATHLETICS = 3, // core buttons 0-5 open id button+1, all but button 2 (BTN_Athletics), which opens KNAPSACK
	COMBINE = 4,
	STORE = 5,
	OPTION = 6,
	CORE_MENU = 7, // nothing fixes CORE_MENU, MISSON_CONTROL: first free ids (2 is BTN_Instance's raw id)
	MISSON_CONTROL = 8,
	TEAM = 10,
	STRINTER_WAR_LADDER = 11,
	KNAPSACK = 12, // UIButtonKey.BTN_Knapsack (11) + 1
	PASS_LEVEL = 14,
	PLAY_LINE = 15,
	DEMON_COULD = 16,
	DEMON_INVADE = 17,
	ACTIVITY = 18,
	CRUSADA = 19,
}

// Default page of each controller: the GameItemKeys.UIPageKeys page it registers.
public enum Page
{
	FIRSTLOADING_VIEW = 0,
	MAIN_PAGE = 1,
	TEAM_LEVELUP = 14,
	SECTION_PAGE = 18,
	DEMON_TOWER_PAGE = 20,
	DEMON_INVADE_DEFEND_PAGE = 22,
	ACTIVITY_PAGE = 23,
	CHALLENGE_PAGE = 24,
	ATHLETICS_PAGE = 26,
	COMBINE_PAGE = 31,
	STORE_SCREEN = 38,
	KNAPSACK_SCREEN = 46,
	SOCIAL_PAGE = 47,
	DUNGEON_PAGE = 54,
	LADDER_PAGE = 55,
	MISSIONS_INFO_PAGE = 56,
}
