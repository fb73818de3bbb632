
/// <summary>
/// Holds the client's shared configuration as public fields: server and resource roots, relative
/// request routes for each game feature, Chinese player-facing text, format templates, sprite and
/// atlas names, and two string arrays. Nothing here computes anything, so other code reads each
/// value directly by name. Fields declared static are ordinary mutable fields that any code may
/// reassign at runtime. Const fields are fixed at compile time and copied into every caller, so
/// changing a const needs a rebuild of the code that reads it.
/// </summary>
public class ConfigStrings
{
	/// <summary>
	/// Ends with a slash, so a relative route such as GET_USER can be joined to it by plain
	/// concatenation without adding a separator.
	/// </summary>
	public static string SERVER_ROOT = "http://203.0.113.10/";
    public static string CHAT_SERVER_ROOT = string.Empty;
    public static string CHAT_SERVER_PORT = string.Empty;

	/// <summary>
	/// Kept as text, not a number; an ordinal string comparison orders "0.10.0" before "0.9.0", so
	/// two versions have to be compared part by part as numbers after splitting on the dots.
	/// </summary>
	public static string CLIENT_VERSION = "0.1.0";
	public static string CLIENT_INFO = "Thisisclientinfo";
	/// <summary>
	/// Holds the same language code that LOCALLANGUAGE embeds in its query fragment; the two are
	/// separate fields, so switching language means updating both.
	/// </summary>
	public static string LANGUAGE = "zh_cn";
	//Get Server Address End

	//PHP parameters
	public static string LOCALPLATFORM = "&phpp=ios";
	/// <summary>
	/// Like LOCALPLATFORM, starts with '&amp;' rather than '?', so it can only follow a route that
	/// already has a query: "spp.php?do=login" + LOCALLANGUAGE gives
	/// "spp.php?do=login&amp;phpl=zh_cn".
	/// </summary>
	public static string LOCALLANGUAGE = "&phpl=zh_cn";
	// phpLogin Server address
	public static string SPP_SERVER_ROOT = "http://login.sample-game.example:8080/";
	public static string GAME_NAME = "ELDARA-QQ-ANDROID-ZH_CN_PR2";
    /// <summary>
    /// Ends with a slash like SERVER_ROOT, so an asset bundle path can be appended directly.
    /// </summary>
    public static string RESOURCE_ROOT = "http://203.0.113.11:8080/cdn/AssetBundles/";
    /// <summary>
    /// A bare platform name with no leading '&amp;' and no parameter key, unlike LOCALPLATFORM, so
    /// it is not a ready-made query fragment.
    /// </summary>
    public static string TARGET_PLATFORM = "Android";
	//PHP requests,operations

	public static string OP_SERVER_LIST = "spp.php?do=serverlist";
	/// <summary>
	/// Each route from here on is a relative path whose query already starts with '?do=' and names
	/// the server action, so any further parameters must be added with '&amp;', never a second '?'.
	/// </summary>
	public static string OP_SLOGIN = "spp.php?do=slogin";
	public static string OP_LOGIN = "spp.php?do=login";
    public static string OP_QQ_LOGIN = "spp.php?do=QQSlogin";
    public static string OP_WECHAT_LOGIN = "spp.php?do=WeChatSlogin";
	public static string OP_REGISTER = "spp.php?do=reg";

	/// <summary>
	/// Declared const, unlike most routes around it, so it can be used as a switch case label or an
	/// attribute argument, but it cannot be reassigned at runtime.
	/// </summary>
	public const string HEARTBEAT_REQUEST = "user.php?do=Heartbeat";

	/// <summary>
	/// These login.php routes are separate from the spp.php login routes above; each names its own
	/// server script and action.
	/// </summary>
	public static string LOGIN_SPPLOGIN = "login.php?do=SppLogin";
	public static string LOGIN_CREATE_USER = "login.php?do=Create";

	public static string GET_VERSION = "login.php?do=GetVersion";

	//gamelogic
	public static string GET_USER = "user.php?do=GetUser";
	public static string GET_CardPack = "card.php?do=GetCardPack";
    public static string GET_OTHER_USER_CARDPACK = "card.php?do=ShowCardPack";
	
