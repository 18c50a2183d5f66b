/*
 * Lays out a wrapping set of clickable category labels, one cloned from the template label per
 * TileClassifyInfo, and tracks which one is selected. Init must run first: it clones and places
 * the labels, wires their clicks and makes an initial selection. Every selection then goes through
 * OnClickObjs, which moves the shadow highlight and reports the category id to the parent's
 * ClickMenu. The parent supplies the background width used for wrapping and the vertical spacing
 * between rows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ClassAction : MonoBehaviour
{
    private ClassActionParent parent;
    public GameObject obj;
    public UILabel title;
    private GameObject[] objs;
    private List<TileClassifyInfo> strNames;
    private float maxSize;
    private ClickType type;
    private float space = 35f;


    public int index = -1;
    private bool isChina;
    public int counts = 0;

    /// <summary>
    /// Returns the entry for the current selection; index is -1 until Init makes its first
    /// selection, so reading this earlier fails.
    /// </summary>
    public TileClassifyInfo GetStrName
    {
        get
        {

            return strNames[index];
        }
    }

    void Awake()
    {
    }

    public void Init(ClickType _type, ClassActionParent _parent, string _title, List<TileClassifyInfo> strs)
    {
        isChina = Language.instance.language == LanguageType.Chinese;
        parent = _parent;
        type = _type;
        maxSize = _parent.bgObj.localSize.x;
        strNames = strs;
        objs = new GameObject[strs.Count];

        // Rows start space units in from the background's left edge, and -startLineX is the
        // matching right bound used for wrapping; a width of 1000 gives -465 and 465.
        float startLineX = -maxSize*0.5f + space;
        title.text = _title;
        title.transform.localPosition = new Vector3(startLineX, 610, 0);
        float startContentX = startLineX + title.localSize.x;
        obj.SetActive(true);
        for (int i = 0; i < objs.Length; i++)
        {
            objs[i] = Instantiate(obj);
            objs[i].transform.parent = this.transform;
            objs[i].transform.localScale = Vector3.one;
            objs[i].transform.GetComponent<UILabel>().text = isChina ? strNames[i].CategoryNameCn : strNames[i].CategoryNameEn;
            if (i == 0)
            {
                objs[i].transform.localPosition = new Vector3(startContentX, 610, 0);
            }
            else
            {
                float prevGameobjectX = objs[i - 1].transform.GetComponent<UILabel>().localSize.x;
                float currGameobjectX = objs[i].transform.GetComponent<UILabel>().localSize.x;
                // Wraps when the previous label's right end plus a 2*space gap plus this label's
                // width would pass the right bound. counts is the number of wrapped rows, and each
                // row sits parent.spacing lower than y=610.
                if (((objs[i - 1].transform.localPosition.x) + prevGameobjectX + space * 2 + currGameobjectX) > -startLineX)
                {
                    counts++;
                    objs[i].transform.localPosition = new Vector3(startContentX, 610 - parent.spacing * counts, 0);
                }
                else
                {
                    objs[i].transform.localPosition = new Vector3(objs[i - 1].transform.localPosition.x + prevGameobjectX + space * 2, 610 - parent.spacing * counts, 0);
                }
            }

            objs[i].name = i.ToString();
            // Local copy so each click handler keeps its own index instead of the loop variable.
            int _index = i;
            UIEventListener.Get(objs[_index]).onClick += delegate (GameObject go)
            {
                OnClickObjs(false, strNames[_index].CategoryId, _index);
            };

            Vector3 size = objs[i].transform.GetComponent<UIWidget>().localSize;
            // The collider is the label's width plus space and 60 high, centred at half the label
            // width from the label's local origin.
            objs[i].transform.GetComponent<BoxCollider>().size = new Vector3(size.x + space, 60, 0);
            objs[i].transform.GetComponent<BoxCollider>().center = new Vector3(size.x * 0.5f, 0, 0);
        }
        obj.SetActive(false);
        // For a second-level menu with exactly two entries, the second entry is selected first and
        // counts is set to -1; every other case selects the first entry.
        if (type == ClickType.second && strs.Count == 2)
        {
            counts = -1;
            OnClickObjs(true, strNames[1].CategoryId, 1);
        }
        else
        {
            OnClickObjs(true, strNames[0].CategoryId, 0);
        }

    }

    void OnClickObjs(bool isfirst, int id, int _index)
    {
        // Clicking the entry that is already selected does nothing, so ClickMenu is not reported
        // twice.
        if (index == _index)
        {
            return;
        }
        if (index != -1)
        {
            objs[index].transform.GetComponent<UILabel>().effectStyle = UILabel.Effect.None;
        }
        index = _index;
        objs[index].transform.GetComponent<UILabel>().effectStyle = UILabel.Effect.Shadow;
        parent.ClickMenu(isfirst, type, id);
    }
}
