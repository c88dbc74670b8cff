using UnityEngine;

/// <summary>
/// This extremely simple script just goes through the list of item IDs and equips them one by one.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		// The component destroys itself after one pass, even when the list is empty.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			// Equipment is added when missing, so the equips below always have a target.
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			// Random.Range excludes its upper bound for ints, so quality is 0 to 11.
			int qualityCount = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem bi = InvDatabase.FindByID(id);

				if (bi != null)
				{
					InvGameItem item = new InvGameItem(id, bi);
					item.quality = (InvGameItem.Quality)Random.Range(0, qualityCount);
					item.itemLevel = NGUITools.RandomRange(bi.minItemLevel, bi.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		Destroy(this);
	}
}
