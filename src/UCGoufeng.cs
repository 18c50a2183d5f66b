/*
 * Panel for joint width and joint colour, plus four nudge buttons. Clicking a width or colour
 * button moves its highlight and sends the width value with the colour to PutieMenu.GoufengChange.
 * SetDefaultValue maps a saved string back to button indices and writes DiyParameter directly.
 * Start must run first, because it fills the value tables and wires the buttons.
 */
using UnityEngine;

public class UCGoufeng:UCExpand {
    public UIButton[] kuanduBtns,yanseBtns,moveBtns;
    public GameObject kuanduSelectObj, yanseSelectObj;
    public int kuanduIndex,yanseIndex;
    int[] spaces;
    Color[] colors;

    public override void Start() {
        base.Start();
        // The width button at index i stands for spaces[i], and the colour button at index i for
        // colors[i]. The two button arrays must be no longer than these five-entry tables.
        spaces=new int[] { 1,4,6,10,0};
        colors=new Color[] { new Color(1,1,1,1),new Color(0.8f,0.8f,0.8f,1.0f),new Color(0.5f,0.5f,0.5f,1.0f),new Color(0.3f,0.3f,0.3f,1.0f),new Color(0.1f,0.1f,0.1f,1.0f)};

        for (int i=0; i < kuanduBtns.Length; i++) {
            int index=i;
            EventDelegate.Set(kuanduBtns[index].onClick, delegate() { kuanduButton_OnClick(index); });
        }
        // Positions the highlights from the kuanduIndex and yanseIndex set in the inspector before
        // any saved value is loaded.
        kuanduSelectObj.transform.localPosition=kuanduBtns[kuanduIndex].gameObject.transform.localPosition;

        for (int i=0; i < yanseBtns.Length; i++) {
            int index=i;
            EventDelegate.Set(yanseBtns[index].onClick, delegate() { yanseButton_OnClick(index); });
        }
        yanseSelectObj.transform.localPosition=yanseBtns[yanseIndex].gameObject.transform.localPosition;

        for (int i=0; i < moveBtns.Length; i++) {
            int index=i;
            EventDelegate.Set(moveBtns[index].onClick, delegate() {
                // Index 0 and 1 move +0.03 and -0.03 on the first axis; 2 and 3 move -0.03 and
                // +0.03 on the second axis. Any later index does nothing.
                switch (index) {
                    case 0:
                        DiyParameter.SetOffset(0.03f, 0);
                        break;
                    case 1:
                        DiyParameter.SetOffset(-0.03f, 0);
                        break;
                    case 2:
                        DiyParameter.SetOffset(0, -0.03f);
                        break;
                    case 3:
                        DiyParameter.SetOffset(0, 0.03f);
                        break;
                }
            });
        }
    }

    /// <summary>
    /// Expects "width|r,g,b,a" with floats parsed in the invariant culture. For example,
    /// "4|0.8,0.8,0.8,1" selects width index 1 and colour index 1. A value absent from a table
    /// leaves that index unchanged, yet the parsed value is still stored in DiyParameter.
    /// </summary>
    public override void SetDefaultValue(string args) {
        string[] strs=args.Split('|');
        int space=int.Parse(strs[0]);
        string[] colorStrs=strs[1].Split(',');
        System.Globalization.CultureInfo invariant=System.Globalization.CultureInfo.InvariantCulture;
        Color color=new Color(float.Parse(colorStrs[0], invariant), float.Parse(colorStrs[1], invariant), float.Parse(colorStrs[2], invariant), float.Parse(colorStrs[3], invariant));

        for (int i=0; i < spaces.Length; i++) {
            if (spaces[i] == space) {
                kuanduIndex=i;
                break;
            }
        }
        for (int i=0; i < colors.Length; i++) {
            // Uses the Color equality operator, so the saved components must match a table entry.
            if (colors[i] == color) {
                yanseIndex=i;
                break;
            }
        }

        kuanduSelectObj.transform.localPosition=kuanduBtns[kuanduIndex].gameObject.transform.localPosition;
        yanseSelectObj.transform.localPosition=yanseBtns[yanseIndex].gameObject.transform.localPosition;

        DiyParameter.space=space;
        DiyParameter.color=color;
    }

    /// <summary>
    /// Sends the newly chosen width together with the colour still selected.
    /// </summary>
    void kuanduButton_OnClick(int ind) {
        kuanduIndex=ind;
        kuanduSelectObj.transform.localPosition=kuanduBtns[ind].gameObject.transform.localPosition;
        PutieMenu.instance.GoufengChange(spaces[kuanduIndex],colors[yanseIndex]);
    }

    void yanseButton_OnClick(int _index) {
        yanseIndex=_index;
        yanseSelectObj.transform.localPosition=yanseBtns[_index].gameObject.transform.localPosition;
        PutieMenu.instance.GoufengChange(spaces[kuanduIndex],colors[yanseIndex]);
    }
}