	public static string GET_ALLUSERCARDS = "card.php?do=GetAllUserCards";
	public static string GET_ALLUSEREQUIPMENTS = "card.php?do=GetAllUserEquipments";
	public static string GET_ALLUSERSUMMONS = "card.php?do=GetAllUserSummons";
	public static string GET_ALLUSERSUMMONSKILLS = "card.php?do=GetAllUserSummonSkill";
    public static string GET_AllNPCSKILLS = "card.php?do=GetAllNpcSkill";
    /// <summary>
    /// The class mixes const and static routes within the same group; only the static ones can be
    /// redirected at runtime, so moving a whole feature to another script means handling both
    /// kinds.
    /// </summary>
    public const string GET_USERGAMEITEMLIST = "prop.php?do=GetUserPropList";
    public const string GET_ALLGAMEITEM = "prop.php?do=GetPropList";
    public const string GET_ALL_USER_NPC_SKILL = "card.php?do=GetAllUserNpcSkill";
    /// <summary>
    /// Although listed with the card data requests, this one targets section.php, as does
    /// GET_ALLMONSTERCARD below.
    /// </summary>
    public const string GET_ALLNPCS = "section.php?do=GetAllNpcInfo";
	public static string GET_ALLUSERCHIPS = "combine.php?do=GetUserChip";

	public static string GET_CARDPACK_LIMIT = "card.php?do=GetCardPackLimit";
	public static string GET_ALLMONSTERCARD = "section.php?do=GetAllMonster";

	//set
	public static string SET_CARDPACK = "card.php?do=SetCardPack";
	public static string SET_DEFAULT_CARDPACK = "card.php?do=SetDefaultPack";
	public static string SET_CARD_EQUIP = "card.php?do=SetUserCardEquipment";
	public static string SET_SUMMON_SKILL = "card.php?do=SetUserSummonSkill";
	public static string CARD_SKILL_LEVELUP = "card.php?do=SkillLevelUp";

	public static string CARD_UPGRADE = "card.php?do=CardAdvance";

    //潜龙
    public static string GET_PVE = "pve.php?do=GetUser";

	//examination
	public static string GET_SECTION = "section.php?do=GetUserSection";
    
	/// <summary>
	/// Section, tower, demon and general battles each start with a do=FirstFight action on their
	/// own script, and several scripts also have a do=Battle action, so the game mode is told apart
	/// by which script is named, not by the action.
	/// </summary>
	public static string START_SECTION_BATTLE = "section.php?do=FirstFight";
    public static string SECTION_SEARCH = "section.php?do=Search";
	public static string GET_CHAPTER_REWARD = "section.php?do=ReceiveStarReward";

	//神魔塔
	public static string GET_TOWER = "tower.php?do=GetTowerList";
	public static string RESET_TOWER = "tower.php?do=ResetTower";
	public static string SELECT_TOWER = "tower.php?do=SelectTower";
	public static string TOWER_NEXT_FLOOT = "tower.php?do=NextFloor";
	public static string TOWER_FIGHT = "tower.php?do=FirstFight";
	/// <summary>
	/// TOWER_AUTOFIGHT and MANUAL_TBATTLE hold the same route string; they are separate fields, so
	/// reassigning one leaves the other unchanged.
	/// </summary>
	public static string TOWER_AUTOFIGHT = "tower.php?do=Battle";

    public static string GET_MAX_SECTION = "section.php?do=GetMaxUserSectionID";

