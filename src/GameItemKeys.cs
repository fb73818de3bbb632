/*
 * Defines the numeric keys the UI code uses to identify buttons and pages. UIButtonKey gives each
 * button a fixed value, grouped in blocks of a hundred per screen. UIPageKeys numbers the pages
 * one after another. Every value is written out, so the order of the declarations never changes a
 * number.
 */
using UnityEngine;

public class GameItemKeys
{
	/// <summary>
	/// Each screen's buttons sit in their own block of a hundred: 0 to 11 for the top-level
	/// entries, 100s for the main page, 200s for instances, 300s for athletics, 400s for combine,
	/// 500s for the store, 600s for social, 700s for options and 800s for the main page activity
	/// entries. A new key needs an unused number inside its screen's block. If two names share a
	/// value, code that compares keys or switches on them cannot tell them apart.
	/// </summary>
	public enum UIButtonKey
	{
		// 按钮大条目1号
		BTN_MainPage = 0,
		BTN_Instance = 1,
		BTN_Athletics = 2,      // 竞技场
		BTN_Combine = 3,
		BTN_Store = 4,
		BTN_Social = 5,     // 社交界面
		BTN_Promotion = 6,
		BTN_Option = 7,
		BTN_Team = 8,
		BTN_Dungeon_t = 9,
		BTN_Challenge = 10, //小功能
		BTN_Knapsack = 11,  // 背包界面
		//按钮大条目1号
		BTN_MainPage_Guide = 100,
		BTN_MainPage_Movable = 101,
		BTN_MainPage_CardGroup = 102,
		BTN_MainPage_EquipMent = 103,
		BTN_MainPage_Change = 104,  // 注销按钮
		BTN_MainPage_Strengthen = 105,
		BTN_MainPage_ReturnToMain = 106,
		BTN_MainPage_Option = 107,   // 主界面，右上角的设置按钮
		BTN_MainPage_Entrance = 108,
		BTN_MainPage__Back = 109, // 返回，（根据场景的不同，它所指向的界面不同了）
		BTN_MainPage_Test = 110,	


		// **************副本********
		BTN_Instance_Return = 200,  // 返回
		BTN_Instance_Section = 201,  // 剧情
		BTN_Instance_Tower = 202,    // 恶魔塔
		BTN_Instance_Dungeon = 203,  // 抽到副本
		BTN_Instance_Demon = 204,    // 恶魔副本
		BTN_Instance_Elite = 205,    // 精英副本
		BTN_Dungeon = 206,    //挑战副本入口
		// **************竞技界面*******
		BTN_Athleitcs_Page0Return = 300,    // 竞技界面0返回按钮
		BTN_AthleitcsPage0_matching = 301,
		BTN_AthleitcsPage0_honor = 302,     // 排名界面
		BTN_AthleitcsPage0_auctionRoom= 303,
		BNT_AthleitcsPage0_matchopp1 = 304,
		BNT_athleitcspage0_matchopp2 = 305,
		BNT_athleitcsPage0_figh = 306,
		BTN_AthleitcsPage1Return = 340,
		BTN_AthleitcsPage1Refresh = 341,
		BTN_AthliticsPage2Return = 350,
		BTN_AthliticsPage2PriceDown = 351,
		BTN_AthliticsPage2PriceUp = 352,
		BTN_AthliticsPage2ReturnPrice = 353,
		BTN_AthliticsPage2OfferPrice = 354,




		// ==================================================
		// 强化界面
		// ==================================================
		BTN_CombinePage0_ToCEnhance = 400,   // 强化界面，按钮
		BTN_CombinePage0_ToSEnhance = 401,
		BTN_CombinePage0_ToSSEnhance = 402,
		BTN_CombinePage0_ToEEnhance = 403,
		BTN_CombinePage0_ToCCombine = 404,
		BTN_CombinePage0_ToFCombine = 405,
		BTN_CombinePage0_ToBreakThrough = 406,

		BTN_CombinePage1_Return = 410,
		BTN_CombinePage1_EnhanceComfrom = 411,
		/// <summary>
		/// The sort keys continue at 413 straight after 411, and 412 is not assigned.
		/// </summary>
		BTN_CombinePage1_OrderByStar = 413,
		BTN_CombinePage1_OrderByLv = 414,
		BTN_CombinePage1_OrderByTime = 415,
		BTN_CombinePage1_OrderByAttribute= 416,

