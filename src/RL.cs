/// <summary>
/// Collects slash-separated relative paths as public string constants, with folders such as Story,
/// Dungeon, EffectItems, BuffItems, Audio and many page folders, so callers write RL.Name instead
/// of repeating a string literal. The class has no methods, fields or state; it is not static, so
/// new RL() compiles, but an instance adds nothing because constants are read through the type.
/// Names are formed from their values by turning '/', spaces and '-' into '_'. The declarations
/// follow no order, so a path is found by searching for its name or value, not by its position.
/// </summary>
public class RL
{
	/// <summary>
	/// Because these are const, the compiler copies each string into every place that uses the
	/// name, including other assemblies. Editing a value here reaches those callers only after they
	/// are recompiled. A static readonly field, by contrast, would be read at run time.
	/// </summary>
	public const string Story_Text_1207 = "Story/Text/1207";

	/// <summary>
	/// Numbered variants of one effect are separate constants, such as Effect_huoqiu_1 and
	/// Effect_huoqiu_2, or Effect_bingdan_1 to Effect_bingdan_3. Nothing here maps a base name and
	/// a number to a path, so code that picks a variant must name the exact constant or build the
	/// identical string itself.
	/// </summary>
	public const string EffectItems_Effect_Dici_1 = "EffectItems/Effect_Dici_1";

	/// <summary>
	/// The first part of a name matches the first folder of its value. All constants under
	/// CardItems/ (CardActorView, CardHpView, CardItem, CardIcon) therefore start with CardItems_
	/// and can be found by that prefix, even though they are scattered through the class.
	/// </summary>
	public const string CardItems_CardActorView = "CardItems/CardActorView";

	/// <summary>
	/// Dungeon maps 01 through 15 each have a constant, and the number is zero-padded to two
	/// digits, so map 5 is "Dungeon/DungeonMap05". A path built at run time from an integer needs
	/// the same padding, for example ToString("D2"); otherwise map 5 gives "DungeonMap5", which
	/// matches none of these values.
	/// </summary>
	public const string Dungeon_DungeonMap05 = "Dungeon/DungeonMap05";

	/// <summary>
	/// Role numbers are not contiguous: 1 to 9, 12, 15, 16 and 21 to 28 appear here, while 10, 11,
	/// 13, 14 and 17 to 20 have no constant. Code that turns a role number into a path cannot
	/// assume that every number up to 28 is listed.
	/// </summary>
	public const string Story_Role_7 = "Story/Role/7";

	public const string EffectItems_Effect_SummonDownBattle1 = "EffectItems/Effect_SummonDownBattle1";

	/// <summary>
	/// Story backgrounds 0 to 11 each have an unpadded constant. BackGround/0 to BackGround/11 form
	/// a second set with the same numbers in a different folder, so Story_BG_6 and BackGround_6 are
	/// distinct paths even though the digit matches.
	/// </summary>
	public const string Story_BG_6 = "Story/BG/6";

	public const string EffectItems_Effect_songhuan_1 = "EffectItems/Effect_songhuan_1";

	/// <summary>
	/// Tutorial battle texts carry two numbers, the battle and then the part. Battle 0 has parts 0
	/// to 3, battle 1 has parts 0 and 1, and battles 2 and 3 have parts 0 to 2. A loop over parts
	/// must therefore stop at a different count for each battle, not at a fixed 4.
	/// </summary>
	public const string Txt_TutorialBattle1_1 = "Txt/TutorialBattle1_1";

	/// <summary>
	/// Since the values are compile-time constants, they can serve as case labels in a switch on a
	/// path string. If two constants ever held the same value, using both as labels in one switch
	/// would not compile, and an equality check could not tell them apart.
	/// </summary>
	public const string Story_Text_503 = "Story/Text/503";

	public const string Story_Text_704 = "Story/Text/704";

	/// <summary>
	/// BuffItems/Buff_atk_up and EffectItems/Effect_atk_up_1, declared further down, share the
	/// atk_up stem but sit in different folders with different prefixes and suffixes. Swapping one
	/// constant for the other points at another file, not merely a differently named one.
	/// </summary>
	public const string BuffItems_Buff_atk_up = "BuffItems/Buff_atk_up";

	public const string Story_Text_1301 = "Story/Text/1301";

	public const string Story_Role_22 = "Story/Role/22";

	public const string EffectItems_Effect_duyun_1 = "EffectItems/Effect_duyun_1";

	public const string Txt_TutorialBattle1_0 = "Txt/TutorialBattle1_0";

	public const string OptionPage_NoticeDetailInfoPanel = "OptionPage/NoticeDetailInfoPanel";

	public const string Story_Role_27 = "Story/Role/27";

	public const string BuffItems_Buff_mabi = "BuffItems/Buff_mabi";

	public const string Combine_CombinePage_CombineSucessLight = "Combine/CombinePage/CombineSucessLight";

	public const string EffectItems_Effect_atk_down_1 = "EffectItems/Effect_atk_down_1";

	/// <summary>
	/// Effects/Common holds magicattack1 to magicattack4 and Archer1 to Archer4. Each set is
	/// numbered from 1, with no padding and no zero entry, so an index starting at 0 has to be
	/// shifted by one before it matches.
	/// </summary>
	public const string Effects_Common_magicattack3 = "Effects/Common/magicattack3";

	public const string Story_Text_901 = "Story/Text/901";

	public const string Story_Text_207 = "Story/Text/207";

	public const string Story_Text_1505 = "Story/Text/1505";

	public const string UIEffect_expup = "UIEffect/expup";

	public const string EffectItems_Effect_hp_up_1 = "EffectItems/Effect_hp_up_1";

	/// <summary>
	/// Spaces and hyphens in a value become underscores in the name, so "Audio/new Music/Maze
	/// 04-30" yields Audio_new_Music_Maze_04_30. The value keeps the space and the hyphen exactly,
	/// which means the name cannot be turned back into the path by swapping underscores for
	/// slashes.
	/// </summary>
	public const string Audio_new_Music_Maze_04_30 = "Audio/new Music/Maze 04-30";

