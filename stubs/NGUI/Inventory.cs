// Stand-in for the inventory classes of the NGUI kit's examples, written from what EquipItems,
// EquipRandomItem, InvAttachmentPoint, UIEquipmentSlot and UIStorageSlot call. Real logic: items,
// the database, equipment with attachment, storage and the item in hand.
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem {
	public enum Slot { None, Weapon, Shield, Body }

	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 1;
	public GameObject attachment;
}

public class InvGameItem {
	public enum Quality { Junk, Poor, Plain, Fair, Good, Fine, Great, Superb, Rare, Heroic, Epic, Mythic }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Plain;
	public int itemLevel = 1;

	public InvGameItem( int id, InvBaseItem baseItem ){
		this.id = id;
		this.baseItem = baseItem;
	}
}

/// <summary>
/// The scene's item databases. An item's ID is its position in the first one.
/// </summary>
public class InvDatabase : MonoBehaviour {
	static public List<InvDatabase> list = new List<InvDatabase>();
	public List<InvBaseItem> items = new List<InvBaseItem>();

	void Awake () { list.Add( this ); }
	void OnDestroy () { list.Remove( this ); }

	static public InvBaseItem FindByID ( int id ) {
		return ( list.Count > 0 && id >= 0 && id < list[0].items.Count ) ? list[0].items[id] : null;
	}
}

/// <summary>
/// One item per slot. A change attaches the item's prefab at the child attachment point of that slot.
/// </summary>
public class InvEquipment : MonoBehaviour {
	InvGameItem[] mItems = new InvGameItem[System.Enum.GetValues( typeof( InvBaseItem.Slot ) ).Length];

	public InvGameItem Equip ( InvGameItem item ) { return Replace( item.baseItem.slot, item ); }

	/// <summary>
	/// Returns the item replaced, or the offered item when it belongs to another slot.
	/// </summary>
	public InvGameItem Replace ( InvBaseItem.Slot slot, InvGameItem item ) {
		if ( item != null && item.baseItem.slot != slot ) return item;
		InvGameItem prev = mItems[(int)slot];
		mItems[(int)slot] = item;
		foreach ( InvAttachmentPoint ip in GetComponentsInChildren<InvAttachmentPoint>() ) {
			if ( ip.slot == slot ) ip.Attach( item != null ? item.baseItem.attachment : null );
		}
		return prev;
	}

	public InvGameItem GetItem ( InvBaseItem.Slot slot ) { return mItems[(int)slot]; }
}

public class UIItemStorage : MonoBehaviour {
	public InvGameItem[] items = new InvGameItem[4];

	public InvGameItem GetItem ( int slot ) { return items[slot]; }

	public InvGameItem Replace ( int slot, InvGameItem item ) {
		InvGameItem prev = items[slot];
		items[slot] = item;
		return prev;
	}
}

/// <summary>
/// A click swaps the one item in hand with the slot's.
/// </summary>
public abstract class UIItemSlot : MonoBehaviour {
	static public InvGameItem draggedItem;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace ( InvGameItem item );

	protected void OnClick () { draggedItem = Replace( draggedItem ); }
}