    //地下城
    public static string GET_ALL_DUNGEON_LIST = "dungeon.php?do=GetAllDungeonList";
    public static string GET_DUNGEON_INFO = "dungeon.php?do=GetDungeonInfo";
    /// <summary>
    /// Dungeon routes switch between const and static within the group; the const ones are baked
    /// into callers at compile time.
    /// </summary>
    public const string DUNGEON_GET_ITEMLIST = "dungeon.php?do=GetAllItems";
    public const string DUNGEON_RESET = "dungeon.php?do=ResetDungeon";
    public const string DUNGEON_RESETTASK = "";
    public const string DUNGEON_GET_AWARD = "dungeon.php?do=GetDoneReward";
    public static string GET_DUNGEON_FLOOR = "dungeon.php?do=ShowFloorInfo";
    public static string GET_DUNGEON_SHOP = "dungeon.php?do=GetShopList";
    public static string REFRESH_DUNGEON_SHOP = "dungeon.php?do=ResetShopList";
    public static string BUY_DUNGEON_SHOP = "dungeon.php?do=BuySomething";
    public static string GET_DUNGEON_ACHIEVEMENT = "dungeon.php?do=GetTargetList";
    public static string REFRESH_DUNGEON_ACHIEVEMETN = "dungeon.php?do=RefreshTargetList";
    /// <summary>
    /// From here to GET_ALL_SAVE_INFO the routes are const and span several scripts (tournament,
    /// user, card, notice, freshguide, index, shop, viptable), grouped by declaration order rather
    /// than by feature.
    /// </summary>
    public const string GET_TOURNAMENTDES = "tournament.php?do=TourmentContent";
    public const string GET_FIRST_SIGNIN = "user.php?do=FirstSignIn";
    public const string GET_CARD_SKILL_EFFECT = "card.php?do=GetAllCardSkillEffect";
    public const string GET_NPC_SKILL_EFFECT = "card.php?do=GetAllNpcSkillEffect";
    public const string OPTION_GET_NOTICE_AWARD = "notice.php?do=ButtonEvent";
    public const string UPDATE_NOTICE = "notice.php?do=UpdateNotice";
    public const string USERCHANGE_GET_AVATALIST = "user.php?do=GetAvatarList";
    public const string TUTORIAL_GET_DESC = "freshguide.php?do=GetAllFreshGuide";
    public const string TUTORIAL_FINISHE = "freshguide.php?do=UpdateFreshStep";
    public const string CRASH_REPORT_LOG = "index.php?do=ClientLog";
    public const string GET_TENCENT_COINS = "shop.php?do=GetTencentCoins";
    public const string GET_ALLVIP_TABLES = "viptable.php?do=GetAllViptables";
    public const string GET_VIP_GIFT_BAG = "viptable.php?do=GetVipGiftBag";
    public const string GET_ALL_SAVE_INFO = "viptable.php?do=GetAllSaveInfo";
    /// <summary>
    /// The demon routes all use demon.php; as with sections and towers, the fight starts with
    /// do=FirstFight.
    /// </summary>
    public static string DEMON_CHECK = "demon.php?do=GetUserDemonStatus";
    public static string GET_USER_DEMONS = "demon.php?do=GetUserDemons";
    public static string GET_DEMON_RECORD = "demon.php?do=GetDemonRecords";
    public static string START_DEMON_BATTLE = "demon.php?do=FirstFight";
    public static string GET_DEMON_REWARD = "demon.php?do=GetDemonsReward";

    //特殊关卡
    public static string GET_ALL_CHALLENGE_LIST = "special.php?do=getStatic";
    /// <summary>
    /// All special-stage routes live on special.php; the two read actions are written in lower
    /// camel case (getStatic, getSpecial), and the action text is sent exactly as spelled.
    /// </summary>
    public static string GET_CHALLENGE_DATA = "special.php?do=getSpecial";
    public static string CHALLENGE_BUY_COUNT = "special.php?do=BuyCount";
    public static string CHALLENGE_BUY_CD = "special.php?do=ClearCD";

    //图鉴
    public static string GET_ALLCARD = "card.php?do=GetAllCard";
    /// <summary>
    /// These catalogue routes read every card, summon, skill, equipment, section and chip
    /// definition, as opposed to the GET_ALLUSER* routes above that use per-user names.
    /// </summary>
    public static string GET_ALLSUMMON = "card.php?do=GetAllSummon";
    public static string GET_ALLSUMMONSKILL = "card.php?do=GetAllSummonSkill"; 
	public static string GET_ALLEQUIPMENT = "card.php?do=GetAllEquipment";
    public static string GET_ALLSKILL = "card.php?do=GetAllSkill";
    public static string GET_ALLSECTION = "section.php?do=GetAllSection";
    public static string GET_ALLCHIP = "combine.php?do=GetAllChip";


    public static string GET_USER_LEVEL_STATIC = "user.php?do=GetUserLevelStatic";
	//battle
	public static string BATTLE_REQUEST = "battlefight.php?do=FirstFight";
	public static string CONTINUE_BATTLE = "battlefight.php?do=Battle";
    /// <summary>
    /// Same route string as BATTLE_REQUEST, so a ladder fight uses the battlefight.php FirstFight
    /// action, while the ladder's ranking, opponent, purchase and cooldown requests go to
    /// tournament.php.
    /// </summary>
    public static string LADDER_BATTLE = "battlefight.php?do=FirstFight";
    public static string LADDER_RANKING_LIST = "tournament.php?do=RankUsers";
    public static string LADDER_COMPETITORS = "tournament.php?do=RankCompetitors";
    public static string LADDER_BUY_COUNT = "tournament.php?do=BuyCount";
    public static string LADDER_CLEAR_CD = "tournament.php?do=ClearCD";

