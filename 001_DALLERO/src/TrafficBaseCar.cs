/*
 * Base vehicle agent, built like the pedestrian base. It registers with the scene's FSimulator on
 * enable, unregisters on disable, has empty state hooks, and asks the traffic center to remove it
 * at path end. TrafficBrokenCar instead reports itself as controlled, using its own transform and
 * rigidbody motion.
 */
using UnityEngine;
using DALLERO.Traffic.AI;
using DALLERO.Traffic;

[AddComponentMenu("")]
public class TrafficBaseCar : MonoBehaviour, FIVehicle
{	
	protected FSimulator simulator;
	
	public virtual void OnDisable()
	{
		if (simulator != null)	
		{
			simulator.RemoveTrafficVehicle(this);
		}
	}
	
	public virtual void OnEnable()
	{
		simulator = FindObjectOfType(typeof(FSimulator)) as FSimulator;
		if (simulator != null)	
		{
			simulator.AddTrafficVehicle(this, transform.position);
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
		FTrafficCenter.instance.RemoveVehicle(this);
	}
}

public class TrafficBrokenCar : TrafficBaseCar
{
	public override void GetState(AIState state)
	{
		VehicleState vState = state as VehicleState;
		
		state.isControl = true;
		state.position = transform.position;
		state.name = name;
		state.transform = transform;
		state.forward = transform.forward;
		state.velocity = rigidbody.velocity;
		
		// Converts m/s to km/h, so 10 m/s gives 36.
		vState.speed = rigidbody.velocity.magnitude * 3.6f;
		
		state.length = 1.6f;
	}
}
