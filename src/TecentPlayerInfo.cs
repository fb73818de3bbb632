using LitJson;
public class TecentPlayerInfo : VOData
{
    /// <summary>
    /// 账户剩余元宝
    /// </summary>
    public int balance;
    /// <summary>
    /// 赠送元宝
    /// </summary>
    public int gen_balance;
    /// <summary>
    /// 当日首次充值(1:true, 0:false
    /// </summary>
    public int first_save;
    /// <summary>
    /// 充值金额
    /// </summary>
    public int save_amt;
    /// <summary>
    /// 元宝赠送减半截至时间
    /// </summary>
    public int gen_expire;
    /// <summary>
    /// 客户端当前存储的钱数(默认为0)
    /// </summary>
    public int ClientNowMoney;
    /// <summary>
    /// There is no null or presence check; a missing key throws, and the method returns true
    /// whenever it does not throw.
    /// </summary>
    public override bool InitFromJson(JsonData data)
    {
        balance = data["balance"].GetType<int>();
        gen_balance = data["gen_balance"].GetType<int>();
        first_save = data["first_save"].GetType<int>();
        save_amt = data["save_amt"].GetType<int>();
        gen_expire = data["gen_expire"].GetType<int>();
        return true;
    }
}