	public const string Dungeon_DungeonMap04 = "Dungeon/DungeonMap04";

	public const string EffectItems_Effect_bingdan_3 = "EffectItems/Effect_bingdan_3";

	public const string Story_Text_1108 = "Story/Text/1108";

	public const string Story_Text_1002 = "Story/Text/1002";

	public const string Story_Text_1503 = "Story/Text/1503";

	public const string CardItems_CardHpView = "CardItems/CardHpView";

	public const string EffectItems_Effect_ShengGuang_1 = "EffectItems/Effect_ShengGuang_1";

	public const string CardInfo_CardInfo = "CardInfo/CardInfo";

	public const string Dungeon_Textures_zonee5 = "Dungeon/Textures/zonee5";

	public const string Story_Text_903 = "Story/Text/903";

	public const string Guider_GuiderPanelTipParent = "Guider/GuiderPanelTipParent";

	public const string Story_Text_1308 = "Story/Text/1308";

	public const string Dungeon_DungeonMap07 = "Dungeon/DungeonMap07";

	public const string Story_Text_607 = "Story/Text/607";

	public const string Instance_Section_RewardDetail = "Instance/Section/RewardDetail";

	public const string Team_TeamPageViewtp = "Team/TeamPageViewtp";

	public const string OptionPage_Option_View1 = "OptionPage/Option_View1";

	public const string Combine_winlight = "Combine/winlight";

	public const string KnapsackPage_KnapsackViewtp = "KnapsackPage/KnapsackViewtp";

	public const string Story_Role_28 = "Story/Role/28";

	public const string Story_Text_708 = "Story/Text/708";

	public const string CardItems_CardItem = "CardItems/CardItem";

	public const string EffectItems_Effect_qiongzhuimengda_1 = "EffectItems/Effect_qiongzhuimengda_1";

	public const string BuffItems_Buff_lieshang = "BuffItems/Buff_lieshang";

	/// <summary>
	/// Underscores in a name are ambiguous. Instance_Section_0820_Map_0 comes from
	/// "Instance/Section/0820/Map_0", where the last underscore already belongs to the file name,
	/// but the same name could just as well describe ".../Map/0". Only the value shows the real
	/// path. A folder made of digits is allowed here because the name starts with a letter.
	/// </summary>
	public const string Instance_Section_0820_Map_0 = "Instance/Section/0820/Map_0";

	public const string CardItems_CardIcon = "CardItems/CardIcon";

	/// <summary>
	/// Battle effect sounds 0 to 20 each have a constant, and their numbers are not padded, so
	/// effect 6 is "Audio/BattleEffect/6". Padding the number as the dungeon maps do would miss.
	/// The folder prefix also keeps these names legal, since a bare 14 cannot be a C# identifier.
	/// </summary>
	public const string Audio_BattleEffect_14 = "Audio/BattleEffect/14";

	public const string Story_Text_606 = "Story/Text/606";

	public const string Story_Text_102 = "Story/Text/102";

	public const string EffectItems_Effect_falifanshe_1 = "EffectItems/Effect_falifanshe_1";

	public const string EffectItems_Effect_Shuijin_1 = "EffectItems/Effect_Shuijin_1";

	public const string Txt_TutorialDesc = "Txt/TutorialDesc";

	public const string Story_Role_25 = "Story/Role/25";

	public const string Instance_Section_SectionPage = "Instance/Section/SectionPage";

	public const string Dungeon_DungeonMap02 = "Dungeon/DungeonMap02";

	public const string Txt_TutorialBattle0_1 = "Txt/TutorialBattle0_1";

	public const string Audio_BattleEffect_12 = "Audio/BattleEffect/12";

	public const string Audio_BattleEffect_6 = "Audio/BattleEffect/6";

	/// <summary>
	/// When a folder and its file share a name, the name repeats it, as in
	/// Team_EquipCompound_EquipCompound for "Team/EquipCompound/EquipCompound". The repetition is
	/// part of the value and must not be collapsed to "Team/EquipCompound".
	/// </summary>
	public const string Team_EquipCompound_EquipCompound = "Team/EquipCompound/EquipCompound";

	public const string Guider_GuiderPanelParent = "Guider/GuiderPanelParent";

	public const string Story_Text_304 = "Story/Text/304";

	public const string Story_BG_9 = "Story/BG/9";

	public const string Team_SkillWindow = "Team/SkillWindow";

	public const string EffectItems_Effect_bingdan_1 = "EffectItems/Effect_bingdan_1";

	public const string Story_Role_4 = "Story/Role/4";

	public const string Story_Text_208 = "Story/Text/208";

	public const string Story_Text_405 = "Story/Text/405";

	public const string CoreMenu_TopInfos_Board = "CoreMenu/TopInfos_Board";

	public const string SpineRoles_cardrole2139 = "SpineRoles/cardrole2139";

	public const string Txt_TutorialBattle2_0 = "Txt/TutorialBattle2_0";

	public const string DungeonStore_DungeonStorePrefab = "DungeonStore/DungeonStorePrefab";

	public const string Story_Text_307 = "Story/Text/307";

	/// <summary>
	/// A few values have no folder at all: malename, lastname, femalename, TouchStopper, TipsPanel,
	/// MessageBox, MessageBoxButton and ShinePanel. For these the name and the value are the same
	/// text, so nameof(RL.malename) and RL.malename give equal strings.
	/// </summary>
	public const string malename = "malename";

	public const string Story_Text_203 = "Story/Text/203";

	public const string EffectItems_Effect_shuangdongxinxing_2 = "EffectItems/Effect_shuangdongxinxing_2";

	public const string Story_Text_908 = "Story/Text/908";

	public const string Instance_Section_ChapterViewtpPage = "Instance/Section/ChapterViewtpPage";

	public const string BuffItems_Buff_ranshao = "BuffItems/Buff_ranshao";

	public const string EffectItems_Effect_lieshang_1 = "EffectItems/Effect_lieshang_1";

