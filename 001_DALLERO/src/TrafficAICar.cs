/*
 * Connects traffic AI control to a CarX car: SetState pushes the AI's steering, pedals and turn
 * signals into the car, GetState reports its pose and speed back, and Update blinks the indicator
 * lamps.
 */
using UnityEngine;
using DALLERO.Traffic.AI;
using CarX;

[AddComponentMenu("Traffic/AI/TrafficAICar")]
public class TrafficAICar : TrafficBaseCar
{
	public CARXCar m_car;

	private float m_leftSignal;
	private float m_rightSignal;

	public Transform[] m_leftLight;
	public Transform[] m_rightLight;

	void Awake()
	{
		m_car = GetComponent<CARXCar>();
	}

	public override void SetState(AIState state)
	{
		// The state must be a VehicleState, because the as-cast yields null otherwise.
		var ast = state as VehicleState;
		m_car.SetSteer(ast.steer, false);
		m_car.brake = ast.brake;
		m_car.accelerate = ast.accel;
		m_leftSignal = ast.leftSignal;
		m_rightSignal = ast.rightSignal;
	}

	public override void GetState(AIState state)
	{
		VehicleState vstate = state as VehicleState;
		state.position = transform.position;
		state.name = name;
		state.transform = transform;
		state.forward = transform.forward;
		state.velocity = rigidbody.velocity;
		// Metres per second times 3.6 gives km/h, so 10 m/s reports 36.
		vstate.speed = rigidbody.velocity.magnitude * 3.6f;
		state.length = 1.6f;
		vstate.weight = 1500;
		state.isControl = false;
	}

	private float tick;

	public void Update()
	{
		tick += Time.deltaTime;
		// Half-second periods alternate lamps on and off, so tick 1.2 gives period 2, which is
		// even, and lit.
		var scount = (int)(tick / 0.5f);
		bool show = scount % 2 == 0;

		foreach (var n in m_leftLight)
		{
			n.renderer.enabled = show && m_leftSignal > 0;
		}
		foreach (var n in m_rightLight)
		{
			n.renderer.enabled = show && m_rightSignal > 0;
		}
	}
}