    /// <summary>
    /// Exit from a battle is its own action on battlefight.php, while the MANUAL_* routes below go
    /// to the section, tower and dungeon scripts.
    /// </summary>
    public static string ESCAPE_BATTLE = "battlefight.php?do=BattleExit";
	public static string MANUAL_NBATTLE = "section.php?do=Battle";
	public static string MANUAL_TBATTLE = "tower.php?do=Battle";
    public static string MANUAL_DBATTLE = "dungeon.php?do=Battle";

    //option
    public static string OPTION_GETCARDIDENTIFY = "user.php?do=GetCardIdentify";
    public static string OPTION_BUGREPORT = "user.php?do=BugReport";
    public static string OPTION_GETNOTIFY = "notice.php?do=GetNoticeList";
    public static string OPTION_GETSYSTEM = "user.php?do=GetSystemConfig";
    /// <summary>
    /// All option routes use user.php except OPTION_GETNOTIFY, which uses notice.php like
    /// UPDATE_NOTICE.
    /// </summary>
    public static string OPTION_GETVERSIONUPDATE = "user.php?do=GetVersionUpdate";

    //arena
    public static string ATHLETICS_GETAREALIST = "arena.php?do=GetArenaList";
    /// <summary>
    /// The arena group spans three scripts: arena.php for fights and player data, honorshop.php for
    /// the honor shop, and bidshop.php for bidding.
    /// </summary>
    public static string ATHLETICS_GETFIGHT1 = "arena.php?do=arenaFight";
    public static string ATHLRTICS_GETFIGHT2 = "arena.php?do=Battle";
    public static string ATHLRTICS_GETPLAYERDAT = "arena.php?do=GetUserArena";
    public static string ATHLRTICD_GETSHOPLIST = "honorshop.php?do=GetShop";
    public static string ATHLRTICD_GETSHOPBUYGOODS = "honorshop.php?do=BuyGoods";
    public static string ATHLRTICD_GETSHOPREFRESH = "honorshop.php?do=RefreshShop";
    public static string ATHLRTICD_GETAUCTIONHOUS = "bidshop.php?do=GetShop";
    public static string ATHLRTICD_GETAUCTIONHOUSBIGSHOP = "bidshop.php?do=BidPrice";

    //store
    public static string STORE_GETAllCARD = "shop.php?do=GetShop";
    public static string STORE_GETPERVIEW = "shop.php?do=Preview";
    public static string STORE_BUYGOODS = "shop.php?do=BuyGoods";
    /// <summary>
    /// Energy purchase info is requested from shop.php, the same script as the store routes.
    /// </summary>
    public static string FAST_BUY_ENERGY = "shop.php?do=GetEnergyinfo";

    //social
    public static string SOCIAL_GETFRIENDLIST = "friend.php?do=GetFriends";
    public static string SOCIAL_GETADDFRIENDLIST = "friend.php?do=GetAddFriends";
    public static string SOCIAL_APPLYFRIEND = "friend.php?do=Apply";
    public static string SOCIAL_DELETEFRIEND = "friend.php?do=DelFriend";
    public static string SOCIAL_GETFRIENDAPPLYLIST = "friend.php?do=GetFriendApplys";
    public static string SOCIAL_DISPOSEFRIENDAPPLY = "friend.php?do=DisposeFriendApply";

    //daily task
    public static string DAILYTASK_GETALLTASK = "task.php?do=GetAllTask";
    public static string DAILYTASK_GETTASKLIST = "task.php?do=GetTaskList";
    public static string DAILYTASK_GETREWARD = "task.php?do=GetReward";

    //combine
    public static string COMBINE_DOENHANCE = "enhance.php?do=Enhance";
    public static string COMBINE_DOCHIPCOMBINE = "combine.php?do=ChipCombine";
    /// <summary>
    /// Same route string as SET_CARD_EQUIP, so this compound entry and the card equip entry send
    /// the same action; the fields are independent and can diverge if either is reassigned.
    /// </summary>
    public static string COMBINT_COMPOUND_EQUIP = "card.php?do=SetUserCardEquipment";
    public static string COMBINT_COMPOUND = "combine.php?do=EquipmentCombine";