	public const string Story_Text_608 = "Story/Text/608";

	public const string Story_Text_1209 = "Story/Text/1209";

	public const string Story_Role_5 = "Story/Role/5";

	public const string Story_Text_1501 = "Story/Text/1501";

	public const string Templates_CardBagPageTemplate = "Templates/CardBagPageTemplate";

	public const string Story_Role_9 = "Story/Role/9";

	public const string Story_Text_1205 = "Story/Text/1205";

	public const string EffectItems_Effect_Wangyang_1 = "EffectItems/Effect_Wangyang_1";

	public const string Story_Text_806 = "Story/Text/806";

	public const string Story_Text_702 = "Story/Text/702";

	/// <summary>
	/// Dungeon blocks run from block00 to block04 and are zero-padded to two digits like the maps,
	/// so block 3 is "Dungeon/block03" and not "Dungeon/block3".
	/// </summary>
	public const string Dungeon_block04 = "Dungeon/block04";

	public const string BattleItems_PlayerAttachBoardNew = "BattleItems/PlayerAttachBoardNew";

	public const string Story_Text_1302 = "Story/Text/1302";

	public const string EffectItems_Effect_budong_1 = "EffectItems/Effect_budong_1";

	public const string BackGround_BGView = "BackGround/BGView";

	public const string Combine_CombinePage_Combine_View4 = "Combine/CombinePage/Combine_View4";

	/// <summary>
	/// Dungeon/Textures holds zone1 to zone5 and zoneg1 to zoneg5, each counted from 1 without
	/// padding, so neither an index of 0 nor a two-digit form matches any of them.
	/// </summary>
	public const string Dungeon_Textures_zoneg3 = "Dungeon/Textures/zoneg3";

	public const string Txt_TutorialBattle0_2 = "Txt/TutorialBattle0_2";

	public const string Dungeon_Textures_zoneg5 = "Dungeon/Textures/zoneg5";

	public const string Story_Role_12 = "Story/Role/12";

	public const string BackGround_9 = "BackGround/9";

	public const string Story_Text_1305 = "Story/Text/1305";

	public const string Dungeon_Textures_zoneg2 = "Dungeon/Textures/zoneg2";

	public const string Story_Text_507 = "Story/Text/507";

	public const string BuffItems_Buff_jinggu = "BuffItems/Buff_jinggu";

	public const string KnapsackPage_KnapsackDetails_KnapsackDetails1 = "KnapsackPage/KnapsackDetails/KnapsackDetails1";

	public const string Tutorial_TutorialBegin = "Tutorial/TutorialBegin";

	public const string EffectItems_Effect_mianyi_1 = "EffectItems/Effect_mianyi_1";

	public const string Story_Text_802 = "Story/Text/802";

	/// <summary>
	/// Item icons come in two fixed sizes, 76x76 here and 104x104 further down, and the size
	/// appears only in the file name. Choosing a size means choosing the constant, because nothing
	/// here takes the size as a parameter.
	/// </summary>
	public const string Templates_itemIcons_ItemIcon76x76 = "Templates/itemIcons/ItemIcon76x76";

	/// <summary>
	/// Story text numbers do not form a dense range. 55 stands alone among numbers from 101 up to
	/// 1510, and the non-numeric entries story and story1 to story4 share the same folder. Code
	/// that derives a story text path from a number should expect some numbers to have no matching
	/// constant.
	/// </summary>
	public const string Story_Text_55 = "Story/Text/55";

	public const string Story_Text_907 = "Story/Text/907";

	public const string BuffItems_Buff_xuruo = "BuffItems/Buff_xuruo";

	public const string BattleItems_BattleStart = "BattleItems/BattleStart";

	public const string EffectItems_Effect_huoqiu_1 = "EffectItems/Effect_huoqiu_1";

	public const string EffectItems_Effect_gedang_1 = "EffectItems/Effect_gedang_1";

	public const string Audio_BattleEffect_0 = "Audio/BattleEffect/0";

	public const string EffectItems_Effect_SummonDownBattle = "EffectItems/Effect_SummonDownBattle";

	public const string Dungeon_DungeonMap14 = "Dungeon/DungeonMap14";

	public const string BackGround_3 = "BackGround/3";

	public const string Guider_GuiderDescribe = "Guider/GuiderDescribe";

	/// <summary>
	/// MainPage/MainPage, MainPage0 and MainPage1 are three distinct values. The unnumbered one is
	/// not an alias for 0, so each must be picked by its own name.
	/// </summary>
	public const string MainPage_MainPage1 = "MainPage/MainPage1";

	public const string BattleItems_AnchorTop = "BattleItems/AnchorTop";

	public const string Dungeon_DungeonMap08 = "Dungeon/DungeonMap08";

	public const string Story_Role_1 = "Story/Role/1";

	public const string Audio_BattleEffect_13 = "Audio/BattleEffect/13";

	public const string Dungeon_DungeonMap01 = "Dungeon/DungeonMap01";

	public const string Story_Text_1005 = "Story/Text/1005";

	public const string Story_Text_302 = "Story/Text/302";

	public const string Story_Text_1107 = "Story/Text/1107";

	public const string Story_Text_603 = "Story/Text/603";

	public const string Story_Text_1004 = "Story/Text/1004";

	public const string Story_Text_301 = "Story/Text/301";

	public const string Story_Text_206 = "Story/Text/206";

	public const string BackGround_7 = "BackGround/7";

	public const string OptionPage_Notices_NoticeRender = "OptionPage/Notices/NoticeRender";

	public const string Templates_ChatScrollViewtp = "Templates/ChatScrollViewtp";

	public const string Story_Text_809 = "Story/Text/809";

	public const string CoreMenu_TiliBuy = "CoreMenu/TiliBuy";

	public const string Combine_QianghuaMat2 = "Combine/QianghuaMat2";

	public const string Audio_BattleEffect_18 = "Audio/BattleEffect/18";

	public const string Dungeon_DungeonMap13 = "Dungeon/DungeonMap13";

	public const string Story_Text_209 = "Story/Text/209";

