/*
 * Ties an item slot to one equipment slot and shows the item held there. With no equipment set, it
 * shows nothing and hands back any offered item unchanged.
 */
using UnityEngine;

/// <summary>
/// Inventory system's version of the item slot.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
