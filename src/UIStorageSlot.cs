using UnityEngine;

/// <summary>
/// Slot that links to UIItemStorage.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Storage Slot")]
public class UIStorageSlot : UIItemSlot
{
	public UIItemStorage storage;
	/// <summary>
	/// Index into storage. With no storage linked, the slot shows nothing and Replace returns the
	/// item as given.
	/// </summary>
	public int slot = 0;

	// Get the item from storage
	protected override InvGameItem observedItem { get { return (storage != null) ? storage.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the item stored in the storage slot.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		return (storage != null) ? storage.Replace(slot, item) : item;
	}
}