	public const string UIEffect_weaponplus = "UIEffect/weaponplus";

	public const string Story_Text_602 = "Story/Text/602";

	public const string Story_Text_1103 = "Story/Text/1103";

	public const string Story_Role_26 = "Story/Role/26";

	public const string BuffItems_Buff_zhongdu = "BuffItems/Buff_zhongdu";

	public const string Story_Role_24 = "Story/Role/24";

	public const string Story_Text_1109 = "Story/Text/1109";

	public const string Dungeon_block03 = "Dungeon/block03";

	public const string CoreMenu_CenterOption_Board = "CoreMenu/CenterOption_Board";

	public const string Guider_GuiderSpriteTipUp = "Guider/GuiderSpriteTipUp";

	public const string Story_Text_1407 = "Story/Text/1407";

	public const string Story_Text_1003 = "Story/Text/1003";

	public const string Story_Text_703 = "Story/Text/703";

	public const string Dungeon_Prefab_OneTask = "Dungeon/Prefab_OneTask";

	public const string Story_Text_1110 = "Story/Text/1110";

	public const string Story_Text_1206 = "Story/Text/1206";

	public const string Instance_Section_ChapterRewardBox = "Instance/Section/ChapterRewardBox";

	public const string Instance_Section_SearchRewardBox = "Instance/Section/SearchRewardBox";

	public const string Story_BG_0 = "Story/BG/0";

	public const string Story_BG_2 = "Story/BG/2";

	public const string Story_BG_8 = "Story/BG/8";

	public const string TouchStopper = "TouchStopper";

	public const string Store_Views_StoreRecharge = "Store_Views/StoreRecharge";

	public const string Instance_Tower_TowerPage = "Instance/Tower/TowerPage";

	public const string MainPage_MainPage0 = "MainPage/MainPage0";

	public const string EffectItems_Effect_lieyanfengbao_2 = "EffectItems/Effect_lieyanfengbao_2";

	public const string Audio_Effect27 = "Audio/Effect27";

	public const string BattleItems_xiaoyuzhoufix = "BattleItems/xiaoyuzhoufix";

	public const string EffectItems_Effect_songhuan_2 = "EffectItems/Effect_songhuan_2";

	public const string Story_Text_101 = "Story/Text/101";

	public const string Effects_Effect_DownBattle = "Effects/Effect_DownBattle";

	public const string Story_Role_16 = "Story/Role/16";

	public const string Story_Text_story4 = "Story/Text/story4";

	public const string Txt_TutorialBattle3_1 = "Txt/TutorialBattle3_1";

	public const string BattleItems_AnchorAttachCenterNew = "BattleItems/AnchorAttachCenterNew";

	public const string Story_Text_1105 = "Story/Text/1105";

	public const string Combine_CombinePage_Combine_Fail = "Combine/CombinePage/Combine_Fail";

	public const string UILoading_PageLoading = "UILoading/PageLoading";

	public const string Story_Text_502 = "Story/Text/502";

	public const string Instance_FollowAnchor = "Instance/FollowAnchor";

	public const string Audio_BattleEffect_16 = "Audio/BattleEffect/16";

	public const string Combine_CombineIcon_EnhanceIconPfb = "Combine/CombineIcon/EnhanceIconPfb";

	public const string Store_Views_liuguangrank5 = "Store_Views/liuguangrank5";

	public const string OptionPage_Option_View5 = "OptionPage/Option_View5";

	public const string Story_Text_305 = "Story/Text/305";

	public const string EffectItems_Effect_duye_1 = "EffectItems/Effect_duye_1";

	public const string BackGround_4 = "BackGround/4";

	public const string Story_Text_1409 = "Story/Text/1409";

	public const string Txt_TutorialBattle3_2 = "Txt/TutorialBattle3_2";

	public const string Audio_Effect42 = "Audio/Effect42";

	public const string Effects_Common_magicattack2 = "Effects/Common/magicattack2";

	public const string Story_Text_1401 = "Story/Text/1401";

	public const string Effects_Effect_SummonDown = "Effects/Effect_SummonDown";

	public const string Story_Text_803 = "Story/Text/803";

	public const string EffectItems_Effect_Huangwu_1 = "EffectItems/Effect_Huangwu_1";

	public const string Story_Text_805 = "Story/Text/805";

	public const string Combine_CombinePage_Combine_View5 = "Combine/CombinePage/Combine_View5";

	public const string EffectItems_Effect_luanshe_1 = "EffectItems/Effect_luanshe_1";

	public const string EffectItems_Effect_bingdan_2 = "EffectItems/Effect_bingdan_2";

	public const string Store_Views_kaibaoxiangEft = "Store_Views/kaibaoxiangEft";

	public const string Story_Text_408 = "Story/Text/408";

	public const string Dungeon_DungeonMap15 = "Dungeon/DungeonMap15";

	public const string Dungeon_Textures_zoneg4 = "Dungeon/Textures/zoneg4";

	public const string BuffItems_Buff_mihuo = "BuffItems/Buff_mihuo";

	public const string Story_BG_1 = "Story/BG/1";

	public const string Story_Text_1402 = "Story/Text/1402";

	public const string Dungeon_DungeonFloorDetailView = "Dungeon/DungeonFloorDetailView";

	public const string Story_Text_210 = "Story/Text/210";

	public const string Story_Text_1404 = "Story/Text/1404";

	public const string Story_Text_107 = "Story/Text/107";

	public const string Missions_MissionsAnchor = "Missions/MissionsAnchor";

	public const string Story_Text_804 = "Story/Text/804";

	public const string Story_BG_10 = "Story/BG/10";

	public const string Story_Text_1001 = "Story/Text/1001";

	public const string CoreMenu_BottomBtns_Board = "CoreMenu/BottomBtns_Board";

	public const string Audio_BattleEffect_11 = "Audio/BattleEffect/11";

	/// <summary>
	/// Only ranks 4 and 5 have a liuguangrank value under Store_Views. A rank computed at run time
	/// outside those two has no constant here to map to.
	/// </summary>
	public const string Store_Views_liuguangrank4 = "Store_Views/liuguangrank4";

