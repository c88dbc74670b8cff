/*
 * Gearbox modes that turn the driver's selector input into CarX gear, clutch and shift settings
 * each time Update is called. Every subclass first runs the base Update, which labels the current
 * gear R, N or its number, then forces the shifting mode it needs and sets gear and label from its
 * own selector flags. isReady tells whether the selector keys are in the position that mode
 * accepts.
 */
using System.Linq;
using UnityEngine;
using DALLERO.Input;

public class FCarTransBase
{
	public string		gearString = string.Empty;

	public FCarTransBase()
	{

	}

	/// <summary>
	/// Gear -1 means reverse and 0 means neutral; any other value is shown as its number.
	/// </summary>
	public virtual void Update(CARXCar car,FCarControlGlobal control)
	{
		if(car.gear == -1)
			gearString = "R";
		else if(car.gear == 0)
			gearString = "N";
		else
			gearString = car.gear.ToString();
	}

	public virtual bool isReady()
	{
		return true;
	}
}

public class FCarTransHand : FCarTransBase
{
	public FCarTransHand()
	{

	}

	/// <summary>
	/// Manual mode: the clutch follows the joystick pedal and the flags are tested from R up to 5,
	/// so the first one held wins. When no flag is held the gear falls back to neutral.
	/// </summary>
	public override void Update(CARXCar car,FCarControlGlobal control)
	{
		base.Update(car,control);

		if(!car.simpleSimulationMode)
			car.simpleSimulationMode = true;

		if(car.autoClutch)
			car.autoClutch = false;

		if(car.gearShifting != CarX.GearShiftType.Hand)
			car.gearShifting = CarX.GearShiftType.Hand;

		car.clutch = control.Joystick_Clutch;

		if(control.No_GearHR)
		{
			gearString = "R";
			car.gear = -1;
		}
		else if(control.No_GearH1)
		{
			gearString = "1";
			car.gear = 1;
		}
		else if(control.No_GearH2)
		{
			gearString = "2";
			car.gear = 2;
		}
		else if(control.No_GearH3)
		{
			gearString = "3";
			car.gear = 3;
		}
		else if(control.No_GearH4)
		{
			gearString = "4";
			car.gear = 4;
		}
		else if(control.No_GearH5)
		{
			gearString = "5";
			car.gear = 5;
		}
		else if(control.No_GearHN)
		{
			gearString = "N";
			car.gear = 0;
		}
		else
		{
			gearString = "N";
			car.gear = 0;
		}
	}

	public override bool isReady()
	{
		// Reads FInput directly rather than the control state, and is ready only while none of the
		// gear 1 to 5 keys is held.
		if
		(
			FInput.Instance.GetKey("No_GearH1")		||
			FInput.Instance.GetKey("No_GearH2")		||
			FInput.Instance.GetKey("No_GearH3")		||
			FInput.Instance.GetKey("No_GearH4")		||
			FInput.Instance.GetKey("No_GearH5")
		)
			return false;
		return true;
	}
}

public class FCarTransReverse : FCarTransBase
{
	public FCarTransReverse()
	{

	}

	public override void Update(CARXCar car,FCarControlGlobal control)
	{
		base.Update(car,control);

		if(!car.autoClutch)
			car.autoClutch = true;

		if(car.gearShifting != CarX.GearShiftType.Auto)
			car.gearShifting = CarX.GearShiftType.Auto;

		UpdateAutoReverse(car);
	}

	/// <summary>
	/// Below 0.1 forward speed, a brake above 0.5 selects reverse and an accelerator above 0.5
	/// selects first; accelerate is checked last, so with both pressed the result is first. In
	/// reverse the two pedals are swapped, so brake 0.8 and accelerate 0 become accelerate 0.8 and
	/// brake 0.
	/// </summary>
	private void UpdateAutoReverse(CARXCar car)
	{
		Vector3 velocity = car.velocity;
		Vector3 forward = car.getTransform.forward;
		float forwardSpeed = Vector3.Dot(velocity,forward);
		if(Mathf.Abs(forwardSpeed)<0.1f)
		{
			if(car.brake > 0.5f)
				car.gear = -1;
			if(car.accelerate >0.5f)
				car.gear = 1;
		}

		if(car.gear == -1)
		{
			float tmp = car.accelerate;
			car.accelerate = car.brake;
			car.brake = tmp;
		}
	}
}

public class FCarTransSerial : FCarTransBase
{
	public FCarTransSerial()
	{

	}

	public override void Update(CARXCar car,FCarControlGlobal control)
	{
		base.Update(car,control);

		if(!car.simpleSimulationMode)
			car.simpleSimulationMode = true;

		if(!car.autoClutch)
			car.autoClutch = true;

		if(car.gearShifting != CarX.GearShiftType.Auto)
			car.gearShifting = CarX.GearShiftType.Auto;

		if(control.No_GearSP)
		{
			gearString = "P";
			car.brake = 1.0f;
			car.gear = 0;
		}
		else if(control.No_GearSR)
		{
			gearString = "R";
			car.gear = -1;
		}
		else if(control.No_GearSD)
		{
			gearString = "D";
			// The clamp keeps D within gears 1 to 5: from N (0) or R (-1) it becomes 1, while gear
			// 3 stays 3.
			car.gear = (int)Mathf.Clamp(car.gear,1,5);
		}
		else if(control.No_GearSPlus)
		{
			gearString = "D";
			car.GearUp();
		}
		else if(control.No_GearSMinu)
		{
			gearString = "D";
			car.GearDown();
		}
		else if(control.No_GearSN)
		{
			gearString = "N";
			car.gear = 0;
		}
		else
		{
			gearString = "N";
			car.gear = 0;
		}

		// The clutch is at least three times the brake, capped at 1: brake 0.2 gives 0.6, and any
		// brake of about 0.34 or more, including the full brake set in P, gives 1.
		car.clutch = Mathf.Clamp01(Mathf.Max(car.brake*3.0f,car.clutch));
	}

	/// <summary>
	/// Ready only while the P key is held.
	/// </summary>
	public override bool isReady()
	{
		if(FInput.Instance.GetKey("No_GearSP"))
			return true;
		return false;
	}
}

/// <summary>
/// Automatic selector: P, R, D and N from No_GearAP, No_GearAR, No_GearAD and No_GearAN, as
/// FCarTransSerial reads its own.
/// </summary>
public class FCarTransAuto : FCarTransBase
{
	public FCarTransAuto()
	{

	}

	public override void Update(CARXCar car,FCarControlGlobal control)
	{
		base.Update(car,control);

		if(!car.autoClutch)
			car.autoClutch = true;

		if(car.gearShifting != CarX.GearShiftType.Auto)
			car.gearShifting = CarX.GearShiftType.Auto;

		// P holds full brake and neutral; without P, R or D the selector falls back to N.
		if(control.No_GearAP)
		{
			gearString = "P";
			car.brake = 1.0f;
			car.gear = 0;
		}
		else if(control.No_GearAR)
		{
			gearString = "R";
			car.gear = -1;
		}
		else if(control.No_GearAD)
		{
			gearString = "D";
			car.gear = (int)Mathf.Clamp(car.gear,1,5);
		}
		else
		{
			gearString = "N";
			car.gear = 0;
		}
	}
}
