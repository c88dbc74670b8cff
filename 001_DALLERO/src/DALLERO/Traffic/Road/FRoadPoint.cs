using UnityEngine;

namespace DALLERO.Traffic.Road
{
	/// <summary>
	/// A waypoint of a lane or a footpath. Agents go on to one of the next points; a point with
	/// none ends the path.
	/// </summary>
	[AddComponentMenu("Traffic/Road/RoadPoint")]
	public class FRoadPoint : MonoBehaviour, FIEntry
	{
		public bool isPede = false;
		public bool isEntry = true;
		public FRoadPoint[] next = new FRoadPoint[0];

		public Vector3 position
		{
			get { return transform.position; }
		}

		public Quaternion forward
		{
			get { return transform.rotation; }
		}
	}
}
