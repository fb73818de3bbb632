/*
 * Runs the arena honor shop page. DoLoading requests the shop list and builds shop from the reply
 * before calling back. Enter then creates or reuses the page view and reads the starting honor
 * coin count from page controller 26. Button clicks either return to the previous page or request
 * a refreshed list. Purchases and refreshes go through HttpClient callbacks, which update shop and
 * horcoin from the server reply when the status is 0.
 */
using System;
using LitJson;
using UnityEngine;

/// <summary>
/// 竞技场主界面
/// </summary>
public class Athleitcs_Page1 : SPageController
{
    private GameObject currentPage;
    private Athletics_Page0 atp0; //连接竞技场数据
    private Athletics_Page2 atp2;
    private AthleticsHonorShop shop;
    public int horcoin; //我的荣誉币

    public Athleitcs_Page1(int id) : base(id) { }

    public void InitView()
    {
        // A view already registered under this name is reused. Otherwise the prefab is loaded
        // under Athletics_Board, named so this lookup finds it next time, its SUIView is
        // initialised, and it is registered.
        GameObject gameObject = GetPageViewObj("View1_athletics");

        if (gameObject == null)
        {
            GameObject anchor = GameObject.Find("Athletics_Board");
            if (anchor != null)
            {
                this.currentPage =
                    (GameObject)
                        ResourceSystem.AddLoadLocalToParent("Athletics_Views/View1_athletics", typeof (GameObject),
                            anchor.transform);
                this.currentPage.name = "View1_athletics";
                SUIView suiView = this.currentPage.GetComponent<SUIView>();
                if (suiView != null)
                {
                    suiView.Init();
                    suiView.SetActive(true);
                }

                AddPageViewObj(this.currentPage);
            }
        }

        if (this.currentPage == null)
        {
            Debug.LogWarning("Init View Obj Failed!!!");
        }

        atp0 = ControllerManager.GetInstance().GetCurrentUIController().GetPageController(26) as Athletics_Page0;

        // horcoin starts from the player data held by that page; purchases and refreshes later
        // overwrite it with the server's honorpoint value.
        horcoin = atp0.player.honor;
    }

    public override void DoEnterAnimation(SUIController type, CallBack callback)
    {
        Debug.Log(((object) this).GetType() + "DoEnterAnimation");
        callback();
    }

    public override void DoExitAnimation(SUIController type, CallBack callback)
    {
        Debug.Log(((object) this).GetType() + "DoExitAnmation");
        callback();
    }

    public override void OnBtnClick(object data)
    {
        var param = data as string;
        // Button names are "Button" followed by a number, so "Button12" gives 12; a name without a
        // numeric suffix makes the parsing throw.
        var btnIndex = int.Parse(param.Substring("Button".Length));
        switch (btnIndex)
        {
            case (int)GameItemKeys.UIButtonKey.BTN_AthleitcsPage1Return:
                //返回竞技场选择页
                Debug.Log("BTN_Athleitcs_page1return");
                // Returns to the page of the command that PopUICommand hands back; when it returns
                // null, the click does nothing.
                var command = ControllerManager.GetInstance().PopUICommand();
                if (command != null)
                {
                    ControllerManager.GetInstance().ChangeToPageController(command.GetCommandPageID());
                }
                break;

            case (int)GameItemKeys.UIButtonKey.BTN_AthleitcsPage1Refresh:
                //刷新商品列表
                Debug.Log("刷新页面");
                RefreshGoodlistData();
                break;
        }
    }



    //购买商店商品
    public void GetHonorshop(int honorsid, int price, int groudid)
    {
        // Sends the goods id, price and group id. The reply only updates horcoin and shows a
        // result; shop is left as it was.
        WWWForm form = new WWWForm();
        form.AddField("goodsid", honorsid);
        form.AddField("price", price);
        form.AddField("groupid", groudid);
        HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICD_GETSHOPBUYGOODS, form, res =>
        {
            JsonData json = res.DetailData;
            int status = res.Status;
            string message = res.message;

            switch (status)
            {
                // Status 0 is a successful purchase; honorpoint is read only when the reply
                // carries user updates that contain it.
                case 0:
                    UTTools.CreatTips("购买成功");
                    //更新层面玩家拥有的荣誉币
                    if (res.UserUpdateJsonData != null)
                    {
                        if (res.UserUpdateJsonData.Contains("honorpoint"))
                        {
                            horcoin = int.Parse(res.UserUpdateJsonData["honorpoint"].ToString());
                        }
                    }
                    break;
                // Status 1 shows the server's message in a one-button box that closes itself; any
                // other status is ignored.
                case 1:
                    MessageBox.CreateMessageBox(MessageBox.Type.SINGLE_BUTTON, message, new[] { "退出" }, 
                        new MessageBox.ButtonOnclicked[] { box => { box.Finish(); } });
                    break;
                default:
                    break;
            }
        });
    }

    //刷新商品列表
    public void RefreshGoodlistData()
    {
        HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICD_GETSHOPREFRESH, null, res =>
        {
            JsonData json = res.DetailData;
            Debug.Log(res.resString);
            int status = res.Status;
            // The refreshed shop is parsed into a local object and stored in the shop field on success.
            AthleticsHonorShop info = new AthleticsHonorShop();
            switch (status)
            {
                case 0:
                    info.InitFromJson(json);
                    shop = info;
                    if (res.UserUpdateJsonData != null)
                    {
                        horcoin = int.Parse(res.UserUpdateJsonData["honorpoint"].ToString());
                    }
                    break;
                default:
                    break;
            }
        });
    }

    public override void Enter(SUIController type)
    {
        InitView();
    }

    public override void Exit(SUIController type)
    {
        if (currentPage != null)
        {
            UnityEngine.Object.Destroy(currentPage);
        }
    }

    public override bool DoLoading(SUIController type, CallBack callback)
    {
        // Returns true at once. callback runs only when the shop list reply arrives, and shop is
        // rebuilt from DetailData whatever the status.
        HttpClient.GetInstance().Request(ConfigStrings.ATHLRTICD_GETSHOPLIST, null, //更新商店
            res =>
            {
                JsonData json = res.DetailData;
                Debug.Log(res.resString);
                shop = new AthleticsHonorShop();
                shop.InitFromJson(json);
                callback();
            });
        return true;
    }
}
