/*
 * Shows a payment popup with close, Alipay and WeChat buttons, and handles what follows a payment.
 * LoadPayMenu creates the popup once from a prefab, keeps it in a static field and tweens it into
 * view. Awake wires the buttons; on Android or iOS each pay button asks Server for an order and
 * hands its fields to AppPay before hiding the popup. ReceivePay reads a comma-separated result,
 * and on success Upgrade calls Server, opens the page named by lastPay, deletes both stored
 * accounts and returns to the login page.
 */
using UnityEngine;

public class PopPayView : MonoBehaviour
{
    public static string lastPay = string.Empty;
    public GameObject closeObj;
    public GameObject zhifubaoObj;
    public GameObject weixinObj;
    public UILabel tipLabel;
    private NGUITweener tweener;
    private static PopPayView payView;

    private void Awake()
    {
        // ShowMenu and HideMenu need this tweener; LoadPayMenu calls ShowMenu right after
        // Instantiate, which works because Unity runs Awake during Instantiate.
        tweener = gameObject.GetComponent<NGUITweener>();
        UIEventListener.Get(closeObj).onClick = delegate (GameObject go)
        {
            HideMenu();
        };
        UIEventListener.Get(zhifubaoObj).onClick = delegate (GameObject go)
        {
            // Only mobile players request an order; any other platform gets the not-supported
            // notice and no request is sent.
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Server.AliPayOrder(delegate (ResultInfo<AOrder> result)
                {
                    Debug.Log(LitJson.JsonMapper.ToJson(result));
                    // The order fields are passed straight through to AppPay.AliPay. The popup
                    // hides only after an order succeeds, while a failure keeps it open and shows
                    // the server's message.
                    AppPay.AliPay(result.data.partner, result.data.seller_id, result.data.out_trade_no,
                    result.data.subject, result.data.body, result.data.total_fee, result.data.notify_url, result.data.payment_type, result.data._input_charset);
                    HideMenu();
                }, delegate (string fail)
                {
                    bool iszh = Language.instance.language == LanguageType.Chinese;
                    string tipStr = iszh ? "提示" : "Notice";
                    MNP.ShowRadioMessage(tipStr, fail, "确定", null);
                });
            }
            else
            {
                bool iszh = Language.instance.language == LanguageType.Chinese;
                string tipStr = iszh ? "提示" : "Notice";
                MNP.ShowRadioMessage(tipStr, iszh ? "暂时不支持此功能！" : "This function is not supported for the time being ", "确定", null);
            }

        };
        UIEventListener.Get(weixinObj).onClick = delegate (GameObject go)
        {
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                Server.UnifiedOrder(delegate (ResultInfo<UOrder> result)
                {
                    // The third argument is a fixed string, not a field of the order.
                    AppPay.WeChatPay(result.data.appid, result.data.nonce_str, "Sign=WXPay", result.data.mch_id, result.data.prepay_id, result.data.timestamp
                                    , result.data.sign);
                    HideMenu();
                }, delegate (string fail)
                {
                    bool iszh = Language.instance.language == LanguageType.Chinese;
                    string tipStr = iszh ? "提示" : "Notice";
                    MNP.ShowRadioMessage(tipStr, fail, "确定", null);
                });
            }
            else
            {
                bool iszh = Language.instance.language == LanguageType.Chinese;
                string tipStr = iszh ? "提示" : "Notice";
                MNP.ShowRadioMessage(tipStr, iszh ?
                    "暂时不支持此功能！" : "This function is not supported for the time being ", "确定", null);
            }
        };
    }

    private void ReceiveMessage(string message)
    {
        string tipStr = "提示";
        MNP.ShowRadioMessage(tipStr, message, "确定", null);
    }

    private void ReceivePay(string msg)
    {
        bool iszh = Language.instance.language == LanguageType.Chinese;
        string tipStr = iszh ? "提示" : "Notice";
        string[] message = msg.Split(new char[] { ',' });

        // Only the second comma-separated field is checked: "x,SUCCESS" upgrades, anything else
        // shows the retry notice, and a message with no comma has no second field, so message[1]
        // throws.
        if (message[1] == "SUCCESS")
        {
            Upgrade();//用户升级
        }
        else
        {
            MNP.ShowRadioMessage(tipStr, iszh ? "支付失败，请重新支付" : "Pay failed, please repay ", "确定", null);
        }
    }

    private void Upgrade()
    {
        bool iszh = Language.instance.language == LanguageType.Chinese;
        string tipStr = iszh ? "提示" : "Notice";
        Server.Upgrade(delegate (ResultInfo<string> result)
        {
            // lastPay is compared with three exact names. Any other value, including the empty
            // default, opens none of these pages, and the login page below still loads on every
            // success.
            if (lastPay == "AddProduct")
            {
                PageManage.instance.LoadAddProduct(PanelDisplayType.BackHide);
            }
            else if (lastPay == "SystemProduct")
            {
                PageManage.instance.LoadProductManager(PanelDisplayType.BackHide);
            }
            else if (lastPay == "SceneMenu")
            {
                PageManage.instance.LoadMenu(PanelDisplayType.BackHide, true);
            }
            // Both stored accounts are deleted before the login page is loaded.
            LocalFile.DeleteAccountCn();
            LocalFile.DeleteAccountEn();
            PageManage.instance.LoadLogin(PanelDisplayType.BackShow, true);
            MNP.ShowRadioMessage(tipStr, result.message, "确定", null);
        }, delegate (string fail)
        {
            MNP.ShowRadioMessage(tipStr, fail, "确定", null);
        });
    }


    public string GetTimeStamp()
    {
        // Whole seconds since the Unix epoch, as a string. Convert.ToInt64 rounds the fraction to
        // the nearest integer, so 100.6 seconds gives "101".
        return System.Convert.ToInt64((System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0, 0)).TotalSeconds).ToString();
    }

    public static void LoadPayMenu()
    {
        // Unity's == treats a destroyed popup as null, so a destroyed popup is rebuilt under
        // AnchorCenter; otherwise the cached instance is shown again.
        if (payView == null)
        {
            GameObject go = GameObject.Find("AnchorCenter");
            GameObject payPrefab = new ResourceLocal("UI/UC").Load<GameObject>("PopPay");
            GameObject payObj = Instantiate(payPrefab);
            payObj.name = "PopPay";
            payObj.transform.parent = go.transform;
            payObj.transform.localScale = Vector3.one;
            payView = payObj.GetComponent<PopPayView>();
        }
        payView.ShowMenu();
    }
    public void ShowMenu()
    {
        // Moves from (0,-1536,0) to the origin with 0.2 as the time argument; HideMenu runs the
        // reverse with 0.02.
        tweener.StartTweenerPosition(UITweener.Style.Once, new Vector3(0, -1536, 0), new Vector3(0, 0, 0), 0.2f, 0, delegate ()
        {
            Debug.Log("Complete");
        });

    }

    public void HideMenu()
    {


        tweener.StartTweenerPosition(UITweener.Style.Once, new Vector3(0, 0, 0), new Vector3(0, -1536, 0), 0.02f, 0, delegate ()
        {
            Debug.Log("Complete");
        });
    }
}