		BTN_CombinePage2_Return = 430,
		BTN_CombinePage2_EConform = 431,

		BTN_CombinePage3_Return = 440,
		BTN_CombinePage3_EConform = 441,

		BTN_CombinePage4_Return = 450,
		BTN_CombinePage4_EConform = 451,


		BTN_CombinePage6_Return = 460,
		BTN_CombinePage6_BreakThrough = 461,



		BTN_CombinePage5_Return = 480,
		BTN_CombinePage5_CardChip = 481,
		BTN_CombinePage5_EquipChip = 482,
		BTN_CombinePage5_SkillChip = 483,
		BTN_CombinePage5_SummonChip = 484,






		
		  // ====================================
		  //            商店界面
		  // =====================================
		  BTN_StorePage0_Recharge = 500,
		  BTN_StorePage0_CardBag1 = 501,
		  BTN_StorePage0_CardBag2 = 502,
		  BYN_StorePage0_CardBag3 = 503,
		  BYN_StorePage0_CardBag4 = 504,
		  BYN_StorePage0_CardBag5 = 505,
		  BYN_StorePage0_CardBag6 = 506,
		  BYN_StorePage0_CardBag7 = 507,


		  BTN_StorePage1_CardBag1Return = 520,     //任务界面1 返回
		  BTN_StorePage1_CardBag1Button01 = 521,     // 任务界面一 确认
		  BTN_StorePage1_CardBag1Button02 = 522,     // 任务界面一 确认
		  BTN_StorePage1_CardBag1Button03 = 523,     // 任务界面一 确认
		  BTN_StorePage1_CardBag1Button04 = 524,     // 任务界面一 确认
		  BTN_StorePage1_CardBag1Button05 = 525,     // 任务界面一 确认

		  /// <summary>
		  /// The two card-pool actions share the store block at 530 and 531, after Page1's 520 to
		  /// 525.
		  /// </summary>
		  BTN_StorePage_CardBugPump = 530,      // 购买这个代币卡池

		  BTN_StorePage_CardBugshow  = 531, // 查看

		  // ======================================
		  // 社交界面
		  // ======================================
		  BTN_Social_Send = 600,       //  发送按钮
		  BTN_Social_Friendlist = 601, //好友列表界面
		  BTN_Social_Search = 602,     // 搜索界面
		  BTN_Social_Cancel = 603,     //邀请列表界面
		  BTN_Social_Delet = 604,
		  BTN_Social_Chat = 605,        //聊天室
		  BTN_Social_AddFriend = 606,
		  BTN_Social_Reject = 607,
		  BTN_Social_Agree = 608,
		  BTN_Social_ReturnToSM = 609,   // 返回到社交主界面

		  // ======================================
		  // 设置界面
		  // ======================================
		  BTN_Option_Image = 700,             // 形象设置
		  BTN_Option_Set = 701,               // 游戏设置
		  BTN_Option_BugReport = 702,         // bug反馈
		  BTN_Option_About = 703,             // 关于我们
		  BTN_Option_Notice = 704,            // 公告
		  BTN_Option_Account = 705,
		  BTN_Option_ReturnO = 706,             //返回退出登录
		  BTN_Option_ReturnM = 707,
		  BTN_Option_weiboadd = 708,           // 点击微博
		  BTN_Option_Siteadd = 709,            // 点击官网
		  BTN_Option_appadd  = 710,            // 点击App Store
		  BTN_Option_CkforUpdate  = 711,        //检查更新
		  BTN_Option_Edit = 712,                //编辑
		  BTN_Option_AcBundle = 713,            //绑定
		  BTN_Option_PassWord = 714,            //修改密码
		  BTN_Opion_QuitLogin = 715,            //退出当前登录账号
		  BTN_Option_Cancel   = 716,             //取消退出 登录账号
		  BTN_Option_SureChange  = 717,          //确认退出 登录按钮
		  BTN_Option_Submit0     = 718,          //0 确认修改密码
		  BTN_Option_Submit1     = 719,          //1 确认修改密码
		  BTN_Option_Submit2     = 720,          //2 确认修改密码
		  BTN_Option_ChangeName  = 721,          //修改昵称
		  BTN_Option_ChangeHead  = 722,          //修玫头像
		  BTN_Option_notice = 723,               //消息通知按钮
		  BTN_Option_image = 724,					//画面选项
		  BTN_Option_Music = 725,					//音乐开关
		  BTN_Option_MusEffect = 726,				//音效开关
		  BTN_Option_return = 727,					//左上角返回按钮