    //user change
    public static string USERCHAGE_AVATA = "user.php?do=ChangeAvatar";
    public static string USERCHAGE_NICKNAME = "user.php?do=ChangeNickName";
    

	//reward text
	public const string DUNGEON_LAST_TIME = "剩余时间";
    /// <summary>
    /// Format template: {0} takes the coin cost, e.g. string.Format(DUNGEON_RESET_TIME_CONFIRM, 50)
    /// puts 50 into the message; calling string.Format with no argument after it throws
    /// FormatException.
    /// </summary>
    public const string DUNGEON_RESET_TIME_CONFIRM = "刷新需要消耗{0}个龙币，是否刷新";

	public static string CARD_GROUP = "卡组";
	public static string LATEST = "(最近)";
    public static string RECOMMEND = "(推荐)";
	public static string INSTANCE = "副本";
	public static string SECTION = "关卡";
    /// <summary>
    /// The floor number placed at {0} is wrapped in a color tag that [-] closes, so the tag text
    /// shows literally wherever that markup is not interpreted.
    /// </summary>
    public const string DUNGEON_LAYER_TITLE = "地下城 [00ff00]{0}[-] 层";
    public const string DUNGEON_CARD_GROUP = "卡组{0}";
	public static string CHAPTER_STAR_0 = "新开启";
	public static string CHAPTER_STAR_1 = "已通关";

	public static string ADD_TO_CARDGROUP = "上场";
	public static string MOVE_FROM_CARDGROUP = "下场";
	/// <summary>
	/// LEVEL_UNLOCK carries its own {0}, so string.Format(LEVEL_UNLOCK, 10) yields "10级解锁";
	/// Enhance_LockTip and levelToOpen hold only the suffix and need the number put in front by
	/// concatenation.
	/// </summary>
	public static string LEVEL_UNLOCK = "{0}级解锁";
	public static string POSITION_FRONT = "前排";
	public static string POSITION_BEHIND = "后排";

	/// <summary>
	/// The six instance tags pair by mode with the six SPRITENAME_INSTANCE_* names below, the last
	/// of which is named ROGUE rather than DEMON.
	/// </summary>
	public static string INSTANCE_TAG_SECTION = "关卡";
	public static string INSTANCE_TAG_TOWER = "塔";
	public static string INSTANCE_TAG_SPECIALSECTION = "特殊关卡";
	public static string INSTANCE_TAG_DUNGEON = "地下城";
	public static string INSTANCE_TAG_TASK = "任务卷轴";
	public static string INSTANCE_TAG_DEMON = "魔神入侵";

	public static string TOWER_RESET_COMPLETE = "重置完成";

	public static string SEARCH_REWARD = "探索奖励";
    public static string CHAPTER_REWARD = "章节奖励";
    public static string DEMON_REWARD = "魔神奖励";

	/// <summary>
	/// Takes three arguments, a name, the current floor and the floor count, split over two lines
	/// by the embedded \n; string.Format(TOWER_FLOORNAME_FORMAT, name, 3, 10) gives the name, a
	/// line break, then floor text showing 3/10.
	/// </summary>
	public static string TOWER_FLOORNAME_FORMAT = "{0} \n第{1}/{2}层";

    /// <summary>
    /// Each demon line takes one value at {0}: the finder, the damage dealt and the attack count.
    /// </summary>
    public static string DEMON_FINDER = "发现者: {0}";
    public static string DEMON_PLAYER_HP = "造成伤害: {0}";
    public static string DEMON_PLAYER_COUNT = "攻击次数: {0}";

	public const string GO_ON = "继续";
	public const string CANCEL = "取消";
	public const string GET_AWARD = "领取";
	public const string OK = "关闭";
    public const string GO_TO = "前往";
    public const string GET_AWARD_SUCCESS = "领取成功";

    public const string REFRESH = "刷新";
    public const string TODAY = "今日";
    public const string TOMRROW = "明日";
    public const string HAVE_NO_TASK = "暂无新任务";

    /// <summary>
    /// Display names for reward currencies and items; they are text only and carry no reward type
    /// code.
    /// </summary>
    public static string REWARDTYPE_COIN = "金币";
    public static string REWARDTYPE_EXP = "经验";
    public static string REWARDTYPE_GACHA_ITEM = "抽卡道具";
    public static string REWARDTYPE_TICKET = "魔幻券";
    public static string REWARDTYPE_CARDTICKET = "卡券";
    public static string REWARDTYPE_ACTION_POINT = "体力";
    public static string REWARDTYPE_CASH = "晶钻";
    public static string REWARDTYPE_DUNGEON_COIN = "龙币";

