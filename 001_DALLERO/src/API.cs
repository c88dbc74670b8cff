/*
 * Static helpers that connect the game's ini files to the running car and the input system.
 * LoadData fills the shared SceneManager.Instance.m_config from data/config.ini, and LoadInput and
 * SetControl then read that config, so LoadData has to run before them. LoadCarProfile and
 * SaveCarProfile move each tuning value in both directions between a CarProfile file under
 * data/profile/, named after the car's GameObject, and the car's CarX.CarDesc. The remaining
 * methods adjust the process Path, save screenshots and place a car at a named entrance.
 */
using UnityEngine;
using System.IO;

public class API
{

    public static float m_distanceCore = 0.7f;

	/// <summary>
	/// Adds the dll folder under the current working directory to this process's Path variable;
	/// SetEnvironmentVariable changes only the current process, not the system setting. Example:
	/// with Path "C:\A" and working directory "D:\Game", path becomes "C:\A;" and then
	/// "C:\A;D:\Game\dll".
	/// </summary>
	public static void CheckPath()
	{
		string path = System.Environment.GetEnvironmentVariable("Path");
		// The separator is appended before the check, so when dir is already present the value
		// written back differs only by one more trailing semicolon.
		path = path + ";";
		string dir = System.IO.Directory.GetCurrentDirectory() + "\\dll";
		// Contains is a plain, case-sensitive substring test, so a Path entry spelled with
		// different letter case counts as absent and the folder is added again.
		if(!path.Contains(dir))
		{
			path = path + dir;
		}
		System.Environment.SetEnvironmentVariable("Path", path);
	}

	/// <summary>
	/// Paths in this class are relative, so they resolve against the process working directory, the
	/// same directory CheckPath uses.
	/// </summary>
	public static void LoadData()
	{
		SceneManager.Instance.m_config.OpenFile("data/config.ini");
	}

