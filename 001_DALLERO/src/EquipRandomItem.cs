using UnityEngine;

/// <summary>
/// This simple script equips the on-click object with a random piece of equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;
		// Draws only from the first database. The list index also serves as the item ID.
		var items = InvDatabase.list[0].items;
		if (items.Count == 0) return;
		int qualityCount = 12;

		// With 5 items, index is 0 to 4, because the upper bound is excluded.
		int index = Random.Range(0, items.Count);
		InvBaseItem bi = items[index];
		InvGameItem item = new InvGameItem(index, bi);
		item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
		item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
		equipment.Equip(item);
	}
}
