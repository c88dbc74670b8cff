/*
 * Keeps the flat array of road points and answers which entry points of one kind (isPede true or
 * false) lie within a distance band around a centre; all four public queries go through Entries.
 */
using System.Collections.Generic;
using UnityEngine;
using DALLERO.Traffic.Road;

namespace DALLERO.Traffic
{
	/// <summary>
	/// The road points of the simulated area, and the entries among them by kind and distance.
	/// </summary>
	[System.Serializable]
	public class FGraphData
	{
		public FRoadPoint[] points = new FRoadPoint[0];

		public FIEntry[] GetPedeEntryInRadius(Vector3 center, float radius)
		{
			return Entries(true, center, 0, radius);
		}

		public FIEntry[] GetPedeEntryOnRadius(Vector3 center, float minRadius, float maxRadius)
		{
			return Entries(true, center, minRadius, maxRadius);
		}

		public FIEntry[] GetVehicleEntryInRadius(Vector3 center, float radius)
		{
			return Entries(false, center, 0, radius);
		}

		public FIEntry[] GetVehicleEntryOnRadius(Vector3 center, float minRadius, float maxRadius)
		{
			return Entries(false, center, minRadius, maxRadius);
		}

		/// <summary>
		/// Scans every point on each call, and both bounds are inclusive: with minRadius 10 and
		/// maxRadius 50, points at distance 10 and 50 count and one at 50.01 does not, and a
		/// minRadius above maxRadius gives an empty array.
		/// </summary>
		FIEntry[] Entries(bool pede, Vector3 center, float minRadius, float maxRadius)
		{
			List<FIEntry> list = new List<FIEntry>();
			foreach (FRoadPoint p in points)
			{
				float d = Vector3.Distance(p.position, center);
				if (p.isPede == pede && p.isEntry && d >= minRadius && d <= maxRadius)
					list.Add(p);
			}
			return list.ToArray();
		}
	}
}