		  // ==========================================
		  //    主界面 活动界面
		  // ===========================================
		  BTN_MainPage_Activity = 801,			//活动			
	      BTN_MainPage_Section  = 802,			//剧情	
		  BTN_MainPage_Elite    = 803,			//精英	
		  BTN_MainPage_SpecialChapter = 804,	//特殊关	
		  BTN_MainPage_Task = 805,				//任务	
		  BTN_MainPage_PVP = 806,				//PVP	
		  BTN_MainPage_DNF = 807,				//DNF	
		  BTN_MainPage_Demon = 808,				//恶魔	
		  BTN_MainPage_Tower = 809,				//试炼场	
	}

	// SUIModel的getpage的key值
	public enum UIPageKeys
	{
		/// <summary>
		/// Page keys run from 0 to 56 with no gaps. A new page is added most easily at the end with
		/// 57. Inserting one in the middle would mean renumbering every key after it by hand.
		/// </summary>
		PC_FirstLoading_0 = 0,

		PC_MainPage_0 = 1,
		PC_MainPage_1 = 2,
		PC_MainPage_4 = 3,
		PC_MainPage_Option = 4,

		PC_MainPage_Op_Image = 5,
		PC_MainPage_Op_Set = 6,
		PC_MainPage_Op_BugReport = 7,
		PC_MainPage_Op_About = 8,
		PC_MainPage_Op_Notice = 9,
		PC_MainPage_Op_Account = 10,
		PC_MainPage_CardPack   = 11,  // 卡包
		PC_MainPage_CardBag    = 12,  // 卡包
		PC_MainPage_Equip      = 13,

		PC_Team_Index = 14,

		// 副本
		PC_Instance_0 = 15,
		PC_Instance_1 = 16,
		PC_Instance_Index = 17,
		PC_Instance_Chapter = 18,
		PC_Instance_Section = 19,
		PC_Instance_TowerIndex = 20,
		PC_Instance_Tower = 21,
		PC_Instance_Demon = 22,
		PC_Activity_Main = 23,	// 活动界面的主界面

		PC_Challenge = 24,
		PC_Challenge_Detail = 25,




		PC_AthleticsPage_0 = 26,        //竞技界面首页
		PC_AthleticsPage_1 = 27,        //选择对手、竞拍界面
		PC_AthleticsPage_2 = 28,        //竞拍界面
		PC_AthleticsPage_3 = 29,        //手动选择对手界面


		PC_Combine_0 = 30,					//强化界面
		PC_Combine_1 = 31,					//强化界面1
		PC_Combine_2 = 32,					//强化界面2
		PC_Combine_3 = 33,
		PC_Combine_4 = 34,
		PC_Combine_5 = 35,
		PC_Combine_6 = 36,
		PC_Combine_7 = 37,


		// 商店界面
		PC_StorePage_0 = 38,     // 商店界面
		PC_StorePage_1 = 39,     // 商店界面1
		PC_StorePage_2 = 40,
		PC_StorePage_3 = 41,
		PC_StorePage_4 = 42,
		PC_StorePage_5 = 43,
		PC_StorePage_Common = 44,
		PC_StorePage_Recharge = 45,





		//  背包界面
		PC_KnapsackPage_0 = 46,     // 背包界面0

		PC_SocialPage_0 = 47,     //社交界面0
		PC_SocialPage_1 = 48,
		PC_OptionPage_0 = 49,     //设置界面0
		PC_OptionPage_1 = 50,
		PC_OptionPage_2 = 51,
		PC_OptionPage_3 = 52,
		PC_OptionPage_4 = 53,
		PC_Dundegon_0 = 54,     // 挑战副本入口

		PC_LadderMain = 55,
		PC_MissionsMain = 56,
	}
}
