/*
 * Pedestrian the simulator does not drive. It only reports its state marked as controlled, ignores
 * any applied state and is not removed at path end.
 */
using UnityEngine;
using DALLERO.Traffic.AI;

[AddComponentMenu("Traffic/AI/TrafficPede")]
public class FTrafficPlayerPede : FTrafficBasePede
{
	public override void SetState(AIState state)
	{
	}
	
	public override void GetState(AIState state)
	{
		state.position = transform.position;
		state.name = name;
		state.transform = transform;
		state.isControl = true;
	}
	
	public override void OnEndOfPath()
	{
	}
} 
