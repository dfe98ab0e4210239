using UnityEngine;

/// <summary>
/// This script creates a random item using the innate item database and equips it automatically.
/// This is useful for randomly generated loot (like that from Diablo, for example).
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is used, and the item's position in it serves as its ID.
		var list = InvDatabase.list[0].items;
		if (list.Count == 0) return;

		// The int Random.Range excludes 12, so qualities run from 0 to 11.
		int quals = 12; // Item.Quality.Count
		int index = Random.Range(0, list.Count);
		var baseItem = list[index];

		var item = new InvGameItem(index, baseItem);
		item.quality = (InvGameItem.Quality)Random.Range(0, quals);
		item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
		equipment.Equip(item);
	}
}