	/// <summary>
	/// Reads data/profile/&lt;car.name&gt;.ini into a new CarProfile and copies its values onto the
	/// car's current description. Starting from GetCarDesc means any CarDesc field not assigned
	/// below keeps the value the car already had. The file name comes from the GameObject name, so
	/// renaming the object points it at a different profile.
	/// </summary>
	public static void LoadCarProfile(CARXCar car)
	{
		CarProfile carprofile = new CarProfile();
		carprofile.OpenFile("data/profile/" + car.name + ".ini");
		CarX.CarDesc cardesc;
		car.GetCarDesc(out cardesc);
		
		cardesc.weight.mass = carprofile.save_weight_mass;
		cardesc.weight.frontPercent = carprofile.save_weight_frontpercent;
		cardesc.weight.rightPercent = carprofile.save_weight_rightpercent;
		cardesc.weight.upPercent = carprofile.save_weight_uppercent;

		cardesc.aero.cx = carprofile.save_aero_cx;
		cardesc.aero.sx = carprofile.save_aero_sx;
		cardesc.aero.frontDownforce = carprofile.save_aero_frontdownforce;
		cardesc.aero.rearDownforce = carprofile.save_aero_reardownforce;
		
		cardesc.transmission.diffLockCoef = carprofile.save_transmission_difflockcoef;
		cardesc.transmission.clutchMaxTorque = carprofile.save_transmission_clutchmaxtorque;
		cardesc.gearBox.finalDrive = carprofile.save_transmission_finaldrive;
		cardesc.gearBox.gearR = carprofile.save_transmission_gearr;
		cardesc.gearBox.gearDownRPM = carprofile.save_transmission_geardownrpm;
		cardesc.gearBox.gearUpRPM = carprofile.save_transmission_gearuprpm;
		// The profile stores five forward ratios; gears[0] through gears[4] map to gear1 through
		// gear5, so the gears array must hold at least five entries.
		cardesc.gearBox.gears[0] = carprofile.save_transmission_gear1;
		cardesc.gearBox.gears[1] = carprofile.save_transmission_gear2;
		cardesc.gearBox.gears[2] = carprofile.save_transmission_gear3;
		cardesc.gearBox.gears[3] = carprofile.save_transmission_gear4;
		cardesc.gearBox.gears[4] = carprofile.save_transmission_gear5;

		cardesc.engine.maxTorque = carprofile.save_engine_maxtorque;
		cardesc.engine.brakeTorqueRatio = carprofile.save_engine_braketorqueratio;
		cardesc.engine.cutRPM = carprofile.save_engine_cutrpm;
		cardesc.engine.idleRPM = carprofile.save_engine_idlerpm;
		cardesc.engine.inertiaRatio = carprofile.save_engine_inertiaratio;
		cardesc.engine.maxTorqueRPM = carprofile.save_engine_maxtorquerpm;
		cardesc.engine.revLimiter = carprofile.save_engine_revlimiter;
		cardesc.engine.turboCharged = carprofile.save_engine_turbocharged;
		cardesc.engine.turboPressure = carprofile.save_engine_turbopressure;
		cardesc.engine.useTC = carprofile.save_engine_usetc;

		cardesc.brakes.frontPercent = carprofile.save_brake_frontpersent;
		cardesc.brakes.maxTorque = carprofile.save_brake_maxtorque;
		cardesc.brakes.useABS = carprofile.save_brake_useabs;

		cardesc.frontTyre.discDiam = carprofile.save_frontwheel_discdiam;
		cardesc.frontTyre.pressure = carprofile.save_frontwheel_pressure;
		cardesc.frontTyre.profile = carprofile.save_frontwheel_profile;
		// Enum values travel through the profile as their integer values, so changing the order or
		// numbering of TyreType or SuspensionType changes what existing files mean.
		cardesc.frontTyre.tyreType = (CarX.TyreType)carprofile.save_frontwheel_tyretype;
		cardesc.frontTyre.width = carprofile.save_frontwheel_width;
		cardesc.rearTyre.discDiam = carprofile.save_rearwheel_discdiam;
		cardesc.rearTyre.pressure = carprofile.save_rearwheel_pressure;
		cardesc.rearTyre.profile = carprofile.save_rearwheel_profile;
		cardesc.rearTyre.tyreType = (CarX.TyreType)carprofile.save_rearwheel_tyretype;
		cardesc.rearTyre.width = carprofile.save_rearwheel_width;

		cardesc.frontSuspension.ackerman = carprofile.save_frontSuspension_ackerman;
		cardesc.frontSuspension.camber = carprofile.save_frontSuspension_camber;
		cardesc.frontSuspension.caster = carprofile.save_frontSuspension_caster;
		cardesc.frontSuspension.fastBump = carprofile.save_frontSuspension_fastBump;
		cardesc.frontSuspension.fastRebound = carprofile.save_frontSuspension_fastRebound;
		cardesc.frontSuspension.frontLock = carprofile.save_frontSuspension_frontLock;
		cardesc.frontSuspension.slowBump = carprofile.save_frontSuspension_slowBump;
		cardesc.frontSuspension.slowRebound = carprofile.save_frontSuspension_slowRebound;
		cardesc.frontSuspension.springLength = carprofile.save_frontSuspension_springLength;
		cardesc.frontSuspension.stabilizer = carprofile.save_frontSuspension_stabilizer;
		cardesc.frontSuspension.stiffness = carprofile.save_frontSuspension_stiffness;
		// Only the front suspension carries ackerman, caster and frontLock; the rear block assigns
		// the other fields alone.
		cardesc.frontSuspension.suspType = (CarX.SuspensionType)carprofile.save_frontSuspension_suspType;
		cardesc.frontSuspension.toeIn = carprofile.save_frontSuspension_toeIn;
		cardesc.rearSuspension.camber = carprofile.save_rearSuspension_camber;
		cardesc.rearSuspension.fastBump = carprofile.save_rearSuspension_fastBump;
		cardesc.rearSuspension.fastRebound = carprofile.save_rearSuspension_fastRebound;
		cardesc.rearSuspension.slowBump = carprofile.save_rearSuspension_slowBump;
		cardesc.rearSuspension.slowRebound = carprofile.save_rearSuspension_slowRebound;
		cardesc.rearSuspension.springLength = carprofile.save_rearSuspension_springLength;
		cardesc.rearSuspension.stabilizer = carprofile.save_rearSuspension_stabilizer;
		cardesc.rearSuspension.stiffness = carprofile.save_rearSuspension_stiffness;
		cardesc.rearSuspension.suspType = (CarX.SuspensionType)carprofile.save_rearSuspension_suspType;
		cardesc.rearSuspension.toeIn = carprofile.save_rearSuspension_toeIn;

		// The assembled description is applied in a single call after every field has been filled
		// in.
		car.SetCarDesc(cardesc, true);
	}

