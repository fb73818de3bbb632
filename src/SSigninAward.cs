/*
 * Response record for a sign-in award; it adds nothing to VOData.
 */
using LitJson;

//返回Json
public class SSigninAward : VOData
{

    public SSigninAward()
    {

    }
}
