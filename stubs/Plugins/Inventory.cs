// Stand-in for the base types of NGUI's inventory example that the game's copies of EquipItems,
// EquipRandomItem and UIEquipmentSlot build on: items, a database, an equipment holder and the
// slot a tap picks an item up from and puts it back in. Written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { First, Second }

    public int id16;
    public Slot slot;
    public int minItemLevel, maxItemLevel;
}

[Serializable]
public class InvGameItem
{
    /// <summary>Twelve qualities: the callers pick one of 0 to 11.</summary>
    public enum Quality { Q0, Q1, Q2, Q3, Q4, Q5, Q6, Q7, Q8, Q9, Q10, Q11 }

    public int itemId;
    public Quality quality;
    public int itemLevel;
    [NonSerialized] public InvBaseItem baseItem;

    public InvGameItem(int id, InvBaseItem bi) { itemId = id; baseItem = bi; }
}

public class InvDatabase : MonoBehaviour
{
    public static List<InvDatabase> list = new List<InvDatabase>();
    public List<InvBaseItem> items = new List<InvBaseItem>();

    void OnEnable() { if (!list.Contains(this)) list.Add(this); }
    void OnDisable() { list.Remove(this); }

    public static InvBaseItem FindByID(int id)
    {
        return list.SelectMany(d => d.items).FirstOrDefault(i => i.id16 == id);
    }
}

public class InvEquipment : MonoBehaviour
{
    InvGameItem[] items = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    /// <summary>Puts the item in its slot; gives back what stood there.</summary>
    public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (item != null && item.baseItem != null && item.baseItem.slot != slot) return item;
        InvGameItem previous = items[(int)slot];
        items[(int)slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot) { return items[(int)slot]; }
}

public abstract class UIItemSlot : MonoBehaviour
{
    /// <summary>The item a tap has picked up and not yet put down.</summary>
    public static InvGameItem heldItem;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick() { heldItem = Replace(heldItem); }
}
