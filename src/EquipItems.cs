/*
 * At start, adds an InvEquipment if one is missing and equips one generated item for each listed
 * ID that InvDatabase resolves, with random quality and level.
 */
using UnityEngine;

/// <summary>
/// Attach to a complex object that has a UIItemStorage on it to instantiate the specified equipment items.
/// With this script the storage slots can have full-blown game items unrelated to actual inventory items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int qualityLevels = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(id);

				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(id, baseItem);
					// The integer Random.Range excludes its upper bound, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityLevels);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Only this script is removed, so it runs once while the equipped items stay.
		Destroy(this);
	}
}
