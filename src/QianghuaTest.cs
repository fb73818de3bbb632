/*
 * Button hooks for trying out a QianghuaAnim: adding or removing roles, playing the enhancement
 * and resetting the king's position.
 */
using UnityEngine;

public class QianghuaTest : MonoBehaviour {
    public QianghuaAnim qhAnim;
	
	void Start () {
	
	}

    public void testQianghuaRoleAdd()
    {
        // The button name is split on '_': "r_12_3" gives uid 12 and loads the prefab
        // SpineRoles/cardrole3.
        string name = UIButton.current.gameObject.name;
        string[] tmp = name.Split('_');
        int uid = int.Parse(tmp[1]);
        int battleType = int.Parse(tmp[2]);
        QianghuaAnim.QHChangeType ret = qhAnim.changeRole(uid, Resources.Load(string.Format("SpineRoles/cardrole{0}",battleType)));
        print("==状态=>" + ret.ToString());
    }

    public void testQianghuaAnimStart()
    {
        qhAnim.fazhenSpeed = 5f;
        qhAnim.doQianghua(() =>
        {
            print("====>>>完成强化！！！");
        });
    }

    public void resetKingPosition()
    {
        qhAnim.fazhenSpeed = 1f;
        qhAnim.resetKingPosition();
    }

}
