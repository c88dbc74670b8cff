using UnityEngine;

namespace DALLERO.Traffic.Road
{
	/// <summary>
	/// A place where an agent may be put on the road, facing along it.
	/// </summary>
	public interface FIEntry
	{
		Vector3 position { get; }
		Quaternion forward { get; }
	}
}