	/// <summary>
	/// {0} receives the reward description shown after the prefix.
	/// </summary>
	public static string REWARD_TOOLTIP = "获得奖励 {0}";

    public const int RIGHTOFF = 100;
    public const string DETAIL = "详情";
    public const string BRIEF = "概览";
    public const string NO_UPGRADE = "穿戴所有装备后才能进阶";

    /// <summary>
    /// Messages for request failures; they only hold text, and any retry or restart they mention is
    /// not performed by this class.
    /// </summary>
    public const string REPEATREQUEST = "网络异常，尝试再次连接";
    public const string TOOMANYTRYREQUEST = "多次尝试失败，请检查网络！游戏会重启！";
    public const string NETDATAWRONG = "数据异常，点击重启游戏！";
    public const string NETOVERTIME = "网络超时!";
    public const string NETNORMALWRONGFROMUNITYWWW = "网络异常";

    /// <summary>
    /// Option labels pair by suffix with the SPRITENAME_OPTION_* names below (IMAGE, SET, ABOUT,
    /// NOTICE, ACCOUNT), except REPORTBUG, whose sprite field is named BUGREPORT.
    /// </summary>
    public static string OPTION = "选项";
    public static string OPTION_IMAGE = "图鉴";
    public static string OPTION_SET = "设置";
    public static string OPTION_REPORTBUG = "问题反馈";
    public static string OPTION_ABOUT = "关于";
    public static string OPTION_NOTICE = "通知";
    public static string OPTION_ACCOUNT = "账号";

    //social
    public static string SOCIAL_APPLYFD = "申请添加你为好友";
    public static string SOCIAL_DOADD = "已经申请加为好友中";
    /// <summary>
    /// Ends with a colon and has no placeholder, so the login time is concatenated after it; the
    /// same holds for ESCAP_TIME_DES, MAGICCARD_LEFT and CARD_LEFT.
    /// </summary>
    public static string SOCIAL_LASTLOGIN = "最近登录:";
    public static string SOCIAL_DATE_TODAY = "今天";
    /// <summary>
    /// Relative-date suffixes follow a count of days or weeks; SOCIAL_DATE_LASTM already contains
    /// its count and SOCIAL_DATE_TODAY stands alone.
    /// </summary>
    public static string SOCIAL_DATE_LASTD = "天前";
    public static string SOCIAL_DATE_LASTW = "周前";
    public static string SOCIAL_DATE_LASTM = "一个月前";
    public static string SOCIAL_BUTTON_DELET = "删除";
    public static string SOCIAL_BUTTON_CHAT = "私聊";
    public static string SOCIAL_BUTTON_ADDFD = "加好友";
    public static string SOCIAL_BUTTON_REJECT = "拒绝";
    public static string SOCIAL_BUTTON_AGREE = "同意";
    public static string INFOSTATEEMPTY = "无";

    public static string ESCAP_TIME_DES = "逃跑剩余次数:";

    public static string STORE_CASH_LEFT = "剩余晶钻";
    public static string STORE_TICKETS_LEFT = "剩余魔幻券";
    public static string STORE_CARDTICKETS_LEFT = "剩余卡券";

    /// <summary>
    /// Sprite names are kept in Chinese as given; editing one changes the name that is requested.
    /// </summary>
    public static string SPRITENAME_CARD_ENTRANCE = "界面-按钮-上场";
	public static string SPRITENAME_CARD_EXIT = "界面-按钮-下场";


    public static string SPRITENAME_INSTANCE_SECTION = "副本_关卡";
    public static string SPRITENAME_INSTANCE_TOWER = "副本_神魔塔";
    public static string SPRITENAME_INSTANCE_SPECIALSECTION = "副本_英雄试炼";
    public static string SPRITENAME_INSTANCE_DUNGEON = "副本_地下城";
    public static string SPRITENAME_INSTANCE_TASK = "副本_任务卷轴";
    public static string SPRITENAME_INSTANCE_ROGUE = "副本_神魔入侵";

