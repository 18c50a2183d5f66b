// Stands in for NGUI's inventory example classes used by EquipItems, EquipRandomItem and UIEquipmentSlot:
// InvBaseItem (an item kind in a database), InvGameItem (one generated item), InvDatabase (the item databases in
// the scene), InvEquipment (what a character wears, one item per slot) and UIItemSlot (a slot on screen: it shows
// its item's name, and a click picks the item up or puts the held item in, swapping them).
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, _LastDoNotUse }

    public int id16;
    public string name;
    public Slot slot = Slot.None;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

[System.Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    [SerializeField] int mBaseItemID;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    InvBaseItem mBaseItem;

    public InvGameItem(int id, InvBaseItem bi) { mBaseItemID = id; mBaseItem = bi; }

    public int baseItemID => mBaseItemID;
    public InvBaseItem baseItem => mBaseItem ?? (mBaseItem = InvDatabase.FindByID(mBaseItemID));
    public string name => baseItem == null ? null : quality + " " + baseItem.name;
}

public class InvDatabase : MonoBehaviour
{
    public int databaseID;
    public List<InvBaseItem> items = new List<InvBaseItem>();

    /// <summary>The active item databases in the scene.</summary>
    public static InvDatabase[] list => FindObjectsOfType<InvDatabase>();

    /// <summary>An item by its 32-bit id: the database ID in the high 16 bits, the item's id16 in the low ones.</summary>
    public static InvBaseItem FindByID(int id32)
    {
        int dbID = id32 >> 16, itemID = id32 & 0xFFFF;
        foreach (InvDatabase db in list)
            if (db.databaseID == dbID) return db.items.Find(i => i.id16 == itemID);
        return null;
    }
}

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems;

    /// <summary>Puts the item in the slot and returns what was there; an item made for another slot comes back unchanged.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        InvBaseItem baseItem = item?.baseItem;
        if (slot == InvBaseItem.Slot.None)
        {
            if (item != null) Debug.LogWarning("Can't equip \"" + item.name + "\" because it doesn't specify an item slot");
            return item;
        }
        if (baseItem != null && baseItem.slot != slot) return item;
        if (mItems == null) mItems = new InvGameItem[(int)InvBaseItem.Slot._LastDoNotUse];
        InvGameItem prev = mItems[(int)slot - 1];
        mItems[(int)slot - 1] = item;
        return prev;
    }

    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null) return null;
        InvBaseItem baseItem = item.baseItem;
        if (baseItem != null) return Replace(baseItem.slot, item);
        Debug.LogWarning("Can't resolve the item ID of " + item.baseItemID);
        return item;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        int index = (int)slot - 1;
        return slot != InvBaseItem.Slot.None && mItems != null && index < mItems.Length ? mItems[index] : null;
    }
}

public abstract class UIItemSlot : MonoBehaviour
{
    public UILabel label;

    /// <summary>The item picked up from a slot and not yet put down (NGUI shows it on the cursor).</summary>
    static InvGameItem mDraggedItem;
    InvGameItem mItem;
    string mText;
    bool mShown;

    protected virtual InvGameItem observedItem => null;
    protected virtual InvGameItem Replace(InvGameItem item) => item;

    public static InvGameItem draggedItem => mDraggedItem;

    void OnClick()
    {
        if (mDraggedItem != null) OnDrop(null);
        else if (mItem != null) mDraggedItem = Replace(null);
    }

    void OnDrag(Vector2 delta)
    {
        if (mDraggedItem == null && mItem != null) mDraggedItem = Replace(null);
    }

    void OnDrop(GameObject go) => mDraggedItem = Replace(mDraggedItem);

    void Update()
    {
        InvGameItem i = observedItem;
        if (mShown && mItem == i) return;
        mShown = true;
        mItem = i;
        if (label != null)
        {
            if (mText == null) mText = label.text;
            label.text = i != null ? i.name : mText;
        }
    }
}
