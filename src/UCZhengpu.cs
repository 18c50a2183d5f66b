/*
 * Wires each pattern button to a click handler that moves the highlight (selectObj) onto that
 * button, records selectIndex and, unless the menu is in slab mode, updates the shared pattern
 * choice and rebuilds the tiles; ShowHide toggles the buttons and slides textureObj.
 */
using UnityEngine;

public class UCZhengpu : MonoBehaviour {

    public static UCZhengpu instance;
    public UIButton[] buttons;

    public GameObject selectObj;
    public GameObject textureObj;

    public int selectIndex;
    /// <summary>
    /// Starts true so that the ShowHide(false) call in Awake passes the early return and hides the
    /// panel.
    /// </summary>
    public bool show = true;

    public void Awake() {
        instance = this;

        for (int i = 0; i < buttons.Length; i++) {
            // A per-iteration copy, so each click closure captures its own index rather than the
            // final loop value.
            int index = i;

            EventDelegate.Set(buttons[index].onClick, () => {
                ZhengpuButton_OnClick(index);
            });
        }

        selectObj.transform.localPosition = buttons[selectIndex].gameObject.transform.localPosition;
        ShowHide(false);
    }

    public void SetDefaultValue(string args) {
        int temp = int.Parse(args);
        selectObj.transform.localPosition = buttons[temp].gameObject.transform.localPosition;
        selectIndex = temp;
        DiyParameter.subPutieIndex = temp;
    }

    public void ZhengpuButton_OnClick(int _index) {
        selectObj.transform.localPosition = buttons[_index].gameObject.transform.localPosition;
        selectIndex = _index;

        // In slab mode only the highlight and selectIndex change; the stored choice and tiles stay
        // as they were.
        if (PutieMenu.instance.isSlab) {
            return;
        }

        if (selectIndex != 0) {
            PutieMenu.instance.SetExpandEnable(1, false);
        } else {
            PutieMenu.instance.SetExpandEnable(1, true);
        }

        DiyParameter.subPutieIndex = _index;
        DiyParameter.GenerateTile();
    }

    /// <summary>
    /// 规格面板的显示与否
    /// </summary>
    public void ShowHide(bool _s) {
        // Repeated calls with the same state do nothing, so the slide tween is not restarted.
        if (show == _s) {
            return;
        }
        for (int i = 0; i < buttons.Length; i++) {
            buttons[i].gameObject.SetActive(_s);
        }
        selectObj.SetActive(_s);

        show = _s;

        if (show) {
            TweenPosition.Begin(textureObj, 0.2f, new Vector3(0f, -20f, 0f));
        } else {
            TweenPosition.Begin(textureObj, 0.2f, new Vector3(0f, -90f, 0f));
        }
    }
}
