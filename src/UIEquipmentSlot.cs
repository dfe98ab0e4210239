using UnityEngine;

/// <summary>
/// Slot that links to equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// Get the item from equipment
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Replace the currently equipped item with something else.
	/// This function returns the item that was replaced (or the same item if replacement wasn't possible).
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// With no equipment linked, the slot shows nothing and hands the offered item back
		// unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
