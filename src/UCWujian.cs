/*
 * Builds one button per plane attribute under this object and keeps one of them highlighted.
 * ReInit destroys the previous buttons, clones the template with localized labels, then starts a
 * coroutine. After 0.2 s the coroutine lays the buttons out left to right by sprite width and,
 * unless DiyParameter.reNew is set, selects the first. Button_OnClick records the choice in
 * DiyParameter.AttributeIndex and moves the highlight colours.
 */
using UnityEngine;
using System.Collections;

public class UCWujian : MonoBehaviour {
    public static UCWujian instance;
    GameObject[] wujianObjs;
    public GameObject button;
    /// <summary>
    /// Index of the highlighted button, exposed read-only through Index.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Fixed local Y for every button in the row.
    /// </summary>
    float startY = -110;

    public int Index {
        get { return index; }
    }

    void Awake() {
        instance = this;
    }

    public void ReInit(PlaneAttribute[] attributes) {
        index=0;
        DestroyObj();
        int lenth = attributes.Length;
        wujianObjs = new GameObject[lenth];
        for (int i = 0; i < lenth; ++i) {
            GameObject _gameObject = GameObject.Instantiate(button);
            // Picks the label text by the integer value of the current language enum, so names
            // must be ordered like that enum.
            _gameObject.transform.Find("Label").GetComponent<UILabel>().text= attributes[i].names[(int)Language.instance.language];
            _gameObject.transform.parent = this.gameObject.transform;
            _gameObject.transform.localScale = Vector3.one;
            wujianObjs[i] = _gameObject;
            wujianObjs[i].SetActive(true);
            UIButton _button= wujianObjs[i].transform.Find("Sprite").GetComponent<UIButton>();
            int _index = i;
            EventDelegate.Set(_button.onClick, delegate() {
                Button_OnClick(_index);
            });
            
        }
        // Layout waits for the coroutine because it reads each sprite's size, which is not read
        // right after cloning.
        StartCoroutine(CreateWujian());
    }

    IEnumerator CreateWujian() {
        float _posX = -780;
        float _lastWidth = 0;
        float _currWidth = 0;
        yield return new WaitForSeconds(0.2f);
        for (int i = 0; i < wujianObjs.Length; ++i) {
            _currWidth = wujianObjs[i].transform.FindChild("Sprite").GetComponent<UISprite>().localSize.x;
            // Each center lies half of both neighbouring widths plus a 16-unit gap past the
            // previous center, starting from X -780. With widths 100 and 60, the centers land at
            // -714 and -618.
            wujianObjs[i].transform.localPosition = new Vector3(_posX + (_lastWidth + _currWidth) * 0.5f + 16f, startY, 0);
            _posX += (_lastWidth + _currWidth) * 0.5f + 16f;
            _lastWidth = _currWidth;
        }
        // When reNew is set, no button is highlighted and DiyParameter.AttributeIndex is left
        // untouched by the rebuild.
        if (!DiyParameter.reNew)
        Button_OnClick(0);
    }

    public void Button_OnClick(int _index) {
        DiyParameter.AttributeIndex = _index;
        // Before the new highlight, the previous button returns to a white sprite and black label.
        // The new one gets a dark-brown sprite and a white label.
        if (index != -1) {
            wujianObjs[index].transform.FindChild("select").GetComponent<UISprite>().color = new Color32(255, 255, 255, 255);
            wujianObjs[index].transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(0, 0, 0, 255);
        }
        index = _index;
        wujianObjs[_index].transform.FindChild("select").GetComponent<UISprite>().color = new Color32(46, 30, 16, 255);
        wujianObjs[_index].transform.FindChild("Label").GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
    }

    /// <summary>
    /// Only destroys the objects; ReInit then replaces the array.
    /// </summary>
    void DestroyObj() {
        if (wujianObjs == null)
            return;
        for (int i = 0; i < wujianObjs.Length; ++i) {
            if (wujianObjs[i] != null)
                Destroy(wujianObjs[i]);
        }
    }
}
