/*
 * On click, equips a random item from the first database list into equipment. Nothing happens when
 * equipment is missing or the list is empty.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Demo script showing how to pick a random item off of the inventory singleton and then equip it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;
	void OnClick()
	{
		if (equipment == null) return;

		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int val = 12;
		int index = Random.Range(0, items.Count);
		InvBaseItem baseItem = items[index];

		// The list index serves as the new item's id.
		InvGameItem item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, val);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