	public const string Story_Text_1303 = "Story/Text/1303";

	public const string Story_Text_404 = "Story/Text/404";

	public const string Story_Text_105 = "Story/Text/105";

	public const string OptionPage_ChangeNickNameView = "OptionPage/ChangeNickNameView";

	public const string Story_Text_110 = "Story/Text/110";

	public const string Story_Text_1204 = "Story/Text/1204";

	public const string Txt_SpecialSound = "Txt/SpecialSound";

	public const string Story_Text_308 = "Story/Text/308";

	/// <summary>
	/// The folder "Sign in for Rewards" contains spaces, so that one segment alone adds three
	/// underscores to the name. Counting underscores in a name says nothing about how deep the path
	/// is; this one is only two levels.
	/// </summary>
	public const string Sign_in_for_Rewards_SevenDaySignIn = "Sign in for Rewards/SevenDaySignIn";

	public const string BattleItems_BattleRoleInfos = "BattleItems/BattleRoleInfos";

	public const string Story_Text_801 = "Story/Text/801";

	public const string Tutorial_TutorialDialogPanel = "Tutorial/TutorialDialogPanel";

	public const string EffectItems_Effect_Jufeng_1 = "EffectItems/Effect_Jufeng_1";

	public const string Instance_Section_EliteSectionBox = "Instance/Section/EliteSectionBox";

	public const string Audio_BattleEffect_5 = "Audio/BattleEffect/5";

	public const string Story_Text_310 = "Story/Text/310";

	public const string Ladder_AVP04 = "Ladder/AVP04";

	public const string Story_Text_504 = "Story/Text/504";

	public const string Challenge_ChallengeTop = "Challenge/ChallengeTop";

	public const string Txt_CardAttackInfo = "Txt/CardAttackInfo";

	public const string CardPack_SkillDetail = "CardPack/SkillDetail";

	public const string EffectItems_Effect_huoyanzhili_1 = "EffectItems/Effect_huoyanzhili_1";

	public const string EffectItems_Effect_shuiyuanzhili_1 = "EffectItems/Effect_shuiyuanzhili_1";

	public const string Dungeon_Textures_zoneg1 = "Dungeon/Textures/zoneg1";

	public const string Story_Text_1504 = "Story/Text/1504";

	public const string Txt_TutorialBattle0_3 = "Txt/TutorialBattle0_3";

	public const string Story_Role_2 = "Story/Role/2";

	public const string Story_Text_1506 = "Story/Text/1506";

	public const string Instance_Tower_TowerDetailTemplate = "Instance/Tower/TowerDetailTemplate";

	public const string EffectItems_Effect_xianjing_1 = "EffectItems/Effect_xianjing_1";

	public const string Dungeon_block00 = "Dungeon/block00";

	public const string Challenge_ChallengeCDMessage = "Challenge/ChallengeCDMessage";

	public const string EffectItems_Effect_dadizhili_1 = "EffectItems/Effect_dadizhili_1";

	public const string Story_Text_509 = "Story/Text/509";

	public const string Story_Text_1307 = "Story/Text/1307";

	public const string Store_Views_StoreMain = "Store_Views/StoreMain";

	public const string Audio_BattleEffect_10 = "Audio/BattleEffect/10";

	public const string BattleItems_BattleLoading = "BattleItems/BattleLoading";

	public const string Dungeon_Textures_zone2 = "Dungeon/Textures/zone2";

	public const string Combine_CombineIcon_ChipIconPfb = "Combine/CombineIcon/ChipIconPfb";

	public const string FirstLoading_FirstLoading = "FirstLoading/FirstLoading";

	public const string Story_Text_1202 = "Story/Text/1202";

	public const string EffectItems_Effect_huoqiu_2 = "EffectItems/Effect_huoqiu_2";

	public const string BGTexture_Throne1 = "BGTexture/Throne1";

	public const string Story_Story = "Story/Story";

	public const string Story_Text_403 = "Story/Text/403";

	public const string Audio_BattleEffect_2 = "Audio/BattleEffect/2";

	public const string Story_Text_1510 = "Story/Text/1510";

	public const string Story_Text_601 = "Story/Text/601";

	public const string Dungeon_Textures_zone3 = "Dungeon/Textures/zone3";

	public const string EffectItems_Effect_mudii_2 = "EffectItems/Effect_mudii_2";

	public const string Story_Text_204 = "Story/Text/204";

	public const string Txt_TutorialBattle2_2 = "Txt/TutorialBattle2_2";

	public const string Story_Text_story = "Story/Text/story";

	public const string TipsPanel = "TipsPanel";

	public const string Tutorial_TutorialHand = "Tutorial/TutorialHand";

	public const string Story_Text_1106 = "Story/Text/1106";

	public const string Effects_Common_Archer1 = "Effects/Common/Archer1";

	public const string Story_Text_1208 = "Story/Text/1208";

	public const string Instance_Section_SectionDetailTemplate = "Instance/Section/SectionDetailTemplate";

	public const string EffectItems_Effect_mihun_2 = "EffectItems/Effect_mihun_2";

	public const string Story_Text_1101 = "Story/Text/1101";

	public const string EffectItems_Effect_luolei_1 = "EffectItems/Effect_luolei_1";

	public const string Guider_GuiderSpriteTipDown = "Guider/GuiderSpriteTipDown";

	public const string Story_Text_407 = "Story/Text/407";

	public const string Story_Text_1104 = "Story/Text/1104";

	public const string CommonContainer_CurveContainer = "CommonContainer/CurveContainer";

	/// <summary>
	/// Audio values sit at three depths: Audio/Effect27 and Audio/Effect42 directly under Audio,
	/// Audio/BattleEffect/N one level down, and music under "Audio/new Music". A caller that joins
	/// a folder and a file name must use the right folder for each kind.
	/// </summary>
	public const string Audio_new_Music_Battle_05_06 = "Audio/new Music/Battle 05-06";

