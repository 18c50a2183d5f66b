/*
 * One collapsible group of the drop-down. Init sets its title and builds one button and one
 * separator line per entry under the tween target. A click raises ClickEvent with the group and
 * entry index, and the owner then sets SelectIndex to move the highlight.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UCDropItem : MonoBehaviour
{
    public System.Action<int,int> ClickEvent;

    /// <summary>
    /// Position of this group in its parent, -1 until Init runs.
    /// </summary>
    public int parentIndex = -1;
   
    public UILabel uiLabel;
    public UIPlayTween uiPlayTween;
    public List<GameObject> buttonList;

    /// <summary>
    /// Highlighted entry, or -1 for none.
    /// </summary>
    private int seleIndex = -1;

    private void Start()
    {
    }

    public void Init(int _parentIndex,string _parentName, string[] _btnNames)
    {
        parentIndex = _parentIndex;
        uiLabel.text = _parentName;
        buttonList = new List<GameObject>();

        GameObject btnPrefeb = new ResourceLocal("UI/UC").Load<GameObject>("DropDown/ItemBtn");
        GameObject linePrefeb = new ResourceLocal("UI/UC").Load<GameObject>("DropDown/line");
		

        for (int i = 0; i < _btnNames.Length; ++i)
        {
            GameObject lineGo = GameObject.Instantiate(linePrefeb);
            lineGo.transform.parent = uiPlayTween.tweenTarget.transform;
            // Button i sits at -45 - 90i and line i at -90 - 90i, so each line falls just below
            // its button: -45, then -90, then -135.
            lineGo.transform.localPosition = new Vector3(0, -90 - 90 * i, 0);
            lineGo.transform.localScale = new Vector3(1, 0.5f, 1);

            GameObject go = GameObject.Instantiate(btnPrefeb);
            go.GetComponentInChildren<UILabel>().text = _btnNames[i];
            go.transform.parent = uiPlayTween.tweenTarget.transform;
            go.transform.localPosition = new Vector3(0, -45 - 90 * i, 0);
            go.transform.localScale = Vector3.one;


            int index = i;

			UIEventListener.Get(go).onClick += delegate(GameObject go2)
			{
				Change(index);
			};

            buttonList.Add(go);
        }

    }
    

    public int SelectIndex
    {
        set
        {
            // Remove the old highlight first; setting -1 only removes it, and seleIndex keeps the
            // old index.
            if (seleIndex != -1)
            {
                buttonList[seleIndex].transform.FindChild("Sprite").GetComponent<UISprite>().enabled = false;
                buttonList[seleIndex].GetComponent<UILabel>().color = new Color32( 46, 30, 16, 255);
            }

            if (value != -1)
            {
                seleIndex = value;
                buttonList[seleIndex].transform.FindChild("Sprite").GetComponent<UISprite>().enabled = true;
                buttonList[seleIndex].GetComponent<UILabel>().color = new Color32(255, 255, 255, 255);
            }
        }
    }

    public void Change(int _index)
    {

        // With no listener attached, clicks do nothing.
        if (ClickEvent != null)
        {
            ClickEvent(parentIndex, _index);
        }
    }

    public void OnClick(int _index)
    {
        // Plays the group tween and reports entry 0, the All entry UCDropDown puts first.
        uiPlayTween.OnClick();
        Change(0);
    }
}
