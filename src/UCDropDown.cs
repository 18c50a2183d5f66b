/*
 * Builds a two-group drop-down filter, one group for home and one for work, each a UCDropItem made
 * from a prefab. A click on any entry highlights it, clears the other group's highlight, and asks
 * the parent SceneMenu to relist by group and entry.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;


public class UCDropDown : MonoBehaviour
{
    public SceneMenu parent;
    private string[][] contents;
    public UITable table;
    public List<UCDropItem> dropItemList;

    private void Start()
    {
    }
    public void Init(SceneMenu _parent)
    {
        parent = _parent;

        var menuTitle = new string[] { Language.GetText("Home"), Language.GetText("Work") };
        contents = new string[2][];
        contents[0] = new string[] { Language.GetText("All"), Language.GetText("LivingRoom"), Language.GetText("kitchen"), Language.GetText("Bathroom") };
        contents[1] = new string[] { Language.GetText("All"), Language.GetText("Hall"), Language.GetText("Market"), Language.GetText("Dining"), Language.GetText("Reception"), Language.GetText("Office") };

        dropItemList = new List<UCDropItem>();

        GameObject DropItemPrefab = new ResourceLocal("UI/UC").Load<GameObject>("DropDown/DropItem");
        for (int i = 0; i < menuTitle.Length; i++)
        {
            GameObject go = GameObject.Instantiate(DropItemPrefab);
            var uci = go.GetComponent<UCDropItem>();
            var trans = go.transform;
            trans.parent = table.transform;
            // Groups are stacked 100 units apart from -45: y is -45, then -145.
            trans.localPosition = new Vector3(0, -45 - 100 * i, 0);
            trans.localScale = Vector3.one;

            uci.Init(i, menuTitle[i], contents[i]);

            dropItemList.Add(uci);
            uci.ClickEvent += DropItem_ClickEvent;
        }

        // Open the first group and select its All entry so the list starts filtered.
        dropItemList[0].OnClick(0);
    }

    public void DropItem_ClickEvent(int first ,int second)
    {
        dropItemList[first].SelectIndex = second;

        // (first + 1) % 2 picks the other group: 0 gives 1 and 1 gives 0, which only works with
        // exactly two groups; -1 removes its highlight.
        dropItemList[(first + 1) % 2].SelectIndex = -1;
        // The group goes out 1-based; Work then Office arrives as (2, 5).
        parent.ReListMenu(first+1, second);

    }

}