	public const string Effects_Common_Archer4 = "Effects/Common/Archer4";

	public const string Combine_enhancingEff = "Combine/enhancingEff";

	public const string UIEffect_Rankupbutton = "UIEffect/Rankupbutton";

	public const string Story_Text_106 = "Story/Text/106";

	public const string Story_Text_1507 = "Story/Text/1507";

	public const string DgDetial_Dungeons_Detial = "DgDetial/Dungeons Detial";

	public const string Story_Text_505 = "Story/Text/505";

	public const string Dungeon_DungeonMap06 = "Dungeon/DungeonMap06";

	public const string Story_Text_701 = "Story/Text/701";

	public const string Audio_BattleEffect_1 = "Audio/BattleEffect/1";

	public const string Story_BG_11 = "Story/BG/11";

	public const string Dungeon_block02 = "Dungeon/block02";

	public const string Story_Text_808 = "Story/Text/808";

	public const string Story_BG_3 = "Story/BG/3";

	public const string EffectItems_Effect_mojia_1 = "EffectItems/Effect_mojia_1";

	public const string Effects_Common_magicattack1 = "Effects/Common/magicattack1";

	public const string lastname = "lastname";

	public const string EffectItems_Effect_qidao_2 = "EffectItems/Effect_qidao_2";

	public const string Instance_Tower_TowerDetailBox = "Instance/Tower/TowerDetailBox";

	public const string MainPage_MainPage = "MainPage/MainPage";

	public const string EffectItems_Effect_tuokun_1 = "EffectItems/Effect_tuokun_1";

	public const string Challenge_ChallengeType = "Challenge/ChallengeType";

	public const string Effects_BattleEffect0_Down = "Effects/BattleEffect0_Down";

	public const string Story_Text_905 = "Story/Text/905";

	public const string Story_Text_1306 = "Story/Text/1306";

	public const string Audio_new_Music_Main_05_06 = "Audio/new Music/Main 05-06";

	public const string EffectItems_Effect_JiChuan_1 = "EffectItems/Effect_JiChuan_1";

	public const string Story_Text_706 = "Story/Text/706";

	public const string EffectItems_Effect_xixue_1 = "EffectItems/Effect_xixue_1";

	public const string Audio_new_Music_Won_04_28 = "Audio/new Music/Won 04-28";

	public const string Story_Text_205 = "Story/Text/205";

	public const string BGTexture_Throne0 = "BGTexture/Throne0";

	public const string Story_BG_4 = "Story/BG/4";

	public const string EffectItems_Effect_shixue_1 = "EffectItems/Effect_shixue_1";

	public const string Story_Text_709 = "Story/Text/709";

	public const string Login_DynamicLogin = "Login/DynamicLogin";

	public const string EffectItems_Effect_qidao_1 = "EffectItems/Effect_qidao_1";

	public const string Effects_Effect_SummonDownBattle1 = "Effects/Effect_SummonDownBattle1";

	public const string Dungeon_DungeonMap03 = "Dungeon/DungeonMap03";

	public const string Story_Text_1007 = "Story/Text/1007";

	public const string Story_Role_21 = "Story/Role/21";

	public const string Effects_BattleEffect0_UP = "Effects/BattleEffect0_UP";

	public const string Story_Text_108 = "Story/Text/108";

	public const string Txt_mapPoint0 = "Txt/mapPoint0";

	public const string Story_Text_201 = "Story/Text/201";

	public const string Txt_LoadingDes = "Txt/LoadingDes";

	public const string EffectItems_Effect_wenyi_1 = "EffectItems/Effect_wenyi_1";

	public const string KnapsackPage_Backpack_bounced_Backpackbounced = "KnapsackPage/Backpack_bounced/Backpackbounced";

	/// <summary>
	/// MessageBox and MessageBoxButton differ only by a suffix. A prefix or StartsWith match on
	/// "MessageBox" would catch both, so comparisons against these values need whole-string
	/// equality.
	/// </summary>
	public const string MessageBox = "MessageBox";

	public const string EffectItems_Effect_ranshao_1 = "EffectItems/Effect_ranshao_1";

	public const string Instance_Section_SectionWindow = "Instance/Section/SectionWindow";

	public const string Audio_new_Music_Failed_04_23 = "Audio/new Music/Failed 04-23";

	public const string BackGround_0 = "BackGround/0";

	public const string Story_Text_902 = "Story/Text/902";

	public const string Audio_BattleEffect_8 = "Audio/BattleEffect/8";

	public const string Store_Views_Store_View_Bag = "Store_Views/Store_View_Bag";

	public const string BattleItems_AnchorBottom = "BattleItems/AnchorBottom";

	public const string Guider_GuiderSprite = "Guider/GuiderSprite";

	public const string Story_Text_1508 = "Story/Text/1508";

	public const string Store_Views_liuguangchouka = "Store_Views/liuguangchouka";

	public const string Story_Text_306 = "Story/Text/306";

	public const string Story_Text_104 = "Story/Text/104";

	public const string EffectItems_Effect_xuanfengzhili_1 = "EffectItems/Effect_xuanfengzhili_1";

	public const string Story_Text_1408 = "Story/Text/1408";

	public const string Story_Text_705 = "Story/Text/705";

	public const string Story_Text_109 = "Story/Text/109";

	/// <summary>
	/// Effects/EffectDieBall and EffectItems/EffectDieBall, declared below, name the same file in
	/// two folders, and their names differ only in the first segment. The same holds for the
	/// Effect_DownBattle and Effect_SummonDownBattle1 pairs, which makes these pairs easy to swap
	/// by mistake.
	/// </summary>
	public const string Effects_EffectDieBall = "Effects/EffectDieBall";

	public const string EffectItems_Effect_atk_up_1 = "EffectItems/Effect_atk_up_1";

	public const string Story_Role_15 = "Story/Role/15";

	public const string Story_Text_1406 = "Story/Text/1406";

	public const string Tutorial_T_0_2Sprite = "Tutorial/T_0_2Sprite";