	/// <summary>
	/// Saves the car currently held by CarUI.Instance, for callers that have no car reference of
	/// their own.
	/// </summary>
	public static void SaveCarProfile()
	{
		SaveCarProfile(CarUI.Instance.car);
	}

	/// <summary>
	/// Mirror of LoadCarProfile: the same fields, read from the car's description and written into
	/// a new CarProfile. The two field lists have to stay in step, or a value that is saved is
	/// never loaded back, or the reverse.
	/// </summary>
	public static void SaveCarProfile(CARXCar car)
	{
		CarProfile carprofile = new CarProfile();
		CarX.CarDesc cardesc;
		car.GetCarDesc(out cardesc);
		
		carprofile.save_weight_mass = cardesc.weight.mass;
		carprofile.save_weight_frontpercent = cardesc.weight.frontPercent;
		carprofile.save_weight_rightpercent = cardesc.weight.rightPercent;
		carprofile.save_weight_uppercent = cardesc.weight.upPercent;

		carprofile.save_aero_cx = cardesc.aero.cx;
		carprofile.save_aero_sx = cardesc.aero.sx;
		carprofile.save_aero_frontdownforce = cardesc.aero.frontDownforce;
		carprofile.save_aero_reardownforce = cardesc.aero.rearDownforce;
		
		carprofile.save_transmission_difflockcoef = cardesc.transmission.diffLockCoef;
		carprofile.save_transmission_clutchmaxtorque = cardesc.transmission.clutchMaxTorque;
		carprofile.save_transmission_finaldrive = cardesc.gearBox.finalDrive;
		carprofile.save_transmission_gearr = cardesc.gearBox.gearR;
		carprofile.save_transmission_geardownrpm = cardesc.gearBox.gearDownRPM;
		carprofile.save_transmission_gearuprpm = cardesc.gearBox.gearUpRPM;
		carprofile.save_transmission_gear1 = cardesc.gearBox.gears[0];
		carprofile.save_transmission_gear2 = cardesc.gearBox.gears[1];
		carprofile.save_transmission_gear3 = cardesc.gearBox.gears[2];
		carprofile.save_transmission_gear4 = cardesc.gearBox.gears[3];
		carprofile.save_transmission_gear5 = cardesc.gearBox.gears[4];

		carprofile.save_engine_maxtorque = cardesc.engine.maxTorque;
		carprofile.save_engine_braketorqueratio = cardesc.engine.brakeTorqueRatio;
		carprofile.save_engine_cutrpm = cardesc.engine.cutRPM;
		carprofile.save_engine_idlerpm = cardesc.engine.idleRPM;
		carprofile.save_engine_inertiaratio = cardesc.engine.inertiaRatio;
		carprofile.save_engine_maxtorquerpm = cardesc.engine.maxTorqueRPM;
		carprofile.save_engine_revlimiter = cardesc.engine.revLimiter;
		carprofile.save_engine_turbocharged = cardesc.engine.turboCharged;
		carprofile.save_engine_turbopressure = cardesc.engine.turboPressure;
		carprofile.save_engine_usetc = cardesc.engine.useTC;

		carprofile.save_brake_frontpersent = cardesc.brakes.frontPercent;
		carprofile.save_brake_maxtorque = cardesc.brakes.maxTorque;
		carprofile.save_brake_useabs = cardesc.brakes.useABS;

		carprofile.save_frontwheel_discdiam = cardesc.frontTyre.discDiam;
		carprofile.save_frontwheel_pressure = cardesc.frontTyre.pressure;
		carprofile.save_frontwheel_profile = cardesc.frontTyre.profile;
		// Enums are stored as int, matching the casts back in LoadCarProfile.
		carprofile.save_frontwheel_tyretype = (int)cardesc.frontTyre.tyreType;
		carprofile.save_frontwheel_width = cardesc.frontTyre.width;
		carprofile.save_rearwheel_discdiam = cardesc.rearTyre.discDiam;
		carprofile.save_rearwheel_pressure = cardesc.rearTyre.pressure;
		carprofile.save_rearwheel_profile = cardesc.rearTyre.profile;
		carprofile.save_rearwheel_tyretype = (int)cardesc.rearTyre.tyreType;
		carprofile.save_rearwheel_width = cardesc.rearTyre.width;

		carprofile.save_frontSuspension_ackerman = cardesc.frontSuspension.ackerman;
		carprofile.save_frontSuspension_camber = cardesc.frontSuspension.camber;
		carprofile.save_frontSuspension_caster = cardesc.frontSuspension.caster;
		carprofile.save_frontSuspension_fastBump = cardesc.frontSuspension.fastBump;
		carprofile.save_frontSuspension_fastRebound = cardesc.frontSuspension.fastRebound;
		carprofile.save_frontSuspension_frontLock = cardesc.frontSuspension.frontLock;
		carprofile.save_frontSuspension_slowBump = cardesc.frontSuspension.slowBump;
		carprofile.save_frontSuspension_slowRebound = cardesc.frontSuspension.slowRebound;
		carprofile.save_frontSuspension_springLength = cardesc.frontSuspension.springLength;
		carprofile.save_frontSuspension_stabilizer = cardesc.frontSuspension.stabilizer;
		carprofile.save_frontSuspension_stiffness = cardesc.frontSuspension.stiffness;
		carprofile.save_frontSuspension_suspType = (int)cardesc.frontSuspension.suspType;
		carprofile.save_frontSuspension_toeIn = cardesc.frontSuspension.toeIn;
		carprofile.save_rearSuspension_camber = cardesc.rearSuspension.camber;
		carprofile.save_rearSuspension_fastBump = cardesc.rearSuspension.fastBump;
		carprofile.save_rearSuspension_fastRebound = cardesc.rearSuspension.fastRebound;
		carprofile.save_rearSuspension_slowBump = cardesc.rearSuspension.slowBump;
		carprofile.save_rearSuspension_slowRebound = cardesc.rearSuspension.slowRebound;
		carprofile.save_rearSuspension_springLength = cardesc.rearSuspension.springLength;
		carprofile.save_rearSuspension_stabilizer = cardesc.rearSuspension.stabilizer;
		carprofile.save_rearSuspension_stiffness = cardesc.rearSuspension.stiffness;
		carprofile.save_rearSuspension_suspType = (int)cardesc.rearSuspension.suspType;
		carprofile.save_rearSuspension_toeIn = cardesc.rearSuspension.toeIn;

		// Written to the same path LoadCarProfile reads, so the next load for a car with this name
		// picks up these values.
		carprofile.SaveFile("data/profile/" + car.name + ".ini");
		Debug.LogWarning("保存车属性成功！");
	}

