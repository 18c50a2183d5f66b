/*
 * Shows the sub-accounts of the signed-in account. Start hides the column headers and asks
 * Server.SubUsers for the list. On success, Init either shows a localized notice when there are no
 * entries, or shows localized headers and fills the scroll view with one cloned row per user. A
 * failed request only shows a message box with the error text.
 */
using UnityEngine;
using System.Collections.Generic;

public class SubUserView : SetInfoBase {
    public GameObject itemObj;
    public GameObject scrollObj;
    public List<UCSubUser> subUserList;
    public UILabel title1;
    public UILabel title2;
    public UILabel title3;
    public UILabel noInfoLabel;
    public UISprite titleSprite;
    /// <summary>
    /// Read once in Start. It picks the language of the notice title, the headers and the
    /// empty-list text.
    /// </summary>
    bool isChinese;

    public override void Start() {
        base.Start();

        isChinese=Language.instance.language == LanguageType.Chinese;
        // The headers and title sprite stay hidden until the request returns, so nothing shows
        // before Init picks between the list and the notice.
        title1.gameObject.SetActive(false);
        title2.gameObject.SetActive(false);
        title3.gameObject.SetActive(false);
        titleSprite.gameObject.SetActive(false);

        Server.SubUsers(delegate(ResultInfo<List<SubUsersInfo>> result) {
            Init(result.data);
        }, delegate(string fail) {
            // The button text passed here is fixed Chinese whatever the language; only the title
            // follows isChinese.
            MNP.ShowRadioMessage(isChinese ? "提示" : "Notice", fail, "确定", null);
        });
    }

    void Init(List<SubUsersInfo> users) {
        // An empty list returns early, before the scroll reset and row creation, so subUserList
        // keeps whatever it held before.
        if (users.Count == 0) {
            scrollObj.SetActive(false);
            title1.gameObject.SetActive(false);
            title2.gameObject.SetActive(false);
            title3.gameObject.SetActive(false);
            noInfoLabel.gameObject.SetActive(true);
            titleSprite.gameObject.SetActive(false);
            if (isChinese) {
                noInfoLabel.GetComponent<UILabel>().text="子账号是石博士3D展示系统提供给商家的员工账号服务，开通后商家仅需对主账号进行管理便可将产品和场景信息同步到子账号，为商家降低员工账号管理及使用成本。\n\n如需开通，请致电0000-5550100与客服取得联系";
            } else {
                noInfoLabel.GetComponent<UILabel>().text="3D Display system offers sub-account service to businessmen. Main account can perform data synchronization, and sub-account can access products and scenes after activated, which will lower cost for businessmen.\n\nIf you want to start sub-account service, please call our customer service: 86-10000000000";
            }
            return;
        } else {
            scrollObj.SetActive(true);
            title1.gameObject.SetActive(true);
            title2.gameObject.SetActive(true);
            title3.gameObject.SetActive(true);
            if (isChinese) {
                title1.GetComponent<UILabel>().text="  手机号";
                title2.GetComponent<UILabel>().text=" 姓名";
                title3.GetComponent<UILabel>().text=" 到期时间";
            } else {
                title1.GetComponent<UILabel>().text=" Email";
                title2.GetComponent<UILabel>().text=" Name";
                title3.GetComponent<UILabel>().text="Expiry Date";
            }
            noInfoLabel.gameObject.SetActive(false);
            titleSprite.gameObject.SetActive(true);
        }
        // Resets the scroll offset before the rows are added, so a list opened after scrolling
        // starts at the top.
        scrollObj.GetComponent<UIScrollView>().ResetPosition();

        subUserList=new List<UCSubUser>();
        for (int i=0; i < users.Count; i++) {
            GameObject go=GameObject.Instantiate(itemObj);
            go.SetActive(true);
            go.transform.parent=scrollObj.transform;
            // Rows are stacked 77 units apart from Y 442 downward: the row at i=0 sits at 442, and
            // i=2 at 288.
            go.transform.localPosition=new Vector3(100, 442-77*i);
            go.transform.localScale=Vector3.one;
            go.name="user"+i;
            UCSubUser ucSub=go.GetComponent<UCSubUser>();
            System.DateTime time=System.DateTime.Now;
            Debug.Log(users[i].ServiceEndTime);
            // An unparsable ServiceEndTime falls back to the current time instead of throwing. The
            // Year-Month-Day format does not zero-pad, so single-digit months and days have no
            // leading zero.
            if (!System.DateTime.TryParse(users[i].ServiceEndTime, out time)) time=System.DateTime.Now;
            ucSub.Init(users[i].Account, users[i].UserName, string.Format("{0}-{1}-{2}", time.Year, time.Month, time.Day));
            subUserList.Add(ucSub);
        }
    }

    void Update() {

    }
}
