using System;
using UnityEngine;

namespace DALLERO.Input
{
	/// <summary>
	/// A named input with a primary and a secondary binding. A binding is a key or button name, or
	/// a calibrated axis name such as "JoystickAxisX+".
	/// </summary>
	[Serializable]
	public class FKey
	{
		public string _name;
		public string _primary;
		public string _secondary;
		// The binding the key was made with, for SetAsDefault.
		public string _defaultPrimary;
		public string _defaultSecondary;

		public FKey(string name, string primary, string secondary)
		{
			_name = name;
			_primary = _defaultPrimary = primary;
			_secondary = _defaultSecondary = secondary;
		}

		public void SetFKey(string primary, string secondary)
		{
			_primary = primary;
			_secondary = secondary;
		}

		public void SetAsDefault()
		{
			_primary = _defaultPrimary;
			_secondary = _defaultSecondary;
		}

		public FKey Clone()
		{
			return (FKey)MemberwiseClone();
		}

		/// <summary>
		/// 0..1: a button gives 0 or 1, an axis its travel from where it rests.
		/// </summary>
		public float value
		{
			get { return Mathf.Max(Value(_primary), Value(_secondary)); }
		}

		public bool isPress
		{
			get { return Value(_primary) > 0.5f || Value(_secondary) > 0.5f; }
		}

		public bool isKeyDown
		{
			get { return Edge(_primary, true) || Edge(_secondary, true); }
		}

		public bool isKeyUp
		{
			get { return Edge(_primary, false) || Edge(_secondary, false); }
		}

		static float Value(string input)
		{
			FInput fi = FInput.Instance;
			if (!fi.isAxis(input))
				return fi._GetKey(input) ? 1f : 0f;

			float raw = fi._GetAxis(input);
			AxisType type = fi.GetAxisItem(input).type;
			float v = 0f;
			if (type == AxisType.Full && input.Contains("-"))
				v = 1f - raw;
			else if (type == AxisType.Zero && input.Contains("+"))
				v = raw;
			else if (type == AxisType.Half && input.Contains("-"))
				v = (0.5f - raw) * 2f;
			else if (type == AxisType.Half && input.Contains("+"))
				v = (raw - 0.5f) * 2f;
			return Mathf.Clamp01(v);
		}

		// Axes keep no earlier reading, so only buttons and keys have edges.
		static bool Edge(string input, bool down)
		{
			FInput fi = FInput.Instance;
			if (fi.isAxis(input))
				return false;
			return down ? fi._GetKeyDown(input) : fi._GetKeyUp(input);
		}
	}
}
