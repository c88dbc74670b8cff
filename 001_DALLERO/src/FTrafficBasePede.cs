/*
 * Base pedestrian agent. It registers with the scene's FSimulator at its current position on
 * enable and unregisters on disable. SetState and GetState are empty hooks for subclasses, and
 * reaching the end of its path hands the pedestrian to the traffic center for removal.
 */
using UnityEngine;
using DALLERO.Traffic.AI;
using DALLERO.Traffic;

[AddComponentMenu("")]
public class FTrafficBasePede : MonoBehaviour, FIPede
{
	protected FSimulator simulator;
		
	public virtual void OnDisable()
	{
		if (simulator != null)	
		{
			simulator.RemoveTrafficPede(this);
		}
	}
	
	public virtual void OnEnable()
	{
		simulator = FindObjectOfType(typeof(FSimulator)) as FSimulator;
		if (simulator != null)	
		{
			simulator.AddTrafficPede(this, transform.position);
		}
	}
		
	public virtual void SetState(AIState state) 
	{
	}
		
	public virtual void GetState(AIState state) 
	{ 
	}
	
	public virtual void OnEndOfPath()
	{
		FTrafficCenter.instance.RemovePede(this);
	}
}