    /// <summary>
    /// SPRITENAME_OPTION_RACE1 is a plain ASCII name while the other sprite names here are Chinese;
    /// each value is used exactly as written.
    /// </summary>
    public static string SPRITENAME_OPTION_RACE1 = "race";
    public static string SPRITENAME_OPTION_RACE = "图标-种族C-0";
    public static string SPRITENAME_OPTION_IMAGE = "选项_图鉴";
    public static string SPRITENAME_OPTION_SET = "选项_设置";
    public static string SPRITENAME_OPTION_BUGREPORT = "选项_问题反馈";
    public static string SPRITENAME_OPTION_ABOUT = "选项_关于";
    public static string SPRITENAME_OPTION_NOTICE = "选项_通知";
    public static string SPRITENAME_OPTION_ACCOUNT = "选项_账号";

    public static string SPRITENAME_SOCIAL_CANCEL = "文字-取消B";
    public static string SPRITENAME_SOCIAL_SEARCH = "界面-按钮-搜索";

    /// <summary>
    /// Four shop names indexed 0 to 3; an index outside that range throws IndexOutOfRangeException,
    /// and because the array is one shared static object, writing an element changes it for every
    /// reader.
    /// </summary>
    public static string[] DUNGEON_STORE = new string[]{"道具铺", "地精店", "深渊店铺", "远古商店"};

    
    

    //gamelogic
    public static string TOWER_NO_MONSTER = "塔已清空，是否离开?";

    public static string DEMON_WIN = "已胜利";
    public static string DEMON_ESCAPE = "已逃跑";

    public static string ERR_FILLALLBLANKS = "请填满所有空白";
    /// <summary>
    /// States the 6-12 character password rule only in text; nothing in this class checks input
    /// against it.
    /// </summary>
    public static string ERR_EMAILADDRESS = "密码必须是6-12位长,仅限半角英文字母数字和下划线或一个正确的邮箱地址组成";
    public static string ERR_PASSWORDFORMAT = "密码必须是6-12位长,仅限半角英文字母数字和下划线组成";
    public static string ERR_PASSWORDNOTEQUAL = "密码和确认密码不相同";
    public static string ERR_CHANGBUGTYPE = "请选择问题种类";
    public static string ERR_ORIGINALPASSWORDNOTEQUAL = "原有密码输入有误，请重新输入";
    public static string ERR_NOTOPEN = "功能尚未开放，敬请期待";

    public static string ERR_CHANGEQUESTION = "选择问题种类";

    public static string Enhance_LackOfMainitem = "请选择强化目标";
    public static string Enhance_LackOfEatitem = "缺少材料";
    /// <summary>
    /// Gives a six-item material limit in text only; the limit is not enforced here.
    /// </summary>
    public static string Enhance_MoreItem = "材料不能多于六张";
    public static string Enhance_PackMainItem = "卡组中的不能作为强化材料";
    public static string Enhance_FullLevel = "等级已满";
    public static string Enhance_SummonSameID = "同名召唤兽才可以用来强化";

    public static string Enhance_TypeWeapon = "类型：武器";
    public static string Enhance_TypeArmor = "类型：防具";
    public static string Enhance_TypeDecorate = "类型：饰品";
    public static string Enhance_LockTip = "级解锁";
    public static string Enhance_ExChange = "兑换";
    public static string Enhance_ExChangeSucess = "兑换成功";
    /// <summary>
    /// newModule puts the module name at {0} inside a color tag, and seeModule starts with \n, so
    /// string.Format(newModule, moduleName_tower) + seeModule puts the hint on its own line.
    /// </summary>
    public const string newModule = "新功能“[ffff00]{0}[-]”开启";
    public const string seeModule = "\n点击图标查看";
    /// <summary>
    /// The moduleName_* values are plain names meant to fill the {0} of newModule.
    /// </summary>
    public const string moduleName_section = "关卡";
    public const string moduleName_demon = "魔神";

    public const string moduleName_enhance = "强化";
    public const string moduleName_arena = "天梯赛";
    public const string moduleName_tournament = "竞技场";
    public const string moduleName_tower = "塔";
    public const string moduleName_task = "任务";
    public const string moduleName_combine = "碎片合成";
    public const string moduleName_specialsection = "特殊关卡";
    public const string moduleName_equipment = "装备";
    public const string moduleName_dungeon = "地下城";

    public const string levelToOpen = "级开放";
    /// <summary>
    /// {0} receives the price; the text has no placeholder for the amount bought.
    /// </summary>
    public const string energyBuyinfo = "花费 {0} 晶钻 购买"; 
    public const string energyBuySucess = "购买成功！";

