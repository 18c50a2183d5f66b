/*
 * Processing-method panel that tracks one selected button. A click moves the highlight and calls
 * PutieMenu.JiagongChange. SetDefaultValue writes DiyParameter.putieIndex without notifying
 * PutieMenu.
 */
using UnityEngine;

public class UCJiagong : UCExpand {
    public UIButton[] buttons;
    public GameObject selectObj;
    public int selectIndex;

    public override void Start() {
        base.Start();
        for (int i=0; i < buttons.Length; i++) {
            int index=i;
            EventDelegate.Set(buttons[index].onClick, delegate() { JiagongButton_OnClick(index); });
        }
        // The initial highlight follows the selectIndex set in the inspector.
        selectObj.transform.localPosition=buttons[selectIndex].gameObject.transform.localPosition;
    }

    public override void SetDefaultValue(string args) {
        int value=int.Parse(args);
        selectObj.transform.localPosition=buttons[value].gameObject.transform.localPosition;
        selectIndex=value;
        DiyParameter.putieIndex=value;
    }

    /// <summary>
    /// Does not write DiyParameter; storing the choice is left to PutieMenu.
    /// </summary>
    public void JiagongButton_OnClick(int _index) {
        selectObj.transform.localPosition=buttons[_index].gameObject.transform.localPosition;
        selectIndex=_index;
        Debug.Log("加工方式"+_index);
        PutieMenu.instance.JiagongChange(_index);
    }
}
