/// <summary>
/// 最新版本
/// </summary>
public class NewVesion
{
    /// <summary>
    /// 如 "v1.2.3"
    /// </summary>
    public string Version;
    public string Url;
}

/// <summary>
/// 微信支付订单
/// </summary>
public class UOrder
{
    /// <summary>
    /// Field names keep WeChat Pay's snake-case parameter spellings, such as prepay_id and
    /// nonce_str.
    /// </summary>
    public string appid;
    public string nonce_str;
    public string mch_id;
    public string prepay_id;
    public string timestamp;
    public string sign;
}

/// <summary>
/// 支付宝订单
/// </summary>
public class AOrder
{
    public string partner;
    public string seller_id;
    public string out_trade_no;
    public string subject;
    public string body;
    public string total_fee;
    public string notify_url;
    public string payment_type;
    /// <summary>
    /// The leading underscore keeps the Alipay parameter name _input_charset as written; a C#
    /// identifier may start with one.
    /// </summary>
    public string _input_charset;
}