	public const string BackGround_8 = "BackGround/8";

	public const string Templates_ScrollViewtp = "Templates/ScrollViewtp";

	/// <summary>
	/// Debug/ButtonDebug1 and "Debug/Button 1", declared below, are unrelated files. The second has
	/// a space, which its name shows as the underscore in Debug_Button_1.
	/// </summary>
	public const string Debug_ButtonDebug1 = "Debug/ButtonDebug1";

	public const string EffectItems_Effect_cuihui_2 = "EffectItems/Effect_cuihui_2";

	public const string Story_Text_1102 = "Story/Text/1102";

	public const string Story_Text_1403 = "Story/Text/1403";

	public const string Story_Text_605 = "Story/Text/605";

	public const string Dungeon_Textures_zonege5 = "Dungeon/Textures/zonege5";

	public const string Instance_Section_0820_Map_1 = "Instance/Section/0820/Map_1";

	public const string Templates_itemIcons_ItemIcon104x104 = "Templates/itemIcons/ItemIcon104x104";

	public const string Combine_CombinePage_Combine_Success = "Combine/CombinePage/Combine_Success";

	public const string Audio_BattleEffect_17 = "Audio/BattleEffect/17";

	public const string Dungeon_DungeonTop = "Dungeon/DungeonTop";

	public const string Story_Text_409 = "Story/Text/409";

	public const string Dungeon_DungeonMap09 = "Dungeon/DungeonMap09";

	public const string Team_CardPackDowntp = "Team/CardPackDowntp";

	public const string BackGround_10 = "BackGround/10";

	public const string EffectItems_Effect_xixue_2 = "EffectItems/Effect_xixue_2";

	public const string EffectItems_Effect_baofengxue_1 = "EffectItems/Effect_baofengxue_1";

	public const string Icons_DefaultHead = "Icons/DefaultHead";

	public const string Story_Role_3 = "Story/Role/3";

	public const string Debug_Button_1 = "Debug/Button 1";

	public const string ShinePanel = "ShinePanel";

	public const string Audio_BattleEffect_4 = "Audio/BattleEffect/4";

	public const string Story_Text_402 = "Story/Text/402";

	public const string Story_Text_1203 = "Story/Text/1203";

	public const string Story_Text_1502 = "Story/Text/1502";

	public const string Demon_DemonDetailBox = "Demon/DemonDetailBox";

	public const string Dungeon_Textures_zone1 = "Dungeon/Textures/zone1";

	public const string Story_Text_508 = "Story/Text/508";

	public const string Effects_Common_Archer3 = "Effects/Common/Archer3";

	public const string Instance_Section_ChapterReward = "Instance/Section/ChapterReward";

	public const string Team_CardPackUptp = "Team/CardPackUptp";

	public const string Story_Text_309 = "Story/Text/309";

	public const string Story_Text_story3 = "Story/Text/story3";

	public const string Story_Text_story1 = "Story/Text/story1";

	public const string EffectItems_Effect_mudii_1 = "EffectItems/Effect_mudii_1";

	public const string Audio_BattleEffect_19 = "Audio/BattleEffect/19";

	public const string Story_Text_1509 = "Story/Text/1509";

	public const string Audio_BattleEffect_20 = "Audio/BattleEffect/20";

	public const string Sign_in_for_Rewards_Sign_in = "Sign in for Rewards/Sign in";

	public const string Dungeon_DungeonMap12 = "Dungeon/DungeonMap12";

	public const string LevelUp_LevelPanel = "LevelUp/LevelPanel";

	public const string EffectItems_Effect_cuihui_1 = "EffectItems/Effect_cuihui_1";

	public const string Story_Role_8 = "Story/Role/8";

	public const string Story_Text_604 = "Story/Text/604";

	public const string Story_Role_23 = "Story/Role/23";

	public const string Story_Role_6 = "Story/Role/6";

	public const string Combine_CombinePage_Combine_SuccessFinalLvCard = "Combine/CombinePage/Combine_SuccessFinalLvCard";

	public const string Story_BG_7 = "Story/BG/7";

	public const string EffectItems_Effect_chengshengzhuiji_2 = "EffectItems/Effect_chengshengzhuiji_2";

	public const string EffectItems_Effect_jingxia_1 = "EffectItems/Effect_jingxia_1";

	public const string Combine_QianghuaMat = "Combine/QianghuaMat";

	public const string Txt_SpineDieAlphaCurve = "Txt/SpineDieAlphaCurve";

	public const string Tutorial_T_0_2Circle = "Tutorial/T_0_2Circle";

	public const string Story_Text_1006 = "Story/Text/1006";

	public const string UIEffect_summonstar = "UIEffect/summonstar";

	public const string EffectItems_Effect_huoqiang_1 = "EffectItems/Effect_huoqiang_1";

	public const string Txt_TutorialBattle2_1 = "Txt/TutorialBattle2_1";

	public const string femalename = "femalename";

	public const string Combine_CombinePage_SParticleRender = "Combine/CombinePage/SParticleRender";

	public const string Store_Views_ChoujiangAnim = "Store_Views/ChoujiangAnim";

	public const string Story_Text_103 = "Story/Text/103";

	public const string EffectItems_Effect_ruodiangongji_1 = "EffectItems/Effect_ruodiangongji_1";

	public const string Story_Text_1304 = "Story/Text/1304";

	public const string Activity_SpriteOneActivity = "Activity/SpriteOneActivity";

	public const string Dungeon_Textures_zone5 = "Dungeon/Textures/zone5";

	public const string BattleItems_NewWinorLose = "BattleItems/NewWinorLose";

	public const string Story_Text_401 = "Story/Text/401";

	public const string Dungeon_block01 = "Dungeon/block01";

	public const string BackGround_5 = "BackGround/5";

	public const string MessageBoxButton = "MessageBoxButton";

	public const string Store_Views_StoreBarrier = "Store_Views/StoreBarrier";

	public const string BattleItems_winEffect = "BattleItems/winEffect";

