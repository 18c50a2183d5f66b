/*
 * Cutting panel with a row of horizontal-cut buttons and a row of vertical-cut buttons for one
 * paving style. ReInit rebuilds both rows from Message.PavingStyleInfo for the given style index.
 * It reuses each row's template button and clones the rest. Clicks and SetDefaultValue map row
 * positions to cutting counts. Every click sends both current counts to PutieMenu.QiezhuangChange.
 */
using UnityEngine;
using System.Collections.Generic;

public class UCQiezhuang:UCExpand {
    public static UCQiezhuang instance;
    public List<PavingStyle> pavingStyles;
    /// <summary>
    /// The paving-style index from the last ReInit. Lookups in SetDefaultValue and the click
    /// handlers read that style's lists.
    /// </summary>
    int jiagongIndex;
    public NGUIButton hItemBtn,vItemBtn;
    public GameObject hLightObj,vLightObj;
    public int hIndex,vIndex;
    /// <summary>
    /// Element 0 of each array is the scene template button itself; the later elements are clones.
    /// </summary>
    GameObject[] hObjs,vObjs;

    public override void Start() {
        base.Start();
        instance=this;
        ReInit(0);
    }

    public void ReInit(int _index) {
        jiagongIndex=_index;
        // The style list is fetched again on every ReInit rather than cached.
        pavingStyles=Message.PavingStyleInfo();

        if (hObjs != null) {
            // Starts at 1 so the template button survives and can be reused as element 0 of the
            // new row.
            for (int i=1; i < hObjs.Length; i++) {
                Destroy(hObjs[i]);
            }
            hObjs=null;
        }
        if (vObjs != null) {
            for (int i=1; i < vObjs.Length; i++) {
                Destroy(vObjs[i]);
            }
            vObjs=null;
        }

        int hCount=pavingStyles[_index].horCuttings.Count;
        int vCount=pavingStyles[_index].verCuttings.Count;
        hObjs=new GameObject[hCount];
        vObjs=new GameObject[vCount];

        for (int i=0; i < hCount; i++) {
            if (i == 0) {
                hObjs[i]=hItemBtn.transform.gameObject;
            } else {
                // Each clone copies element 0, takes its parent and is placed 150 units right of
                // the previous button. If the template sits at X -300, the next two go to -150 and
                // 0.
                hObjs[i]=Instantiate(hObjs[0]);
                hObjs[i].transform.parent=hObjs[0].transform.parent;
                hObjs[i].transform.name=i.ToString();
                hObjs[i].transform.localPosition=new Vector3(hObjs[i-1].transform.localPosition.x+150, hObjs[i-1].transform.localPosition.y, hObjs[i-1].transform.localPosition.z);
                hObjs[i].transform.localScale=Vector3.one;
            }
            hObjs[i].transform.FindChild("Label").GetComponent<UILabel>().text=pavingStyles[_index].horCuttings[i].name;

            int index=i;
            System.Action action=delegate() {
                hengObj_OnClick(index);
            };
            // The click action is assigned, so a reused template drops the handler from the
            // previous build.
            hObjs[i].GetComponent<NGUIButton>().OnClick=action;
        }
        for (int i=0; i < vCount; i++) {
            if (i == 0) {
                vObjs[i]=vItemBtn.transform.gameObject;
            } else {
                vObjs[i]=Instantiate(vObjs[0]);
                vObjs[i].transform.parent=vObjs[0].transform.parent;
                vObjs[i].transform.name=i.ToString();
                vObjs[i].transform.localPosition=new Vector3(vObjs[i-1].transform.localPosition.x+150, vObjs[i-1].transform.localPosition.y, vObjs[i-1].transform.localPosition.z);
                vObjs[i].transform.localScale=Vector3.one;
            }
            vObjs[i].transform.FindChild("Label").GetComponent<UILabel>().text=pavingStyles[_index].verCuttings[i].name;

            int index=i;
            System.Action action=delegate() {
                shuObj_OnClick(index);
            };
            vObjs[i].GetComponent<NGUIButton>().OnClick=action;
        }

        // Rebuilding always selects the first cutting of each row. Both lists need at least one
        // entry for this highlight step.
        hIndex=0;
        vIndex=0;
        hLightObj.transform.localPosition=hObjs[hIndex].gameObject.transform.localPosition;
        vLightObj.transform.localPosition=vObjs[vIndex].gameObject.transform.localPosition;
    }

    /// <summary>
    /// Expects "horizontalCount|verticalCount" and matches counts, not indices. A count not found
    /// in a list keeps the previous index, and DiyParameter then gets that entry's count instead of
    /// the parsed one.
    /// </summary>
    public override void SetDefaultValue(string args) {
        string[] strs=args.Split('|');
        int horNum=int.Parse(strs[0]);
        int verNum=int.Parse(strs[1]);

        for (int i=0; i < pavingStyles[jiagongIndex].horCuttings.Count; i++) {
            if (pavingStyles[jiagongIndex].horCuttings[i].count == horNum) {
                hIndex=i;
                break;
            }
        }

        for (int i=0; i < pavingStyles[jiagongIndex].verCuttings.Count; i++) {
            if (pavingStyles[jiagongIndex].verCuttings[i].count == verNum) {
                vIndex=i;
                break;
            }
        }

        DiyParameter.horNum=pavingStyles[jiagongIndex].horCuttings[hIndex].count;
        DiyParameter.verNum=pavingStyles[jiagongIndex].verCuttings[vIndex].count;

        hLightObj.transform.localPosition=hObjs[hIndex].gameObject.transform.localPosition;
        vLightObj.transform.localPosition=vObjs[vIndex].gameObject.transform.localPosition;
    }

    public void hengObj_OnClick(int _index) {
        hIndex=_index;
        Debug.Log("横切"+_index);

        hLightObj.transform.localPosition=hObjs[_index].gameObject.transform.localPosition;

        // Sends both counts, so changing one direction also resends the unchanged other.
        int horNum=pavingStyles[jiagongIndex].horCuttings[hIndex].count;
        int verNum=pavingStyles[jiagongIndex].verCuttings[vIndex].count;
        PutieMenu.instance.QiezhuangChange(horNum,verNum);
    }
    public void shuObj_OnClick(int _index) {
        vIndex=_index;
        Debug.Log("竖切"+_index);

        vLightObj.transform.localPosition=vObjs[_index].gameObject.transform.localPosition;

        int horNum=pavingStyles[jiagongIndex].horCuttings[hIndex].count;
        int verNum=pavingStyles[jiagongIndex].verCuttings[vIndex].count;
        PutieMenu.instance.QiezhuangChange(horNum,verNum);
    }
}
