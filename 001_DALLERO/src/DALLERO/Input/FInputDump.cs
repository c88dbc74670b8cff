using System;
using System.Collections.Generic;

namespace DALLERO.Input
{
	/// <summary>
	/// What DumpInput writes and LoadInput reads: the three pools as lists.
	/// </summary>
	[Serializable]
	public class FInputDump
	{
		public List<FAxisItem> _saveAxisItem = new List<FAxisItem>();
		public List<FKey> _saveFKey = new List<FKey>();
		public List<FAxis> _saveFAxis = new List<FAxis>();
	}
}
