/*
 * On click, equips a random item from the first InvDatabase list with random quality and level; it
 * does nothing without equipment or with an empty list.
 */
using UnityEngine;

/// <summary>
/// When clicked, equips a random item from the first item database with a random quality and level.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		var itemList = InvDatabase.list[0].items;
		if (itemList.Count == 0) return;

		int qualityLevels = 12;
		int index = Random.Range(0, itemList.Count);
		InvBaseItem baseItem = itemList[index];

		// The list index doubles as the item id.
		var item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
