using UnityEngine;

/// <summary>
/// Starting point for all inventory-observing UI elements such as inventory and equipment windows.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Reference to the equipment should this slot relate to an equipped item.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Item slot that this inventory slot will be looking for.
	/// </summary>

	public InvBaseItem.Slot slot;

	/// <summary>
	/// Get the item from the source.
	/// </summary>

	protected override InvGameItem observedItem
	{
		get
		{
			// Without equipment the slot shows as empty.
			return (equipment != null) ? equipment.GetItem(slot) : null;
		}
	}

	/// <summary>
	/// Replace the item in the observed source.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item)
	{
		// Without equipment nothing is stored, and the given item is handed back unchanged.
		return (equipment != null) ? equipment.Replace(slot, item) : item;
	}
}
