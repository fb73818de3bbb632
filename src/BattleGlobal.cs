using System;
 


public delegate void OnResponse(Response ret);

public delegate void CallBackWithObj(System.Object data);

public delegate void CallBack();
public delegate void ReturnGet(object res);
public delegate void SBattleReturn(object res);
public delegate void UpdateTime(int v);

/// <summary>
/// Numbered from 0 upward in listed order, so ITT_ADDEnergy is 8.
/// </summary>
public enum MsgTipType
{
	ITT_UserCard = 0,
	ITT_Equip,
	ITT_Chip,
	ITT_PlayerSkill,
	ITT_GameItem,
	ITT_NewMail,
	ITT_Task,
	ITT_Refresh,
    ITT_ADDEnergy
}

/// <summary>
/// Starts at 1, so the default value 0 matches no member.
/// </summary>
public enum MsgOpCode
{
	IOC_ADD = 1,
	IOC_REMOVE = 2,
	IOC_MODIFY = 3,
	IOC_RESET = 4,
}

public enum BackPackType
{
	/// <summary>
	/// 伙伴
	/// </summary>
	Strength = 0,
	/// <summary>
	/// 装备
	/// </summary>
	Equip = 1,
	/// <summary>
	/// 显示所有
	/// </summary>
	NoOperation = 2
}

public enum CompoundEnum
{
	Equiped = 0,
	CanCompound,
	CanEquip,
	NoEquip,
	Level,
}






public enum FriendlistType
{
	Friend,
	Stranger,
	ApplyFd
}






public enum PosGuiderTip
{
	Up,
	Down,
	Left,
	Right
}




/// <summary>
/// The values have gaps, and EMB_Count is 12, not the number of members.
/// </summary>
public enum EnumMainButton
{
	/// <summary>
	/// 探险
	/// </summary>
	EMB_MainPage = 0,
	/// <summary>
	/// 背包
	/// </summary>
	EMB_Knapsack = 2,
	/// <summary>
	/// 合成
	/// </summary>
	EMB_Combine = 3,
	/// <summary>
	/// 神秘商店
	/// </summary>
	EMB_Store = 4,
	/// <summary>
	/// 战斗
	/// </summary>
	EMB_Team = 8,
	/// <summary>
	/// 社交
	/// </summary>
	EMB_Social = 9,
	/// <summary>
	/// 活动
	/// </summary>
	EMB_Promotion = 10,
	/// <summary>
	/// 系统
	/// </summary>
	EMB_Option = 11,
	/// <summary>
	/// messa  box 回调
	/// </summary>
	EMB_Count = 12,
}




interface LoadingInterFace
{
	void DynamicLoad();
}








#region MessageBox begin



/// <summary>
/// Each method receives the box, once when it is created and once when it finishes.
/// </summary>
public interface MessageBoxAttachment
{
	/// <summary>
	/// Raises the create event.
	/// </summary>
	/// <param name="box">Box.</param>
	void OnCreate(MessageBox box);

	/// <summary>
	/// Raises the finish event.
	/// </summary>
	/// <param name="box">Box.</param>
	void OnFinish(MessageBox box);
}


#endregion message box end
