using UnityEngine;
using DALLERO.Input;

/// <summary>
/// What one frame of input says: steer, pedals, clutch and the gear selectors the gearboxes read.
/// </summary>
public class FCarControlGlobal
{
	public float steer;
	public float accelerate;
	public float brake;
	public float handbrake;
	public float Joystick_Clutch;

	public bool No_GearHN, No_GearHR, No_GearH1, No_GearH2, No_GearH3, No_GearH4, No_GearH5;
	public bool No_GearSP, No_GearSR, No_GearSD, No_GearSN, No_GearSPlus, No_GearSMinu;
	public bool No_GearAP, No_GearAR, No_GearAD, No_GearAN;
}

/// <summary>
/// Drives a car from input each frame: the car calls Update with itself. Keyboard and mouse drive
/// with FCarTransReverse unless another gearbox is set.
/// </summary>
public class FCarControlBase
{
	protected FCarControlGlobal m_global = new FCarControlGlobal();
	protected FCarTransBase m_trans = new FCarTransReverse();

	public void SetTransmission(FCarTransBase trans)
	{
		m_trans = trans;
	}

	public virtual void Update(CARXCar car)
	{
		FInput input = FInput.Instance;
		ReadInput(input, m_global);

		// Only the selectors that API.LoadInput binds are read.
		m_global.No_GearAP = input.GetKey("No_GearAP");
		m_global.No_GearAR = input.GetKey("No_GearAR");
		m_global.No_GearAD = input.GetKey("No_GearAD");
		m_global.No_GearAN = input.GetKey("No_GearAN");
		m_global.No_GearHN = input.GetKey("No_GearHN");
		m_global.No_GearHR = input.GetKey("No_GearHR");
		m_global.No_GearH1 = input.GetKey("No_GearH1");
		m_global.No_GearH2 = input.GetKey("No_GearH2");
		m_global.No_GearH3 = input.GetKey("No_GearH3");
		m_global.No_GearH4 = input.GetKey("No_GearH4");
		m_global.No_GearH5 = input.GetKey("No_GearH5");

		car.SetSteer(m_global.steer, false);
		car.accelerate = m_global.accelerate;
		car.brake = m_global.brake;
		car.handbrake = m_global.handbrake;

		car.m_Nearlight = input.GetKey("No_Nearlight");
		car.m_Farlight = input.GetKey("No_Farlight");
		car.m_ForwardLightLeft = input.GetKey("No_ForwardLightLeft");
		car.m_ForwardLightRight = input.GetKey("No_ForwardLightRight");
		car.m_DoubleFlush = input.GetKey("No_Doubleflush");
		car.m_Seatbelt = input.GetKey("No_Seatbelt");

		m_trans.Update(car, m_global);
	}

	protected virtual void ReadInput(FInput input, FCarControlGlobal control)
	{
	}
}

public class FCarControlKeyboard : FCarControlBase
{
	protected override void ReadInput(FInput input, FCarControlGlobal control)
	{
		control.steer = input.GetAxis("Keyboard_Steer");
		control.accelerate = input.GetAxis("Keyboard_Accelerator");
		control.brake = input.GetAxis("Keyboard_Brake");
	}
}

public class FCarControlMouse : FCarControlBase
{
	protected override void ReadInput(FInput input, FCarControlGlobal control)
	{
		// The pointer's place across the screen: -1 at the left edge, 1 at the right.
		control.steer = Mathf.Clamp(UnityEngine.Input.mousePosition.x / Screen.width * 2f - 1f, -1f, 1f);
		control.accelerate = input.GetAxis("Mouse_Accelerator");
		control.brake = input.GetAxis("Mouse_Brake");
	}
}

public class FCarControlJoystickLogitech : FCarControlBase
{
	protected override void ReadInput(FInput input, FCarControlGlobal control)
	{
		control.steer = input.GetAxis("Joystick_Steer");
		control.accelerate = input.GetAxis("Joystick_Accelerator");
		control.brake = input.GetAxis("Joystick_Brake");
		control.handbrake = input.GetAxis("Joystick_Handbrake");
		control.Joystick_Clutch = input.GetAxis("Joystick_Clutch");
	}
}
