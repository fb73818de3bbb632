/*
 * Parses server responses for friend features. The friend list, players that can be added and
 * pending friend requests each become a dictionary of Person keyed by array position. The
 * responses to sending, deleting and handling a request carry nothing that is read, so those
 * classes only acknowledge them.
 */
using System.Collections.Generic;
using LitJson;
using UnityEngine;

/// <summary>
/// Adds nothing to VOData.
/// </summary>
public class SSocialData : VOData //get social data
{
 
    public SSocialData()
    {

    }
}

/*
 * 好友列表类
 * Json-Split
*/
//单个好友
public class Person
{

    public Person() { }

    public int Uid { get; set; }
    public string Nickname { get; set; }
    public string Level { get; set; }
    public int Avatar { get; set; }
    public string Lastlogin { get; set; }
}

//所有好友列表
public class SSocialFriendlist : VOData
{
    /// <summary>
    /// Both counts are copied from the response rather than derived from the friends array.
    /// </summary>
    public int friendnum,friendnummax;
    public Dictionary<int, Person> FriendDic = new Dictionary<int, Person>();

    public SSocialFriendlist()
    {

    }

    /// <summary>
    /// Returns true in every case that does not throw, including null data. Entries are keyed 0, 1,
    /// 2 and so on by their array position rather than by uid. A friends value that is not an array
    /// leaves the dictionary untouched.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
            this.friendnum = int.Parse(data["friendnum"].ToString());
            this.friendnummax = int.Parse(data["friendnummax"].ToString());
            JsonData friends = data["friends"];
            if (friends.IsArray)
            {
                for (int i = 0; i < friends.Count; i++)
                {
                    Person PersonN = new Person();
                    PersonN.Uid = int.Parse(friends[i]["uid"].ToString());
                    PersonN.Nickname = friends[i]["nickname"].ToString();
                    PersonN.Level = friends[i]["level"].ToString();
                    PersonN.Avatar = int.Parse(friends[i]["avatar"].ToString());
                    PersonN.Lastlogin = friends[i]["lastlogin"].ToString();
                    FriendDic.Add(i,PersonN);
                }

            }
        }
        return true;
    }
}


                
/*
 *可添加好友列表 
 */

public class SSocialGetAddFriendlist : VOData
{
    public Dictionary<int, Person> AddFriendDic = new Dictionary<int, Person>();

    public SSocialGetAddFriendlist()
    {

    }

    /// <summary>
    /// Logs how many players were found, then reads addFriends entries by position without an
    /// IsArray check.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
            JsonData addFriends = data["addFriends"];
            Debug.Log("搜到玩家的数量：" + addFriends.Count);
            for (int i = 0; i < addFriends.Count; i++)
            {
                Person PersonN = new Person();
                PersonN.Uid = int.Parse(addFriends[i]["uid"].ToString());
                PersonN.Nickname = addFriends[i]["nickname"].ToString();
                PersonN.Level = addFriends[i]["level"].ToString();
                PersonN.Avatar = int.Parse(addFriends[i]["avatar"].ToString());
                PersonN.Lastlogin = addFriends[i]["lastlogin"].ToString();
                AddFriendDic.Add(i, PersonN);
            }
        }
        return true;
    }
}

                


/*
 * 发送好友申请
 * Json-Split
 */

public class SSocialApplyAddFriend : VOData
{

    public SSocialApplyAddFriend()
    {

    }

    /// <summary>
    /// Reads nothing from the response and returns true.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
        }
        return true;
    }
}

/*
 * 删除好友列表
 */
//发送删除好友请求
public class SSocialFrienddelet : VOData
{
    public SSocialFrienddelet()
    { 
    }
    /// <summary>
    /// Like the add request, it reads nothing and returns true.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        { 
        }

        return true;
    }
}

/*
 * 申请加好友列表
 * Json-Split
 */

//申请好友列表
public class SSocialFriendApplylist : VOData
{
    public Dictionary<int, Person> ApplyFriendDic = new Dictionary<int, Person>();

    public SSocialFriendApplylist()
    {

    }

    /// <summary>
    /// Logs the number of pending requests and keys them by array position, as in the friend list.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
            JsonData friendapplys=data["friendapplys"];
            Debug.Log("The Count of applyfriend is: "+friendapplys.Count);
            for (int i = 0; i < friendapplys.Count; i++)
            {
                Person PersonN = new Person();
                PersonN.Uid = int.Parse(friendapplys[i]["uid"].ToString());
                PersonN.Nickname = friendapplys[i]["nickname"].ToString();
                PersonN.Level = friendapplys[i]["level"].ToString();
                PersonN.Avatar = int.Parse(friendapplys[i]["avatar"].ToString());
                PersonN.Lastlogin = friendapplys[i]["lastlogin"].ToString();
                ApplyFriendDic.Add(i,PersonN);
            }

        }
        return true;
    }
}




/*
 * 处理申请好友
 * Json-Split
 */


public class SSocialDisposeFriendApply : VOData
{

    public SSocialDisposeFriendApply()
    {

    }

    /// <summary>
    /// Reads nothing; the call only acknowledges that the request was handled.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        if (data != null)
        {
        }
        return true;
    }
}
