/*
 * Vehicle the simulator does not drive. It reports its pose, a fixed 1.6 length and a 1500 weight,
 * marked as controlled, ignores any applied state and is not removed at path end.
 */
using UnityEngine;
using DALLERO.Traffic.AI;

[AddComponentMenu("Traffic/AI/TrafficPlayerCar")]
public class TrafficPlayerCar : TrafficBaseCar
{
	public override void SetState(AIState state)
	{
	}
	
	public override void GetState(AIState state)
	{
		VehicleState vState = state as VehicleState;
		
		state.position = transform.position;
		state.name = name;
		state.transform = transform;
		state.forward = transform.forward;
		state.length = 1.6f;
		
		vState.weight = 1500;
		vState.isControl = true;
	}
	
	public override void OnEndOfPath()
	{
	}
	
	
	public void FixedUpdate()
	{
	}
	
	
} 
