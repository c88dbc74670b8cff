/*
 * Pedestrian agent that mirrors the simulator's state onto its object. It reports its position,
 * name and transform. When state is applied it sets the animator speed, walks forward while in the
 * run animation, and turns to face the horizontal forward direction.
 */
using UnityEngine;
using DALLERO.Traffic.AI;

[AddComponentMenu("Traffic/AI/TrafficPede")]
public class FTrafficPede : FTrafficBasePede
{
	private Animator _ani;

	void Awake() {
		_ani = this.GetComponent<Animator>();
	}
	
	public override void SetState(AIState state)
	{
		PedeState pState = state as PedeState;
		
		if (_ani != null) {
			if (state.velocity.magnitude > 0.01f) {
				_ani.SetFloat("speed", 1.0f);
			} else {
				_ani.SetFloat("speed", 0.0f);
			}
		}
		
		if (pState.ani == PedeState.PedeAnimation.run) {
			transform.Translate(state.forward.normalized*Time.deltaTime*1.0f, Space.World);
		}
		
		Vector3 forward = state.forward;
		forward.y = 0.0f;
		
		transform.LookAt(transform.position + forward);
	}
	
	public override void GetState(AIState state)
	{
		state.position = transform.position;
		state.name = name;
		state.transform = transform;
	}
} 
