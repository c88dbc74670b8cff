// Stand-in for the NGUI plug-in: the widgets (label, slider, button, event delegate) and the
// inventory classes of its examples, with the members the game's scripts call.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISlider : MonoBehaviour
{
	public float value;
}

/// <summary>Runs a target's method, public or not, by name.</summary>
public class EventDelegate
{
	MonoBehaviour m_target;
	string m_methodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		m_target = target;
		m_methodName = methodName;
	}

	public void Execute()
	{
		m_target.GetType().GetMethod(m_methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(m_target, null);
	}
}

public class UIButton : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick()
	{
		foreach (EventDelegate d in onClick.ToArray())
			d.Execute();
	}
}

public static class NGUITools
{
	/// <summary>Both ends included.</summary>
	public static int RandomRange(int min, int max) { return Random.Range(min, max + 1); }
}

public class InvBaseItem
{
	public enum Slot { None, Weapon, Shield, Body, Shoulders, Bracers, Boots, Trinket }

	public string name;
	public Slot slot;
	public int minItemLevel = 1;
	public int maxItemLevel = 50;
}

public class InvGameItem
{
	public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }

	public int id;
	public InvBaseItem baseItem;
	public Quality quality = Quality.Sturdy;
	public int itemLevel = 1;

	public InvGameItem(int id, InvBaseItem bi)
	{
		this.id = id;
		baseItem = bi;
	}

	public string name { get { return baseItem.name; } }
}

public class InvDatabase : MonoBehaviour
{
	static List<InvDatabase> s_list = new List<InvDatabase>();

	public List<InvBaseItem> items = new List<InvBaseItem>();

	/// <summary>The databases in the world.</summary>
	public static InvDatabase[] list { get { s_list.RemoveAll(d => !d); return s_list.ToArray(); } }

	void OnEnable() { s_list.Add(this); }
	void OnDisable() { s_list.Remove(this); }

	/// <summary>The item at that index of the first database.</summary>
	public static InvBaseItem FindByID(int id)
	{
		InvDatabase[] dbs = list;
		if (dbs.Length == 0 || id < 0 || id >= dbs[0].items.Count) return null;
		return dbs[0].items[id];
	}
}

/// <summary>One item per slot.</summary>
public class InvEquipment : MonoBehaviour
{
	Dictionary<InvBaseItem.Slot, InvGameItem> m_items = new Dictionary<InvBaseItem.Slot, InvGameItem>();

	public InvGameItem Equip(InvGameItem item) { return Replace(item.baseItem.slot, item); }

	/// <summary>Puts the item in the slot and gives back what was there.</summary>
	public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
	{
		InvGameItem prev = GetItem(slot);
		m_items[slot] = item;
		return prev;
	}

	public InvGameItem GetItem(InvBaseItem.Slot slot)
	{
		InvGameItem item;
		m_items.TryGetValue(slot, out item);
		return item;
	}
}

public abstract class UIItemSlot : MonoBehaviour
{
	static InvGameItem s_held;

	public UILabel label;

	protected abstract InvGameItem observedItem { get; }
	protected abstract InvGameItem Replace(InvGameItem item);

	void Update()
	{
		InvGameItem item = observedItem;
		if (label != null) label.text = item != null ? item.name : "";
	}

	// Swaps the item the pointer holds with the slot's.
	void OnClick() { s_held = Replace(s_held); }
}
