/*
 * Gives static access to native payment functions linked into the app binary ("__Internal"). The
 * static constructor registers WeChat before the first call to either payment method. Both methods
 * pass their arguments straight through and ignore the native return codes.
 */
using System.Runtime.InteropServices;

public class AppPay
{
    /// <summary>
    /// "__Internal" binds to symbols linked statically into the player, as on iOS.
    /// </summary>
    [DllImport("__Internal")]
    private static extern int UnifiedOrder(string appid, string noncestr, string package, string partnerid, string prepayid, string timestamp, string sign);
    
    [DllImport("__Internal")]
    private static extern int AliPayOrder(string partner,string seller,string tradeNo,string productName,string productDescription,string amount,string notifyURL,string paymentType,string inputCharset);

    [DllImport("__Internal")]
    private static extern void RegisterWeixin();

    /// <summary>
    /// Runs once, before the first use of any AppPay member.
    /// </summary>
    static AppPay()
    {
        RegisterWeixin();
    }

    public static void WeChatPay(string appid, string noncestr, string package, string partnerid, string prepayid, string timestamp, string sign)
    {
        UnifiedOrder(appid, noncestr, package, partnerid, prepayid, timestamp, sign);
    }

    public static void AliPay(string partner, string seller, string tradeNo, string productName, string productDescription, string amount, string notifyURL, string paymentType, string inputCharset)
    {
        AliPayOrder(partner,seller,tradeNo,productName,productDescription,amount,notifyURL,paymentType,inputCharset);
    }
}
