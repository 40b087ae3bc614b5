// Stand-in for the base types of NGUI's inventory example that the game's copies of EquipItems,
// EquipRandomItem and UIEquipmentSlot build on: items, their qualities, a database and an
// equipment holder. Written from those callers.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

    public int id16;
    public string name;
    public Slot slot;
    public int minItemLevel = 1;
    public int maxItemLevel = 50;
}

[Serializable]
public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

    public int itemId;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    [NonSerialized] public InvBaseItem baseItem;

    public InvGameItem(int id, InvBaseItem bi) { itemId = id; baseItem = bi; }
    public string name { get { return baseItem == null ? null : quality + " " + baseItem.name; } }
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

    public InvGameItem[] equippedItems { get { return items; } }

    /// <summary>Puts the item in its slot; gives back what stood there.</summary>
    public InvGameItem Equip(InvGameItem item)
    {
        if (item == null || item.baseItem == null || item.baseItem.slot == InvBaseItem.Slot.None) return item;
        return Replace(item.baseItem.slot, item);
    }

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
    public UILabel label;

    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick() { heldItem = Replace(heldItem); }

    void Update()
    {
        if (label != null) label.text = observedItem == null ? "" : observedItem.name;
    }
}