	/// <summary>
	/// Registers every named key and axis in FInput. SetKey binds a name to two key names, with
	/// "None" in the second place where only one is configured; SetAxis builds an axis from the two
	/// key names given after its own name. Steering uses a left and a right key, while the pedal
	/// axes pass an empty first key so they run in one direction only. Each key is set before the
	/// axes that name it.
	/// </summary>
	public static void LoadInput()
	{
		FGameConfig sc = SceneManager.Instance.m_config;
		// Joystick bindings come from the config file; the keyboard and mouse bindings further
		// down are fixed here and ignore the config.
		DALLERO.Input.FInput.Instance.SetKey("Joystick_Steerleft",sc.save_input_JoystickSteerleft,"None");
		DALLERO.Input.FInput.Instance.SetKey("Joystick_Steerright",sc.save_input_JoystickSteerright,"None");
		DALLERO.Input.FInput.Instance.SetAxis("Joystick_Steer","Joystick_Steerleft","Joystick_Steerright");
		DALLERO.Input.FInput.Instance.SetKey("Joystick_Clutch",sc.save_input_JoystickClutch,"None");
		DALLERO.Input.FInput.Instance.SetAxis("Joystick_Clutch","","Joystick_Clutch");
		DALLERO.Input.FInput.Instance.SetKey("Joystick_Brake",sc.save_input_JoystickBrake,"None");
		DALLERO.Input.FInput.Instance.SetAxis("Joystick_Brake","","Joystick_Brake");
		DALLERO.Input.FInput.Instance.SetKey("Joystick_Accelerator",sc.save_input_JoystickAccelerator,"None");
		DALLERO.Input.FInput.Instance.SetAxis("Joystick_Accelerator","","Joystick_Accelerator");
		DALLERO.Input.FInput.Instance.SetKey("Joystick_Handbrake",sc.save_input_JoystickHandbrake,"None");
		DALLERO.Input.FInput.Instance.SetAxis("Joystick_Handbrake","","Joystick_Handbrake");

		// Each keyboard direction answers to both a letter key and an arrow key.
		DALLERO.Input.FInput.Instance.SetKey("Keyboard_Left","A","LeftArrow");
		DALLERO.Input.FInput.Instance.SetKey("Keyboard_Right","D","RightArrow");
		DALLERO.Input.FInput.Instance.SetKey("Keyboard_Up","W","UpArrow");
		DALLERO.Input.FInput.Instance.SetKey("Keyboard_Down","S","DownArrow");
		DALLERO.Input.FInput.Instance.SetAxis("Keyboard_Accelerator","","Keyboard_Up");
		DALLERO.Input.FInput.Instance.SetAxis("Keyboard_Brake","","Keyboard_Down");
		DALLERO.Input.FInput.Instance.SetAxis("Keyboard_Steer","Keyboard_Left","Keyboard_Right");

		DALLERO.Input.FInput.Instance.SetKey("Mouse_Up","MouseButton0","None");
		DALLERO.Input.FInput.Instance.SetKey("Mouse_Down","MouseButton1","None");
		DALLERO.Input.FInput.Instance.SetAxis("Mouse_Accelerator","","Mouse_Up");
		DALLERO.Input.FInput.Instance.SetAxis("Mouse_Brake","","Mouse_Down");

		DALLERO.Input.FInput.Instance.SetKey("No_GearAP",sc.save_input_NoGearAP,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearAR",sc.save_input_NoGearAR,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearAD",sc.save_input_NoGearAD,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearAN",sc.save_input_NoGearAN,"None");
		// No_GearHN and No_Keylock have no config entry and are bound to "None" on both sides.
		DALLERO.Input.FInput.Instance.SetKey("No_GearHN","None","None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearHR",sc.save_input_NoGearHR,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearH1",sc.save_input_NoGearH1,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearH2",sc.save_input_NoGearH2,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearH3",sc.save_input_NoGearH3,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearH4",sc.save_input_NoGearH4,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearH5",sc.save_input_NoGearH5,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearEF",sc.save_input_NoGearEF,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearEN",sc.save_input_NoGearEN,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearEB",sc.save_input_NoGearEB,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearE1",sc.save_input_NoGearE1,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearE2",sc.save_input_NoGearE2,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_GearE3",sc.save_input_NoGearE3,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Keystart",sc.save_input_NoKeystart,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Keyon",sc.save_input_NoKeyon,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Keyoff",sc.save_input_NoKeyoff,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Keylock","None","None");
		DALLERO.Input.FInput.Instance.SetKey("No_ForwardLightLeft",sc.save_input_NoForwardLightLeft,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_ForwardLightRight",sc.save_input_NoForwardLightRight,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Doubleflush",sc.save_input_NoDoubleflush,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Nearlight",sc.save_input_NoNearlight,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Farlight",sc.save_input_NoFarlight,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Brush1",sc.save_input_NoBrush1,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Brush2",sc.save_input_NoBrush2,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Brush3",sc.save_input_NoBrush3,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Seatbelt",sc.save_input_NoSeatbelt,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Door",sc.save_input_NoDoor,"None");
		DALLERO.Input.FInput.Instance.SetKey("No_Speaker",sc.save_input_NoSpeaker,"None");
		// The screenshot action answers to the configured key and also to Insert as its fixed
		// second binding.
		DALLERO.Input.FInput.Instance.SetKey("No_CutScreen",sc.save_input_NoCutScreen,"Insert");
	}

	/// <summary>
	/// Coroutine; it has to be started with StartCoroutine. It waits for the end of the frame so
	/// ReadPixels in ScreenshotEncode copies a fully rendered frame, then creates the screenshot
	/// folder if needed. Names are stamped to the second, so two shots in the same second share a
	/// name and the later one overwrites the earlier.
	/// </summary>
	public static System.Collections.IEnumerator CutScreen()
	{
		yield return new WaitForEndOfFrame();

		if(Directory.Exists("screenshot/") == false)
		{
			Directory.CreateDirectory("screenshot/");
		}
		
		ScreenshotEncode("screenshot/" + System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss") + ".png");
	}
	
	/// <summary>
	/// Copies the whole screen into an RGB24 texture, which drops alpha, and encodes it as PNG. The
	/// pixel data is only valid when this runs after rendering, as CutScreen arranges, and the
	/// target folder must already exist. The texture is destroyed right after encoding, so only the
	/// byte array is kept while the file is written.
	/// </summary>
	public static void ScreenshotEncode(string filename)
	{
		Texture2D screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		screenShot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		screenShot.Apply();
		
		byte[] bytes = screenShot.EncodeToPNG();
		Object.Destroy(screenShot);
		System.IO.File.WriteAllBytes(filename, bytes);
	}
	
	/// <summary>
	/// Picks a control class from save_input_control with exact, case-sensitive string matches; any
	/// other value leaves the car's current control in place. Only the joystick control is given a
	/// transmission here, the automatic FCarTransAuto; the mouse and keyboard classes keep whatever
	/// they set up themselves.
	/// </summary>
	public static void SetControl(CARXCar car)
	{
		if(SceneManager.Instance.m_config.save_input_control == "Mouse")
			car.SetControl(new FCarControlMouse());
		if(SceneManager.Instance.m_config.save_input_control == "Keyboard")
			car.SetControl(new FCarControlKeyboard());
		if(SceneManager.Instance.m_config.save_input_control == "Joystick")
		{
			FCarControlBase fcc = new FCarControlJoystickLogitech();
			fcc.SetTransmission(new FCarTransAuto());
			car.SetControl(fcc);
		}
	}
	
	/// <summary>
	/// Moves the car to the object at scene/Entrance/&lt;entranceName&gt;, copying its position and
	/// rotation. Both velocities are zeroed so the car does not carry its previous motion into the
	/// new spot.
	/// </summary>
	public static void ResetCar(CARXCar car,string entranceName)
	{
		GameObject go = GameObject.Find("scene/Entrance/" + entranceName);
		car.transform.position = go.transform.position;
		car.transform.rotation = go.transform.rotation;
		car.rigidbody.angularVelocity = Vector3.zero;
		car.rigidbody.velocity = Vector3.zero;
	}

    /// <summary>
    /// Static wrapper, so callers can log through API.print and reach Debug.Log.
    /// </summary>
    public static void print(object message)
    {
        Debug.Log(message);
    }
}
