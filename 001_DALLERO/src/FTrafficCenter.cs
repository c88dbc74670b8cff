/*
 * Spawns and recycles pedestrians and vehicles from prefabs around this object, using entry points
 * that the simulator's graph data reports near it. Awake publishes the static instance, builds a
 * parent hierarchy and sets a spawn budget for each kind, and shortly after Start an initial fill
 * places agents inside maxRadius. Each FixedUpdate then tries to add one pedestrian and one
 * vehicle in the ring between minRadius and maxRadius, and removes at most one of each beyond
 * maxRadius. Every removal frees a budget slot again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DALLERO.Traffic;
using DALLERO.Traffic.AI;

[AddComponentMenu("Traffic/TrafficCenter")]
public class FTrafficCenter : MonoBehaviour {
	
	/// <summary>
	/// Set in Awake and cleared in OnDestroy. Agents reach the center through it when their path
	/// ends, so it must exist while they run.
	/// </summary>
	public static FTrafficCenter instance = null;
	
	public int maxPedeCount = 10;
	public int maxVehicleCount = 10;
	public float maxRadius = 80.0f;
	public float minRadius = 60.0f;
	
	public GameObject[] pedePrefabs;
	public GameObject[] vehiclePrefabs;
	
	private List<GameObject> m_pedes = new List<GameObject>();
	private List<GameObject> m_vehicles = new List<GameObject>();
	private FSimulator simulator;
	/// <summary>
	/// Free spawn slots for each kind. They start at the max counts, drop by one per spawn and rise
	/// by one per removal.
	/// </summary>
	private int SpawnPedeCount = 0;
	private int SpawnVehicleCount = 0;
	
	private GameObject parent;
	private GameObject pedeParent;
	private GameObject vehicleParent;
	
	void Awake() {
		instance = this;
		parent = new GameObject("FTraffic AI");
		pedeParent = new GameObject("pedes");
		pedeParent.transform.parent = parent.transform;
		vehicleParent = new GameObject("vehicles");
		vehicleParent.transform.parent = parent.transform;
		
		simulator = FindObjectOfType(typeof(FSimulator)) as FSimulator;
		SpawnPedeCount = maxPedeCount;
		SpawnVehicleCount = maxVehicleCount;
	}
	
	void OnDestroy() {
		instance = null;
	}
	
	IEnumerator Start() {
		yield return new WaitForSeconds(0.1f);
		TrafficStart();
	}
	
	public  void TrafficStart()
	{
		if (simulator == null) return;
		SpawnPedes(true);
		SpawnVehicles(true);
	}
	
	public void SpawnPedes(bool bstart) {
		if (pedePrefabs.Length == 0 || simulator == null) return;
		
		if (bstart) {
			List<int> l_indexes = new List<int>();
			
			var l_list = simulator.graphData.GetPedeEntryInRadius(transform.position, maxRadius);
			// Makes n = min(free slots, entries/4) random picks. A pick that repeats an entry or
			// fails CanGameEntry is skipped, not retried. Example: 40 entries and 10 free slots
			// give 10 picks, so up to 10 pedestrians; 3 entries give 0 picks, so nothing spawns.
			for (int i = 0, n = Mathf.Min(SpawnPedeCount, l_list.Length / 4); i < n; i++) {
				int l_itemIdx = Random.Range(0, l_list.Length);
				int l_preIdx = Random.Range(0, pedePrefabs.Length);
			
				if(l_indexes.Contains(l_itemIdx))
					continue; 
				if(!simulator.CanGameEntry(l_list[l_itemIdx].position, 10))
					continue;
				
				GameObject _gameObject = SpawnPede(l_list[l_itemIdx], pedePrefabs[l_preIdx]);
				_gameObject.transform.parent = pedeParent.transform;
				SpawnPedeCount--;
				
				l_indexes.Add(l_itemIdx);
			}
		}
		else {
			// Ongoing spawns use only the ring between minRadius and maxRadius and stop after the
			// first success, so at most one pedestrian appears per call.
			if (SpawnPedeCount <= 0) return;
			
			var l_list = simulator.graphData.GetPedeEntryOnRadius(transform.position, minRadius, maxRadius);
			for(int i = 0, n = Mathf.Min(SpawnPedeCount, l_list.Length / 4); i < n; i ++)
			{
				int l_itemIdx = Random.Range(0, l_list.Length);
				int l_preIdx = Random.Range(0, pedePrefabs.Length);
				
				if (simulator.CanGameEntry(l_list[l_itemIdx].position, 10))
				{
					GameObject _gameObject = SpawnPede(l_list[l_itemIdx], pedePrefabs[l_preIdx]);
					_gameObject.transform.parent = pedeParent.transform;
					SpawnPedeCount--;
					break;
				}
			}
		}
	}
	
	public void RemovePede(FTrafficBasePede pede)
	{
		// Unregisters, forgets and destroys the agent, then frees one spawn slot.
		if (simulator != null)	
		{
			simulator.RemoveTrafficPede(pede);
		}

		m_pedes.Remove(pede.gameObject);
		Destroy(pede.gameObject);
		SpawnPedeCount++;
	}
	
	public void SpawnVehicles(bool bstart) {
		if (vehiclePrefabs.Length == 0 || simulator == null) return;
		
		if (bstart) {
			List<int> l_indexes = new List<int>();
			var l_list = simulator.graphData.GetVehicleEntryInRadius(transform.position, maxRadius);
			for (int i = 0, n = Mathf.Min(SpawnVehicleCount, l_list.Length / 4); i < n; i ++) {
				int l_itemIdx = Random.Range(0, l_list.Length);
				int l_preIdx = Random.Range(0, vehiclePrefabs.Length);
				
				if (l_indexes.Contains(l_itemIdx))
					continue;
				if (!simulator.CanGameEntry(l_list[l_itemIdx].position, 10))
					continue;
				
				GameObject _gameObject = SpawnVehicle(l_list[l_itemIdx], vehiclePrefabs[l_preIdx]);
				_gameObject.transform.parent = vehicleParent.transform;
				SpawnVehicleCount--;
				l_indexes.Add(l_itemIdx);
			}
		}
		else {
			if (SpawnVehicleCount <= 0) return;
			
			var l_list = simulator.graphData.GetVehicleEntryOnRadius(transform.position, minRadius, maxRadius);
			
			for(int i = 0, n = Mathf.Min(SpawnVehicleCount, l_list.Length / 4); i < n; i ++)
			{
				int l_itemIdx = Random.Range(0, l_list.Length);
				int l_preIdx = Random.Range(0, vehiclePrefabs.Length);
				
				// Vehicles pass 40 to CanGameEntry here, while pedestrians and the initial fill
				// pass 10.
				if (simulator.CanGameEntry(l_list[l_itemIdx].position, 40))
				{
					GameObject _gameObject = SpawnVehicle(l_list[l_itemIdx], vehiclePrefabs[l_preIdx]);
					_gameObject.transform.parent = vehicleParent.transform;
					SpawnVehicleCount--;
					break;
				}
			}
		}
	}
	
	public void RemoveVehicle(TrafficBaseCar vehicle)
	{
		if (simulator != null)	
		{
			simulator.RemoveTrafficVehicle(vehicle);
		}
		m_vehicles.Remove(vehicle.gameObject);
		Destroy(vehicle.gameObject);
		SpawnVehicleCount++;
	}
	
	
	public GameObject SpawnPede(DALLERO.Traffic.Road.FIEntry entry, GameObject prefab)
	{		
		GameObject car =  Instantiate(prefab, entry.position, entry.forward) as GameObject;
		m_pedes.Add(car);

		return car;
	}
	
	public GameObject SpawnVehicle(DALLERO.Traffic.Road.FIEntry entry, GameObject prefab)
	{
		GameObject car =  Instantiate(prefab, entry.position, entry.forward) as GameObject;
		m_vehicles.Add(car);
		// The prefab needs a Rigidbody. Each vehicle starts moving at 3 units per second along its
		// spawn forward.
		car.rigidbody.velocity = car.transform.forward.normalized * 3;
		return car;
	}
	
	public void Clear() 
	{
		// Iterates over a copy because RemovePede removes from m_pedes. The break limits each call
		// to removing one pedestrian and one vehicle.
		foreach (var pede in m_pedes.ToArray()) {
			if (Vector3.Distance(pede.transform.position, transform.position) > maxRadius) {
				RemovePede( pede.GetComponent<FTrafficBasePede>() );
				break;
			}
		}
		foreach (var vehicle in m_vehicles.ToArray())  {
			if (Vector3.Distance(vehicle.transform.position, transform.position) > maxRadius) {
				RemoveVehicle( vehicle.GetComponent<TrafficBaseCar>() );
				break;
			}
		}
	}
	
	public void FixedUpdate() 
	{
		SpawnPedes(false);
		SpawnVehicles(false);
		Clear();
	}
	
	void OnDrawGizmosSelected() {
		// Multiplying by (1,1,1,0.3) keeps the red and sets alpha to 0.3, which draws a
		// see-through outline of maxRadius.
		Gizmos.color = Color.red * new Color(1, 1, 1, 0.3f);
		Gizmos.DrawWireSphere(transform.position, maxRadius);
	}
}
