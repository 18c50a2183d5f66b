/*
 * Mixed-pattern panel that shows one pattern group at a time. ReInit activates a group, collects
 * its buttons by child name and selects the first. Clicks move the highlight and call
 * PutieMenu.HunpuChange. SetDefaultValue only sets the index and DiyParameter. The static instance
 * points at the last started panel.
 */
using UnityEngine;

public class UCHunpu : UCExpand {
    public static UCHunpu instance;
    public GameObject[] hunpuGameObj;
    public UIButton[] hupuButton;
    public GameObject hunpuSelectObj;
    public int selectIndex;
    /// <summary>
    /// -1 means no group has been shown yet, so the first ReInit has nothing to hide.
    /// </summary>
    int lastIndex=-1;

    public override void Start() {
        instance=this;
        base.Start();
        ReInit(0);
    }

    /// <summary>
    /// Counts the group's children not named "user" and looks each one up by its index name. A
    /// group with children "0", "1", "2" and "user" yields three buttons. Each name from "0" up to
    /// the count minus one must exist.
    /// </summary>
    public void ReInit(int _index) {
        if (lastIndex != -1 && lastIndex < hunpuGameObj.Length) {
            hunpuGameObj[lastIndex].SetActive(false);
        }
        lastIndex=_index;
        hunpuGameObj[_index].SetActive(true);

        hupuButton=null;
        int objCnt=0;
        for (int i=0; i < hunpuGameObj[_index].transform.childCount; i++) {
            GameObject go=hunpuGameObj[_index].transform.GetChild(i).gameObject;
            if (go.name != "user") {
                objCnt++;
            }
        }
        hupuButton=new UIButton[objCnt];

        for (int i=0; i < hupuButton.Length; i++) {
            hupuButton[i]=hunpuGameObj[_index].transform.FindChild(i.ToString()).GetComponent<UIButton>();
            int _cnt=i;
            EventDelegate.Set(hupuButton[i].onClick, delegate() { hupuButton_OnClick(_cnt); });
        }

        // Switching groups always resets the selection to the first pattern and writes it to
        // DiyParameter.
        selectIndex=0;
        DiyParameter.hunpuIndex=selectIndex;
        hunpuSelectObj.transform.localPosition=hupuButton[selectIndex].gameObject.transform.localPosition;
    }

    /// <summary>
    /// Does not notify PutieMenu. The parsed index must be within the current group's button count.
    /// </summary>
    public override void SetDefaultValue(string args) {
        selectIndex=int.Parse(args);
        hunpuSelectObj.transform.localPosition=hupuButton[selectIndex].gameObject.transform.localPosition;
        DiyParameter.hunpuIndex=selectIndex;
    }

    public void hupuButton_OnClick(int _index) {
        selectIndex=_index;
        hunpuSelectObj.transform.localPosition=hupuButton[selectIndex].gameObject.transform.localPosition;
        Debug.Log("混铺方式为："+selectIndex);

        PutieMenu.instance.HunpuChange(_index);
    }
}