    /// <summary>
    /// Loading-stage messages, each ending in an ellipsis, with no placeholders.
    /// </summary>
    public const string staticLoadStr = "静态数据下载中……";
    public const string dynamicLoadStr = "动态数据准备中……";
    public const string gameDataPrepareStr = "游戏数据构建中……";
    public const string requireResLoaderStr = "资源下载中，亲～请耐心等待……";

    public const string DeomoRewardToMail = "奖励已发至邮箱,请查收";

	public static string SKILL_UPGRADE_SUCCESS = "技能升级成功";
    public static string SKILL_NO_NEEDCOUNT = "技能书数量不足";

    public static string RESET_TOWER_CONFIRM = "重置塔会恢复塔的初始状态";

    /// <summary>
    /// Ends with a slash, so a clip name can be appended to form a resource path.
    /// </summary>
    public const string battleEffectSoundPath = "Audio/BattleEffect/";
    //Icon name
    public const string cardIcon = "CardIconAtlas";
    public const string equipIcon = "EquipIcon";
    public const string rewardIcon = "RewardAtlas";
    public const string cardskillIcon = "CardSkillIcon";
    public const string gameItemIcon = "GameItemIcon";

    public const string buffdes_Trap = "陷阱";
    public const string buffdes_ThunderStorm = "落雷";
    public const string buffdes_Frozen = "冰冻";
    public const string buffdes_Poison = "中毒";
    public const string buffdes_ContinueBlood = "破血";
    public const string buffdes_Fire = "燃烧";
    public const string buffdes_Confuse = "迷魂";
    public const string battleStrAtk = "攻击";
    /// <summary>
    /// The four leading spaces are part of the value and are shown wherever it is displayed.
    /// </summary>
    public const string battleSetCard = "    出击";
    public const string battleOverRound = "回合结束";
    public const string battleAuto = "自动";
    public const string castSkillWrong = "释放技能失败";
    public const string buyEnergyWrong = "购买失败";

    public const string summonIcon = "SummonIconAtlas";
    public const string summonLongIcon = "SummonLongIconAtlas";

    public const string canNotDoAutoBattle = "尚未通关，无法自动战斗";
    public const string vipTipInBattle = "可以通过提高VIP等级提高加速倍速";

    /// <summary>
    /// Each limit line takes one {0}, the limit value; string.Format(TOWER_TIME, 5) ends with "=5".
    /// </summary>
    public static string SPEED_TIME = "战斗加速x{0}";
    public static string ENERGY_TIME = "购买行动力次数上限={0}";
    public static string TOUTNAMENT_TIME = "排名赛购买上限={0}";
    public static string ELITE_TIME = "精英关卡次数上限={0}";
    public static string TOWER_TIME = "打塔次数上限={0}";
    public static string SEARCH_TIME = "扫荡次数上限={0}";
    public static string SPECIAL_TIME = "特殊关卡购买次数上限={0}";
    public static string DUNGEON_TIME = "地下城挑战次数上限={0}";
    public static string GOLD_TIME = "购买金币次数上限={0}";
    public static string MAGICCARD_LEFT = "剩余魔幻券:";
    public static string CARD_LEFT = "剩余卡券:";

    /// <summary>
    /// Three tier labels indexed 0 to 2; like DUNGEON_STORE, this array is shared and its elements
    /// can be overwritten.
    /// </summary>
    public static string[] unLockString = { "白阶解锁", "绿阶解锁", "蓝阶解锁" };

    public static string Compound_ATK = "攻击";
    public static string Compound_HP = "血量";
    /// <summary>
    /// {0} takes the floor number; the other Compound_* texts have no placeholders.
    /// </summary>
    public static string Compound_FloorFormat = "第{0}层";
    public static string Compound_NoMaterial = "合成材料不足，去收集完备再来吧！";
    public static string Compound_NoCoins = "金币不足";
    public static string Compound_NoOpenTip = "章节尚未开放";
    public static string Compound_NoOpen = "（未开放）";

    /// <summary>
    /// A bare name with no folder or extension.
    /// </summary>
    public static string versionFilePath = "FileDataVersion";

    public static string VIP_LEVEL_NOT_REACHED = "VIP等级不够,请继续努力";

    public const string MAIL_SENDER = "发件人";
}