	public const string EffectItems_Effect_shuangdongxinxing_1 = "EffectItems/Effect_shuangdongxinxing_1";

	public const string Login_ServerSelecter = "Login/ServerSelecter";

	/// <summary>
	/// Like every other value here, "Txt/version" names a file without an extension. A comparison
	/// against a full file name that includes an extension would never match this string.
	/// </summary>
	public const string Txt_version = "Txt/version";

	public const string Effects_Common_magicattack4 = "Effects/Common/magicattack4";

	public const string BackGround_11 = "BackGround/11";

	public const string Story_Text_506 = "Story/Text/506";

	public const string Audio_BattleEffect_3 = "Audio/BattleEffect/3";

	public const string Story_Text_202 = "Story/Text/202";

	public const string BackGround_2 = "BackGround/2";

	public const string Demon_DemonPage = "Demon/DemonPage";

	public const string Audio_BattleEffect_15 = "Audio/BattleEffect/15";

	/// <summary>
	/// Combine views exist for 0, 1, 4 and 5, plus View5Old. View5Old is a separate path, not a
	/// variant chosen through View5, so code that needs it must reference it by name.
	/// </summary>
	public const string Combine_CombinePage_Combine_View5Old = "Combine/CombinePage/Combine_View5Old";

	public const string Story_Text_501 = "Story/Text/501";

	public const string Story_Text_406 = "Story/Text/406";

	public const string Dungeon_DungeonMap11 = "Dungeon/DungeonMap11";

	public const string CardInfo_SkillUpgrade = "CardInfo/SkillUpgrade";

	public const string EffectItems_Effect_mihun_1 = "EffectItems/Effect_mihun_1";

	public const string Combine_CombinePage_Combine_View0 = "Combine/CombinePage/Combine_View0";

	public const string Store_Views_Store_View0_main = "Store_Views/Store_View0_main";

	public const string Story_Text_904 = "Story/Text/904";

	public const string Story_Text_303 = "Story/Text/303";

	public const string Combine_CombinePage_Combine_View1 = "Combine/CombinePage/Combine_View1";

	public const string Instance_Section_RewardBox = "Instance/Section/RewardBox";

	public const string BuffItems_Buff_bingfeng = "BuffItems/Buff_bingfeng";

	public const string Effects_Common_Archer2 = "Effects/Common/Archer2";

	public const string EffectItems_Effect_Fengren_1 = "EffectItems/Effect_Fengren_1";

	public const string Ladder_LadderPanel = "Ladder/LadderPanel";

	public const string Dungeon_DungeonFloorItemSelect = "Dungeon/DungeonFloorItemSelect";

	public const string BattleItems_BottomBtns = "BattleItems/BottomBtns";

	public const string Combine_QianghuaAnim = "Combine/QianghuaAnim";

	public const string EffectItems_Effect_chuansong_1 = "EffectItems/Effect_chuansong_1";

	public const string EffectItems_EffectDieBall = "EffectItems/EffectDieBall";

	public const string Dungeon_DungeonTaskView = "Dungeon/DungeonTaskView";

	public const string Templates_SimpleTipBox = "Templates/SimpleTipBox";

	public const string EffectItems_Effect_chengshengzhuiji_1 = "EffectItems/Effect_chengshengzhuiji_1";

	public const string Story_Text_1201 = "Story/Text/1201";

	public const string Txt_TutorialBattle3_0 = "Txt/TutorialBattle3_0";

	public const string Audio_BattleEffect_9 = "Audio/BattleEffect/9";

	public const string EffectItems_Effect_baoji_1 = "EffectItems/Effect_baoji_1";

	public const string Story_Text_707 = "Story/Text/707";

	public const string Templates_ScrollViewtpEffect = "Templates/ScrollViewtpEffect";

	public const string Audio_BattleEffect_7 = "Audio/BattleEffect/7";

	public const string Story_Text_1405 = "Story/Text/1405";

	public const string EffectItems_Effect_DownBattle = "EffectItems/Effect_DownBattle";

	public const string Challenge_ChallengeBox = "Challenge/ChallengeBox";

	public const string Instance_Dungeon_DungeonPage = "Instance/Dungeon/DungeonPage";

	public const string BattleItems_AnchorCenterNew = "BattleItems/AnchorCenterNew";

	public const string Story_Text_story2 = "Story/Text/story2";

	public const string Story_Text_807 = "Story/Text/807";

	/// <summary>
	/// Effect_hengshao_1 and Effect_HengSao_2 differ in letter case as well as number. Each value
	/// must keep its case exactly, since any case-sensitive comparison or lookup treats "hengshao"
	/// and "HengSao" as different text.
	/// </summary>
	public const string EffectItems_Effect_hengshao_1 = "EffectItems/Effect_hengshao_1";

	public const string Txt_TutorialBattle0_0 = "Txt/TutorialBattle0_0";

	public const string Instance_Tower_TowerSelecterViewtpPage = "Instance/Tower/TowerSelecterViewtpPage";

	public const string Dungeon_DungeonMap10 = "Dungeon/DungeonMap10";

	public const string Story_BG_5 = "Story/BG/5";

	public const string BackGround_1 = "BackGround/1";

	public const string Story_Text_906 = "Story/Text/906";

	public const string Effects_Effect_Hit = "Effects/Effect_Hit";

	public const string Activity_ActivityPanel = "Activity/ActivityPanel";

	public const string EffectItems_Effect_HengSao_2 = "EffectItems/Effect_HengSao_2";

	public const string Dungeon_Textures_zone4 = "Dungeon/Textures/zone4";

	public const string EffectItems_Effect_lieyanfengbao_1 = "EffectItems/Effect_lieyanfengbao_1";

	public const string Templates_KnapsackImageTplteNewList = "Templates/KnapsackImageTplteNewList";

	/// <summary>
	/// Order carries no meaning, so a new path can be added anywhere in the class. A new name must
	/// not clash with an existing one, because the compiler rejects two members with the same name
	/// even when their values differ.
	/// </summary>
	public const string BackGround_6 = "BackGround/6";
}
