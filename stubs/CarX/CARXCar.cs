// Stand-in for the CarX car physics plug-in: CARXCar and the CarX description types, with the
// members the game's scripts call. Plain kinematics, not a physics model: speed follows accelerate
// and brake in the gear's direction, yaw follows steer while moving, the Rigidbody carries the car.
using UnityEngine;

namespace CarX
{
	public enum TyreType { Road, Sport, Offroad }
	public enum SuspensionType { McPherson, DoubleWishbone, Solid }
	public enum GearShiftType { Auto, Hand }

	public struct Weight { public float mass, frontPercent, rightPercent, upPercent; }
	public struct Aero { public float cx, sx, frontDownforce, rearDownforce; }
	public struct Transmission { public float diffLockCoef, clutchMaxTorque; }
	public struct GearBox { public float finalDrive, gearR, gearDownRPM, gearUpRPM; public float[] gears; }

	public struct Engine
	{
		public float maxTorque, brakeTorqueRatio, cutRPM, idleRPM, inertiaRatio, maxTorqueRPM, turboPressure;
		public bool revLimiter, turboCharged, useTC;
	}

	public struct Brakes { public float frontPercent, maxTorque; public bool useABS; }
	public struct Tyre { public float discDiam, pressure, profile, width; public TyreType tyreType; }

	public struct Suspension
	{
		public float ackerman, camber, caster, fastBump, fastRebound, frontLock, slowBump, slowRebound,
			springLength, stabilizer, stiffness, toeIn;
		public SuspensionType suspType;
	}

	public struct CarDesc
	{
		public Weight weight;
		public Aero aero;
		public Transmission transmission;
		public GearBox gearBox;
		public Engine engine;
		public Brakes brakes;
		public Tyre frontTyre, rearTyre;
		public Suspension frontSuspension, rearSuspension;
	}
}

public class CARXCar : MonoBehaviour
{
	const float Acceleration = 5f, Deceleration = 10f, YawRate = 45f;

	CarX.CarDesc m_desc;
	FCarControlBase m_control;
	float m_steer;
	bool m_engine;

	public float accelerate, brake, clutch, handbrake, starter;
	// A car starts in first gear.
	public int gear = 1;
	public bool autoClutch = true, simpleSimulationMode;
	public CarX.GearShiftType gearShifting;

	public bool m_Nearlight, m_Farlight, m_ForwardLightLeft, m_ForwardLightRight, m_DoubleFlush, m_Seatbelt;

	public CARXCar()
	{
		m_desc.gearBox.gears = new float[] { 3.5f, 2.1f, 1.4f, 1f, 0.8f };
		m_desc.engine.idleRPM = 800;
	}

	public bool isEngineWorks { get { return m_engine; } }
	public Transform getTransform { get { return transform; } }
	public Vector3 velocity { get { return rigidbody.velocity; } }
	public float speedKMH { get { return velocity.magnitude * 3.6f; } }
	public float rpm { get { return m_engine ? m_desc.engine.idleRPM + velocity.magnitude * 100f : 0; } }

	public void GetCarDesc(out CarX.CarDesc desc)
	{
		desc = m_desc;
		desc.gearBox.gears = (float[])m_desc.gearBox.gears.Clone();
	}

	public void SetCarDesc(CarX.CarDesc desc, bool reset)
	{
		m_desc = desc;
		m_desc.gearBox.gears = (float[])desc.gearBox.gears.Clone();
	}

	public void SetControl(FCarControlBase control) { m_control = control; }
	public void SetSteer(float steer, bool smooth) { m_steer = steer; }
	public float GetSteer() { return m_steer; }
	public void GearUp() { if (gear < m_desc.gearBox.gears.Length) gear++; }
	public void GearDown() { if (gear > 1) gear--; }

	void Update()
	{
		if (m_control != null)
			m_control.Update(this);
		if (starter > 0)
			m_engine = true;
	}

	void FixedUpdate()
	{
		Rigidbody body = rigidbody;
		float dt = Time.deltaTime;
		float speed = Vector3.Dot(body.velocity, transform.forward);
		speed += accelerate * Mathf.Clamp(gear, -1, 1) * Acceleration * dt;
		float stop = Mathf.Clamp01(brake + handbrake) * Deceleration * dt;
		speed = speed > 0 ? Mathf.Max(0, speed - stop) : Mathf.Min(0, speed + stop);
		if (speed != 0)
			transform.rotation = transform.rotation * Quaternion.Euler(0, m_steer * YawRate * dt * (speed > 0 ? 1 : -1), 0);
		body.velocity = transform.forward * speed;
	}
}
