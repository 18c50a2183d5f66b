/*
 * Item slot bound to one slot of an InvEquipment: it shows the item equipped there and routes
 * swaps through equipment.Replace, and without equipment it shows nothing and hands the item back.
 */
using UnityEngine;

/// <summary>
/// Attach this script to an empty game object to add an UI item slot for an inventory equipment slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// Returns the observed item -- in this case, the equipment in the specified equipment slot.
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	// Equipment slot can hold only one slot, and the slot type must match.
	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
