using System;

namespace DALLERO.Input
{
	/// <summary>
	/// A named axis made of two keys: its value is the positive key's less the negative key's. An
	/// empty name leaves that side at 0.
	/// </summary>
	[Serializable]
	public class FAxis
	{
		public string _name;
		public string _negative;
		public string _positive;

		public FAxis(string name, string negativeInput, string positiveInput)
		{
			_name = name;
			SetFAxis(negativeInput, positiveInput);
		}

		public void SetFAxis(string negativeInput, string positiveInput)
		{
			_negative = negativeInput;
			_positive = positiveInput;
		}

		public float _property_value
		{
			get { return KeyValue(_positive) - KeyValue(_negative); }
		}

		static float KeyValue(string key)
		{
			FKey fkey = FInput.Instance.GetFKey(key);
			return fkey == null ? 0f : fkey.value;
		}
	}
}
