/*
 * Maps named game actions to keyboard, mouse, joystick button, POV and axis inputs. Joystick input
 * and force feedback go through the native FSteerForce library, and keyboard and mouse go through
 * Unity's Input. Install builds one shared instance, calibrates each axis direction from its
 * resting value and fills the name/KeyCode tables. UpdateStatus refreshes native state and then
 * runs any pending rebind scan. Raw readers such as _GetKey and _GetAxis decode binding strings
 * like "JoystickPov0_2", while GetKey and GetAxis read cached state on the FKey and FAxis objects.
 * Rebinding edits a copy of the bindings that ApplySetting pushes live, and LoadInput and
 * DumpInput persist the pools with BinaryFormatter behind a type binder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using DALLERO.Input;

namespace DALLERO.Input
{
	public class FInput
	{
		/// <summary>
		/// Set once by Install. Instance stays null until then.
		/// </summary>
		private static FInput _instance = null;
		public static FInput Instance {get { return _instance; }}

		/// <summary>
		/// Filled by ReadIntString. KeyToString is its inverse, built at the end of that method.
		/// Both are static, so every instance shares them.
		/// </summary>
		public static Dictionary<string, KeyCode> StringToKey = new Dictionary<string, KeyCode>();
		public static Dictionary<KeyCode, string> KeyToString = new Dictionary<KeyCode, string>();
		
		/// <summary>
		/// Native entry points in FSteerForce. The force calls take a device index first. The state
		/// readers below take only an axis, POV or button number and are used here in
		/// previous/current pairs for edge detection.
		/// </summary>
		[DllImport("FSteerForce")]
		private static extern bool FSteerInit(int hwnd);
		
		[DllImport("FSteerForce")]
		public static extern int FSteerUpdate();
		
		[DllImport("FSteerForce")]
		private static extern bool FSteerClose();
		
	  	[DllImport("FSteerForce")]
		public static extern bool IsConnect(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlaySpringForce(int index, int offsetPercentage, int saturationPercentage, int coefficientPercentage);
		
		[DllImport("FSteerForce")]
		public static extern void StopSpringForce(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlayConstantForce(int index, int magnitudePercentage);
		
		[DllImport("FSteerForce")]
		public static extern void StopConstantForce(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlayDamperForce(int index, int coefficientPercentage);
		
		[DllImport("FSteerForce")]
		public static extern void StopDamperForce(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlaySideCollisionForce(int index, int magnitudePercentage);
		
		[DllImport("FSteerForce")]
		public static extern void PlayFrontalCollisionForce(int index, int magnitudePercentage);
		
		[DllImport("FSteerForce")]
		public static extern void PlayDirtRoadEffect(int index, int magnitudePercentage);
		
		[DllImport("FSteerForce")]
		public static extern void StopDirtRoadEffect(int index);
		
    	[DllImport("FSteerForce")]
		public static extern void PlayBumpyRoadEffect(int index, int magnitudePercentage);
		
		[DllImport("FSteerForce")]
		public static extern void StopBumpyRoadEffect(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlaySlipperyRoadEffect(int index, int magnitudePercentage);
		
		[DllImport("FSteerForce")]
		public static extern void StopSlipperyRoadEffect(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlaySurfaceEffect(int index, int type, int magnitudePercentage, int period);
		
		[DllImport("FSteerForce")]
		public static extern void StopSurfaceEffect(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlayCarAirborne(int index);

		[DllImport("FSteerForce")]
		public static extern void StopCarAirborne(int index);
		
		[DllImport("FSteerForce")]
		public static extern void PlaySoftstopForce(int index, int usableRangePercentage);

		[DllImport("FSteerForce")]
		public static extern void StopSoftstopForce(int index);

		[DllImport("FSteerForce")]
		public static extern void SetSteerRange(int index, int steerRange);

		[DllImport("FSteerForce")]
		public static extern bool IsPlayer(int index, int type);
		
		[DllImport("FSteerForce")]
		public static extern int GetSteerRange(int index);
		
		/// <summary>
		/// Win32 call that returns the handle of the current foreground window. Install passes this
		/// handle to FSteerInit.
		/// </summary>
		[DllImport("user32")]
		private static extern int GetForegroundWindow();
		
		
		[DllImport("FSteerForce")]
		private static extern float GetAxisState(int axis);
		
		[DllImport("FSteerForce")]
		private static extern float GetPreviousPov(int indexpov);
		
		[DllImport("FSteerForce")]
		private static extern float GetCurrentPov(int indexpov);
		
		[DllImport("FSteerForce")]
		private static extern bool GetPreviousButton( int btn );
		
		[DllImport("FSteerForce")]
		private static extern bool GetCurrentButton( int btn );
		

		/// <summary>
		/// Members after SPRING count up from 0, so LG_NUMBER_FORCE_EFFECTS is 9 and the two
		/// members after it are 10 and 11.
		/// </summary>
		public enum ForceType {
			LG_FORCE_NONE = -1,
			LG_FORCE_SPRING = 0,
			LG_FORCE_CONSTANT,
			LG_FORCE_DAMPER,
			LG_FORCE_SIDE_COLLISION,
			LG_FORCE_FRONTAL_COLLISION,
			LG_FORCE_DIRT_ROAD,
			LG_FORCE_BUMPY_ROAD,
			LG_FORCE_SLIPPERY,
			LG_FORCE_SURFACE_EFFECT,
			LG_NUMBER_FORCE_EFFECTS,
			LG_FORCE_SOFTSTOP,
			LG_FORCE_CAR_AIRBORNE
		};



		/// <summary>
		/// Keyed by axis direction names such as "JoystickAxisX+" and "JoystickAxisX-". Each item
		/// holds the AxisType chosen by CaliAxisType, and this is the set that ScanInput and
		/// hasInput walk to detect axis movement.
		/// </summary>
		private Dictionary<string, FAxisItem> _AxisPool = new Dictionary<string, FAxisItem>();
		
		/// <summary>
		/// Live bindings by action name, read by GetKey and its siblings and by hasKeyInput.
		/// </summary>
		private Dictionary<string, FKey> _FKeyPool = new Dictionary<string, FKey>();

		/// <summary>
		/// Editable copy of the bindings used by GetText, ChangeKey, SetScanInput and SetDefault.
		/// CloneSetting fills it and ApplySetting copies it back to the live pool.
		/// </summary>
		private Dictionary<string, FKey> _FKeySettingPool = new Dictionary<string, FKey>();

		/// <summary>
		/// Named logical axes that SetAxis builds from a negative and a positive input. GetAxis
		/// reads their cached value.
		/// </summary>
		private Dictionary<string, FAxis> _FAxisPool = new Dictionary<string, FAxis>();

		private int hWnd;
		
		private string[] systemJoysticks;
		
		public FInput(int window_handle)
		{
			hWnd = window_handle;
			// A failed init only writes a log line. The object is still built, and later native
			// calls go ahead regardless.
			if(!FSteerInit(hWnd))
			{
				Debug.Log("FSteerInit failed");
			}
		}
		
		public static void Install()
		{
			// Repeat calls do nothing. The instance is created first so Calibrate can read through
			// it, and the string tables are filled after that because scanning depends on them.
			if(_instance == null)
			{
				_instance = new FInput(GetForegroundWindow());
				_instance.Calibrate();
				ReadIntString();
			}
		}
		
		public static void Free()
		{
			FSteerClose();
		}
		
		public void UpdateStatus()
		{
			// The native refresh runs first so the scan and the raw readers see this update's
			// joystick state.
			FSteerUpdate();
			ScanInput();
		}
		
		public bool _GetKey(string key)
		{
			// "None" marks an empty slot and always reads as not pressed. The prefix tests run in
			// this order. A name that matches none of them falls through to the Unity key table,
			// where an unknown name throws KeyNotFoundException.
			if (key == "None")
			{
				return false;
			}
			else if (key.Contains("JoystickButton"))
			{
				// For example, "JoystickButton12" gives 12. A suffix that is not a number makes
				// int.Parse throw.
				string real_key = key.Replace("JoystickButton", string.Empty);
				int btn_index = int.Parse(real_key);
				return GetCurrentButton(btn_index);
			}
			else if (key.Contains("MouseButton"))
			{
				string real_key = key.Replace("MouseButton", string.Empty);
				int btn_index = int.Parse(real_key);
				// Mouse buttons are offsets from KeyCode.Mouse0, so "MouseButton1" reads Mouse1.
				return UnityEngine.Input.GetKey((KeyCode)((int)KeyCode.Mouse0 + btn_index));
			}
			else if (key.Contains("JoystickPov"))
			{
				string real_key = key.Replace("JoystickPov", string.Empty);
				// The name format is JoystickPov<pov>_<direction>, so "JoystickPov1_3" gives POV
				// 1, direction 3. Without the underscore, sp[1] does not exist and the indexing
				// throws.
				string[] sp = real_key.Split(new char[]{'_'});
				int pov_index = int.Parse(sp[0]);
				int pov_direction = int.Parse(sp[1]);
				float pov_value = GetCurrentPov(pov_index);
				// Direction d matches only a reading of exactly d × 4500: direction 0 needs 0, 2
				// needs 9000 and 7 needs 31500. Any other direction number, or any reading that
				// falls in between, gives false.
				if(pov_direction == 0)
				{
					return pov_value == 0;
				}
				else if(pov_direction == 1)
				{
					return pov_value == 4500;
				}
				else if(pov_direction == 2)
				{
					return pov_value == 9000;
				}
				else if(pov_direction == 3)
				{
					return pov_value == 13500;
				}
				else if(pov_direction == 4)
				{
					return pov_value == 18000;
				}
				else if(pov_direction == 5)
				{
					return pov_value == 22500;
				}
				else if(pov_direction == 6)
				{
					return pov_value == 27000;
				}
				else if(pov_direction == 7)
				{
					return pov_value == 31500;
				}
				return false;
			}
			else
				return UnityEngine.Input.GetKey(StringToKey[key]);
		}
		
		/// <summary>
		/// Keys and buttons share one decoder, so every binding kind works with either name. The
		/// same holds for the Down and Up pairs below.
		/// </summary>
		public bool _GetButton(string key)
		{
			return _GetKey(key);
		}
		
		public bool _GetKeyDown(string key)
		{
			if (key == "None")
			{
				return false;
			}
			else if (key.Contains("JoystickButton"))
			{
				string real_key = key.Replace("JoystickButton", string.Empty);
				int btn_index = int.Parse(real_key);
				// A press is reported only on the update where the button goes from up to down
				// between the two native samples.
				bool btn_prev = GetPreviousButton(btn_index);
				bool btn_curr = GetCurrentButton(btn_index);
				return !btn_prev && btn_curr;
			}
			else if (key.Contains("MouseButton"))
			{
				string real_key = key.Replace("MouseButton", string.Empty);
				int btn_index = int.Parse(real_key);
				return UnityEngine.Input.GetKeyDown((KeyCode)((int)KeyCode.Mouse0 + btn_index));
			}
			else if (key.Contains("JoystickPov"))
			{
				string real_key = key.Replace("JoystickPov", string.Empty);
				string[] sp = real_key.Split(new char[]{'_'});
				int pov_index = int.Parse(sp[0]);
				int pov_direction = int.Parse(sp[1]);
				float pov_prev = GetPreviousPov(pov_index);
				float pov_curr = GetCurrentPov(pov_index);
				if(pov_direction == 0)
				{
					// This counts as a press only when the previous reading was negative. Moving
					// straight from one direction to another, say from 4500 to 9000, is not a new
					// press of direction 2.
					return pov_curr == 0 && pov_prev < 0;
				}
				else if(pov_direction == 1)
				{
					return pov_curr == 4500 && pov_prev < 0;
				}
				else if(pov_direction == 2)
				{
					return pov_curr == 9000 && pov_prev < 0;
				}
				else if(pov_direction == 3)
				{
					return pov_curr == 13500 && pov_prev < 0;
				}
				else if(pov_direction == 4)
				{
					return pov_curr == 18000 && pov_prev < 0;
				}
				else if(pov_direction == 5)
				{
					return pov_curr == 22500 && pov_prev < 0;
				}
				else if(pov_direction == 6)
				{
					return pov_curr == 27000 && pov_prev < 0;
				}
				else if(pov_direction == 7)
				{
					return pov_curr == 31500 && pov_prev < 0;
				}
				return false;
			}
			else
				return UnityEngine.Input.GetKeyDown(StringToKey[key]);
		}
		
		public bool _GetButtonDown(string key)
		{
			return _GetKeyDown(key);
		}
		
		public bool _GetKeyUp(string key)
		{
			if (key == "None")
			{
				return false;
			}
			else if (key.Contains("JoystickButton"))
			{
				string real_key = key.Replace("JoystickButton", string.Empty);
				int btn_index = int.Parse(real_key);
				bool btn_prev = GetPreviousButton(btn_index);
				bool btn_curr = GetCurrentButton(btn_index);
				// True only on the update where the button goes from down to up.
				return btn_prev && !btn_curr;
			}
			else if (key.Contains("MouseButton"))
			{
				string real_key = key.Replace("MouseButton", string.Empty);
				int btn_index = int.Parse(real_key);
				return UnityEngine.Input.GetKeyUp((KeyCode)((int)KeyCode.Mouse0 + btn_index));
			}
			else if (key.Contains("JoystickPov"))
			{
				string real_key = key.Replace("JoystickPov", string.Empty);
				string[] sp = real_key.Split(new char[]{'_'});
				int pov_index = int.Parse(sp[0]);
				int pov_direction = int.Parse(sp[1]);
				float pov_prev = GetPreviousPov(pov_index);
				float pov_curr = GetCurrentPov(pov_index);
				if(pov_direction == 0)
				{
					// Mirror of _GetKeyDown: a release needs the previous reading to be this
					// direction and the current one to be negative. Sliding to a neighbouring
					// direction therefore is not a release.
					return pov_prev == 0 && pov_curr < 0;
				}
				else if(pov_direction == 1)
				{
					return pov_prev == 4500 && pov_curr < 0;
				}
				else if(pov_direction == 2)
				{
					return pov_prev == 9000 && pov_curr < 0;
				}
				else if(pov_direction == 3)
				{
					return pov_prev == 13500 && pov_curr < 0;
				}
				else if(pov_direction == 4)
				{
					return pov_prev == 18000 && pov_curr < 0;
				}
				else if(pov_direction == 5)
				{
					return pov_prev == 22500 && pov_curr < 0;
				}
				else if(pov_direction == 6)
				{
					return pov_prev == 27000 && pov_curr < 0;
				}
				else if(pov_direction == 7)
				{
					return pov_prev == 31500 && pov_curr < 0;
				}
				return false;
			}
			else
				return UnityEngine.Input.GetKeyUp(StringToKey[key]);
		}
		
		public bool _GetButtonUp(string key)
		{
			return _GetKeyUp(key);
		}
		
		public float _GetAxis(string axis)
		{
			// "JoystickAxisRX+" does not contain "JoystickAxisX", so the Contains tests do not
			// confuse X with RX. The sign suffix is ignored here, so "JoystickAxisX+" and
			// "JoystickAxisX-" return the same value.
			if (axis.Contains("JoystickAxisX"))
			{
				// The raw native value is divided by 65535 and shifted by 0.5. A raw 0 gives 0.5,
				// a raw 32767.5 gives 1, and a raw -32767.5 gives 0. A name matching no axis
				// returns 0, not 0.5.
				return GetAxisState(1) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickAxisY"))
			{
				return GetAxisState(2) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickAxisZ"))
			{
				return GetAxisState(3) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickAxisRX"))
			{
				return GetAxisState(4) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickAxisRY"))
			{
				return GetAxisState(5) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickAxisRZ"))
			{
				return GetAxisState(6) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickSlider0"))
			{
				return GetAxisState(7) / 65535 + 0.5f;
			}
			else if (axis.Contains("JoystickSlider1"))
			{
				return GetAxisState(8) / 65535 + 0.5f;
			}
			return 0f;
		}
		
		public FAxisItem GetAxisItem(string key)
		{
			// Throws KeyNotFoundException for a name that neither Calibrate nor LoadInput added.
			return _AxisPool[key];
		}
		
		public bool isAxis(string key)
		{
			// Any other name counts as a button, including "None" and mouse or POV names.
			return key.Contains("JoystickAxis") || key.Contains("JoystickSlider");
		}
		
		public bool isButton(string key)
		{
			return (!isAxis(key));
		}
		
		public bool HasKeySet(string key)
		{
			// True when the action exists in the live pool and at least one of its slots is bound
			// to something other than "None".
			return _FKeyPool.ContainsKey(key) && (_FKeyPool[key]._primary != "None" || _FKeyPool[key]._secondary != "None");
		}
		
		public static void ReadIntString()
		{	
			// Each name maps to the KeyCode of the same name. Assigning a name that is already
			// present overwrites its entry, so each name ends up with one entry.
			StringToKey["Alpha0"] = KeyCode.Alpha0;
	     
			StringToKey["Alpha1"] = KeyCode.Alpha1;
	     
			StringToKey["Alpha2"] = KeyCode.Alpha2;
	     
			StringToKey["Alpha3"] = KeyCode.Alpha3;
	     
			StringToKey["Alpha4"] = KeyCode.Alpha4;
	     
			StringToKey["Alpha5"] = KeyCode.Alpha5;
	     
			StringToKey["Alpha6"] = KeyCode.Alpha6;
	     
			StringToKey["Alpha7"] = KeyCode.Alpha7;
	     
			StringToKey["Alpha8"] = KeyCode.Alpha8;
	     
			StringToKey["Alpha9"] = KeyCode.Alpha9;
	     
			StringToKey["AltGr"] = KeyCode.AltGr;
	     
			StringToKey["Ampersand"] = KeyCode.Ampersand;
	     
			StringToKey["Quote"] = KeyCode.Quote;
	     	     
			StringToKey["DownArrow"] = KeyCode.DownArrow;
	     
			StringToKey["LeftArrow"] = KeyCode.LeftArrow;
	     
			StringToKey["RightArrow"] = KeyCode.RightArrow;
	     
			StringToKey["UpArrow"] = KeyCode.UpArrow;
	     
			StringToKey["Asterisk"] = KeyCode.Asterisk;
	     
			StringToKey["At"] = KeyCode.At;
	     
			StringToKey["BackQuote"] = KeyCode.BackQuote;
	     
			StringToKey["Backslash"] = KeyCode.Backslash;
	     
			StringToKey["Backspace"] = KeyCode.Backspace;
	     
			StringToKey["Break"] = KeyCode.Break;
	     
			StringToKey["CapsLock"] = KeyCode.CapsLock;
	     
			StringToKey["Caret"] = KeyCode.Caret;
	     
			StringToKey["Clear"] = KeyCode.Clear;
	     
			StringToKey["Colon"] = KeyCode.Colon;
	     
			StringToKey["Comma"] = KeyCode.Comma;
	     
			StringToKey["Delete"] = KeyCode.Delete;
	     
			StringToKey["Dollar"] = KeyCode.Dollar;
	     
			StringToKey["DoubleQuote"] = KeyCode.DoubleQuote;
	     
			StringToKey["DownArrow"] = KeyCode.DownArrow;
	     
			StringToKey["End"] = KeyCode.End;
	     
			StringToKey["Return"] = KeyCode.Return;
	     
			StringToKey["Equals"] = KeyCode.Equals;
	     
			StringToKey["Escape"] = KeyCode.Escape;
	     
			StringToKey["Exclaim"] = KeyCode.Exclaim;
	     
			StringToKey["Exclaim"] = KeyCode.Exclaim;
	     
			StringToKey["F1"] = KeyCode.F1;
	     
			StringToKey["F2"] = KeyCode.F2;
	     
			StringToKey["F3"] = KeyCode.F3;
	     
			StringToKey["F4"] = KeyCode.F4;
	     
			StringToKey["F5"] = KeyCode.F5;
	     
			StringToKey["F6"] = KeyCode.F6;
	     
			StringToKey["F7"] = KeyCode.F7;
	     
			StringToKey["F8"] = KeyCode.F8;
	     
			StringToKey["F9"] = KeyCode.F9;
	     
			StringToKey["F10"] = KeyCode.F10;
	     
			StringToKey["F11"] = KeyCode.F11;
	     
			StringToKey["F12"] = KeyCode.F12;
	     
			StringToKey["F13"] = KeyCode.F13;
	     
			StringToKey["F14"] = KeyCode.F14;
	     
			StringToKey["F15"] = KeyCode.F15;
	     
			StringToKey["Slash"] = KeyCode.Slash;
	     
			StringToKey["Greater"] = KeyCode.Greater;
	     
			StringToKey["Hash"] = KeyCode.Hash;
	     
			StringToKey["Help"] = KeyCode.Help;
	     
			StringToKey["Home"] = KeyCode.Home;
	     
			StringToKey["Insert"] = KeyCode.Insert;
	     
			StringToKey["Keypad0"] = KeyCode.Keypad0;
	     
			StringToKey["Keypad1"] = KeyCode.Keypad1;
	     
			StringToKey["Keypad2"] = KeyCode.Keypad2;
	     
			StringToKey["Keypad3"] = KeyCode.Keypad3;
	     
			StringToKey["Keypad4"] = KeyCode.Keypad4;
	     
			StringToKey["Keypad5"] = KeyCode.Keypad5;
	     
			StringToKey["Keypad6"] = KeyCode.Keypad6;
	     
			StringToKey["Keypad7"] = KeyCode.Keypad7;
	     
			StringToKey["Keypad8"] = KeyCode.Keypad8;
	     
			StringToKey["Keypad9"] = KeyCode.Keypad9;
	     
			StringToKey["KeypadMultiply"] = KeyCode.KeypadMultiply;
	     
			StringToKey["KeypadDivide"] = KeyCode.KeypadDivide;
	     
			StringToKey["KeypadEnter"] = KeyCode.KeypadEnter;
	     
			StringToKey["KeypadEquals"] = KeyCode.KeypadEquals;
	     
			StringToKey["KeypadMinus"] = KeyCode.KeypadMinus;
	     
			StringToKey["KeypadMultiply"] = KeyCode.KeypadMultiply;
	     
			StringToKey["KeypadPeriod"] = KeyCode.KeypadPeriod;
	     
			StringToKey["KeypadPlus"] = KeyCode.KeypadPlus;
	     
			StringToKey["KeypadDivide"] = KeyCode.KeypadDivide;
	     
			StringToKey["LeftAlt"] = KeyCode.LeftAlt;
	     
			StringToKey["LeftApple"] = KeyCode.LeftApple;
	     
			StringToKey["LeftArrow"] = KeyCode.LeftArrow;
	     
			StringToKey["LeftBracket"] = KeyCode.LeftBracket;
	     
			StringToKey["LeftControl"] = KeyCode.LeftControl;
	     
			StringToKey["LeftParen"] = KeyCode.LeftParen;
	     
			StringToKey["LeftShift"] = KeyCode.LeftShift;
	     
			StringToKey["LeftWindows"] = KeyCode.LeftWindows;
	     
			StringToKey["Less"] = KeyCode.Less;
	     
			StringToKey["Menu"] = KeyCode.Menu;
	     
			StringToKey["Minus"] = KeyCode.Minus;
	     
			StringToKey["Hash"] = KeyCode.Hash;
	     
			StringToKey["Numlock"] = KeyCode.Numlock;
	     
			StringToKey["PageDown"] = KeyCode.PageDown;
	     
			StringToKey["PageUp"] = KeyCode.PageUp;
	     
			StringToKey["Pause"] = KeyCode.Pause;
	     
			StringToKey["Period"] = KeyCode.Period;
	     
			StringToKey["Plus"] = KeyCode.Plus;
	     
			StringToKey["Hash"] = KeyCode.Hash;
	     
			StringToKey["Print"] = KeyCode.Print;
	     
			StringToKey["Question"] = KeyCode.Question;
	     
			StringToKey["Quote"] = KeyCode.Quote;
	     
			StringToKey["Return"] = KeyCode.Return;
	     
			StringToKey["RightAlt"] = KeyCode.RightAlt;
	     
			StringToKey["RightApple"] = KeyCode.RightApple;
	     
			StringToKey["RightArrow"] = KeyCode.RightArrow;
	     
			StringToKey["RightBracket"] = KeyCode.RightBracket;
	     
			StringToKey["RightControl"] = KeyCode.RightControl;
	     
			StringToKey["RightParen"] = KeyCode.RightParen;
	     
			StringToKey["RightShift"] = KeyCode.RightShift;
	     
			StringToKey["RightWindows"] = KeyCode.RightWindows;
	     
			StringToKey["ScrollLock"] = KeyCode.ScrollLock;
	     
			StringToKey["Semicolon"] = KeyCode.Semicolon;
	     
			StringToKey["Slash"] = KeyCode.Slash;
	     
			StringToKey["Space"] = KeyCode.Space;
	     
			StringToKey["SysReq"] = KeyCode.SysReq;
	     
			StringToKey["Tab"] = KeyCode.Tab;
	     
			StringToKey["Underscore"] = KeyCode.Underscore;
	     
			StringToKey["UpArrow"] = KeyCode.UpArrow;
	     
			StringToKey["A"] = KeyCode.A;
	     
			StringToKey["B"] = KeyCode.B;
	     
			StringToKey["C"] = KeyCode.C;
	     
			StringToKey["D"] = KeyCode.D;
	     
			StringToKey["E"] = KeyCode.E;
	     
			StringToKey["F"] = KeyCode.F;
	     
			StringToKey["G"] = KeyCode.G;
	     
			StringToKey["H"] = KeyCode.H;
	     
			StringToKey["I"] = KeyCode.I;
	     
			StringToKey["J"] = KeyCode.J;
	     
			StringToKey["K"] = KeyCode.K;
	     
			StringToKey["L"] = KeyCode.L;
	     
			StringToKey["M"] = KeyCode.M;
	     
			StringToKey["N"] = KeyCode.N;
	     
			StringToKey["O"] = KeyCode.O;
	     
			StringToKey["P"] = KeyCode.P;
	     
			StringToKey["Q"] = KeyCode.Q;
	     
			StringToKey["R"] = KeyCode.R;
	     
			StringToKey["S"] = KeyCode.S;
	     
			StringToKey["T"] = KeyCode.T;
	     
			StringToKey["U"] = KeyCode.U;
	     
			StringToKey["V"] = KeyCode.V;
	     
			StringToKey["W"] = KeyCode.W;
	     
			StringToKey["X"] = KeyCode.X;
	     
			StringToKey["Y"] = KeyCode.Y;
	     
			StringToKey["Z"] = KeyCode.Z;
			
			// Builds the reverse table so ScanInput and hasInput can walk every known KeyCode and
			// get its binding name back.
			foreach (string kstr in StringToKey.Keys) {
				KeyToString[StringToKey[kstr]] = kstr;
			}
		}
		
		public void CloneSetting()
		{
			// The copy is cleared first so actions missing from the live pool do not linger in it.
			// Each live FKey's Clone result is stored under the same name.
			_FKeySettingPool.Clear();
			foreach (string k in _FKeyPool.Keys) {
				_FKeySettingPool[k] = _FKeyPool[k].Clone();
			}
		}
		
		/// <summary>
		/// Every key in _FKeyPool must also be in _FKeySettingPool, or this throws
		/// KeyNotFoundException. Call CloneSetting after loading or adding keys.
		/// </summary>
		public void ApplySetting()
		{
			foreach (string k in _FKeyPool.Keys) {
				_FKeyPool[k]._primary = _FKeySettingPool[k]._primary;
				_FKeyPool[k]._secondary = _FKeySettingPool[k]._secondary;
			}
		}
		
		/// <summary>
		/// Rebind state. isScanInput is set by ChangeKey, scanKey names the action and scanInput
		/// names the slot (1 is primary, 2 is secondary). SetScanInput resets all three.
		/// </summary>
		private bool isScanInput = false;
		private string scanKey = string.Empty;
		private int scanInput = 0;
		
		public string GetText(string key, int input)
		{
			// Returns "..." for the slot that is waiting for input, so the UI can mark it.
			if (isScanInput && key == scanKey && input == scanInput)
			{
				return "...";
			}
			
			if (!_FKeySettingPool.ContainsKey(key))
			{
				return "no key";
			}
			
			// Any slot number other than 1 or 2 falls through to "no key".
			if (input == 1)
			{
				return _FKeySettingPool[key]._primary;
			}
			else if (input == 2)
			{
				return _FKeySettingPool[key]._secondary;
			}
			
			return "no key";
		}
		
		public void ChangeKey(string key, int input)
		{
			// Unknown actions are ignored, which keeps SetScanInput's lookup of scanKey from
			// failing.
			if (!_FKeySettingPool.ContainsKey(key))
			{
				return;
			}
			
			isScanInput = true;
			scanKey = key;
			scanInput = input;
		}
		
		public void ScanInput()
		{
			// Does nothing unless ChangeKey started a scan. Sources are tried in a fixed order,
			// and the first active one is bound before the method returns. If a key and a joystick
			// button are held together, the key wins.
			if (isScanInput)
			{
				// Escape cancels the scan and clears the slot to "None" instead of binding Escape.
				// It is tested before the keyboard loop, which would otherwise also find it.
				if (_GetKey("Escape"))
				{
					SetScanInput("None");
					return;
				}
				
				#region Keyboard
				foreach(KeyCode kcode in KeyToString.Keys)
				{
					if (_GetKey(KeyToString[kcode]))
					{
						SetScanInput(KeyToString[kcode]);
						return;
					}
				}
				#endregion
				
				#region Mouse
				for (int i = 0; i < 8; ++i)
				{
					if (_GetKey("MouseButton" + i.ToString()))
					{
						SetScanInput("MouseButton" + i.ToString());
						return;
					}
				}
				#endregion
				
				#region Joystick
				for (int i = 0; i < 128; ++i)
				{
					if (_GetKey("JoystickButton" + i.ToString()))
					{
						SetScanInput("JoystickButton" + i.ToString());
						return;
					}
				}
				
				for(int poviter = 0; poviter < 4; poviter++)
				{
					for(int dir = 0; dir < 8; dir++)
					{
						string pov_key = "JoystickPov"+ poviter.ToString() + "_" + dir.ToString();
						if(_GetKey(pov_key))
						{
							SetScanInput(pov_key);
							return;
						}
					}
				}
				
				foreach (string key in _AxisPool.Keys)
				{
					FAxisItem axis_item = _AxisPool[key];
					// Thresholds follow the resting value found by CaliAxisType. A Full axis rests
					// above 0.9, so its "-" entry binds when the value falls below 0.8. A Zero
					// axis rests below 0.1, so its "+" entry binds above 0.2. Other sign and type
					// combinations for these two types are never bound here.
					if (axis_item.type == AxisType.Full && key.Contains("-") && _GetAxis(key) < 0.8f)
					{
						SetScanInput(key);
						return;
					}
					else if (axis_item.type == AxisType.Zero && key.Contains("+") && _GetAxis(key) > 0.2f)
					{	
						SetScanInput(key);
						return;
					}
					// half
					else if (axis_item.type == AxisType.Half)
					{
						// A Half axis rests near 0.5, so either direction can be bound. For
						// example, 0.3 binds "JoystickAxisX-" and 0.7 binds "JoystickAxisX+".
						if (key.Contains("-") && _GetAxis(key) < 0.4f)
						{
								SetScanInput(key);
								return;
						}
						else if (key.Contains("+") && _GetAxis(key) > 0.6f)
						{
								SetScanInput(key);
								return;
						}
					}
				}
				#endregion
			}
		}
		
		/// <summary>
		/// Writes only to the editable copy in _FKeySettingPool. The live bindings change only when
		/// ApplySetting runs. Slot 1 is primary and slot 2 is secondary; any other slot stores
		/// nothing but still ends the scan.
		/// </summary>
		public void SetScanInput(string input)
		{
			// Throws KeyNotFoundException when no scan is active, because scanKey is then empty.
			// ChangeKey starts a scan only for keys present in this pool.
			FKey fkey = _FKeySettingPool[scanKey];
			if (scanInput == 1)
			fkey._primary = input;
			if (scanInput == 2)
			fkey._secondary = input;
			
			
			isScanInput = false;
			scanKey = string.Empty;
			scanInput = 0;
		}
		
		
		public void CaliAxisType(string joystickaxis)
		{
			if(!_AxisPool.ContainsKey(joystickaxis))
			{
				// The item is created on first calibration, so the pool holds every direction name
				// even when the reading fits no band.
				_AxisPool[joystickaxis] = new FAxisItem();
				_AxisPool[joystickaxis].name = joystickaxis;
			}
			float tempvalue = _GetAxis(joystickaxis);
			// Classifies by resting value: 0.5 gives Half, 0.95 gives Full and 0.05 gives Zero. A
			// value from 0.1 to 0.4, from 0.6 to 0.9, or exactly on a bound leaves the type
			// unchanged.
			if(tempvalue > 0.4f && tempvalue < 0.6f)
			{
				_AxisPool[joystickaxis].type = AxisType.Half;
			}
			else if(tempvalue > 0.9f)
			{
				_AxisPool[joystickaxis].type = AxisType.Full;
			}
			else if(tempvalue < 0.1f)
			{
				_AxisPool[joystickaxis].type = AxisType.Zero;
			}
		}
		
		public void Calibrate()
		{
			// Native state is refreshed first so the readings below are current. Because _GetAxis
			// ignores the sign, each "+" and "-" pair receives the same type.
			FSteerUpdate();
			CaliAxisType("JoystickAxisX+");
			CaliAxisType("JoystickAxisY+");
			CaliAxisType("JoystickAxisZ+");
			CaliAxisType("JoystickAxisRX+");
			CaliAxisType("JoystickAxisRY+");
			CaliAxisType("JoystickAxisRZ+");
			CaliAxisType("JoystickSlider0+");
			CaliAxisType("JoystickSlider1+");
			
			CaliAxisType("JoystickAxisX-");
			CaliAxisType("JoystickAxisY-");
			CaliAxisType("JoystickAxisZ-");
			CaliAxisType("JoystickAxisRX-");
			CaliAxisType("JoystickAxisRY-");
			CaliAxisType("JoystickAxisRZ-");
			CaliAxisType("JoystickSlider0-");
			CaliAxisType("JoystickSlider1-");
		}
		
		public FAxis GetFAxis(string name)
		{
			// Returns null for an unknown name. GetAxis dereferences the result directly, so it
			// then throws NullReferenceException.
			if(_FAxisPool.ContainsKey(name)) 
				return _FAxisPool[name];
			return null;
		}

		public void SetAxis(string name, string negativeInput, string positiveInput)
		{
			// An existing FAxis is updated in place, so references already handed out by GetFAxis
			// see the new inputs. Otherwise a new FAxis is created.
			if(_FAxisPool.ContainsKey(name)) 
				_FAxisPool[name].SetFAxis(negativeInput, positiveInput);
			else
				_FAxisPool[name] = new FAxis(name, negativeInput, positiveInput);
		}
		
		public FKey GetFKey(string name)
		{
			if(_FKeyPool.ContainsKey(name)) return _FKeyPool[name];
			return null;
		}

		public void SetKey(string name, string primary, string secondary)
		{
			// An existing FKey is updated in place, so references already handed out by GetFKey
			// see the new inputs.
			if(!_FKeyPool.ContainsKey(name))
				_FKeyPool[name] = new FKey(name, primary, secondary);
			else
				_FKeyPool[name].SetFKey(primary, secondary);
		}

		public void LoadInput(string filename)
		{
			FileInfo info = new FileInfo(filename);
			// OpenOrCreate makes an empty file when none exists. Any file under 10 bytes counts as
			// having no saved settings, and the pools keep their current contents.
			FileStream loadstream = new FileStream(info.FullName,FileMode.OpenOrCreate);
			if (loadstream.Length < 10)
			{
				loadstream.Close();
				return;
			}
			
			BinaryFormatter br = new BinaryFormatter();
			// The binder limits which types the stream may name.
			br.Binder = new FInputBinder();
			FInputDump indump;
			// The finally block closes the file whether or not deserialization throws. On a throw
			// the pools have not been cleared yet, so they stay as they were.
			try { indump = (FInputDump)br.Deserialize(loadstream); }
			finally { loadstream.Close(); }
			
			// Each pool is replaced wholesale, keyed by the names stored in the items, and when
			// two items share a name the later one wins. _FKeySettingPool is not touched here, so
			// CloneSetting is needed before editing.
			_AxisPool.Clear();
			foreach (FAxisItem item in indump._saveAxisItem)
			{
				_AxisPool[item.name] = item;
			}

			_FKeyPool.Clear();
			foreach (FKey item in indump._saveFKey)
			{
				_FKeyPool[item._name] = item;
			}
			
			_FAxisPool.Clear();
			foreach (FAxis item in indump._saveFAxis)
			{
				_FAxisPool[item._name] = item;
			}

		}
		
		public void DumpInput(string filename)
		{
			FileInfo info = new FileInfo(filename);
			// Collects all three pools into one FInputDump, the shape that LoadInput reads back.
			FInputDump indump = new FInputDump();
			
			foreach (FAxisItem item in _AxisPool.Values)
			{
				indump._saveAxisItem.Add(item);
			}
			
			foreach (FKey item in _FKeyPool.Values)
			{
				indump._saveFKey.Add(item);
			}
			
			foreach (FAxis item in _FAxisPool.Values)
			{
				indump._saveFAxis.Add(item);
			}
			
			
			FileStream dumpstream = new FileStream(info.FullName, FileMode.OpenOrCreate);
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize (dumpstream, indump);
			dumpstream.Close();
			
		}
		
		public void SetDefault()
		{
			// Works on the editable copies, so the defaults become live only after ApplySetting.
			foreach (FKey item in _FKeySettingPool.Values)
			{
				item.SetAsDefault();
			}
		}
		
		public float GetAxis(string axis)
		{
			// Reads the value cached on the FAxis. An unknown name throws NullReferenceException
			// because GetFAxis returns null.
			return GetFAxis(axis)._property_value;
		}
		
		public bool GetKey(string key)
		{
			// Reads state cached on the live FKey rather than polling the device, so an unknown
			// name throws NullReferenceException. The Button variants below read the same fields.
			return GetFKey(key).isPress;
		}
		
		public bool GetKeyDown(string key)
		{
			return GetFKey(key).isKeyDown;
		}
		
		public bool GetKeyUp(string key)
		{
			return GetFKey(key).isKeyUp;
		}
		
		public bool GetButton(string key)
		{
			return GetFKey(key).isPress;
		}
		
		public bool GetButtonDown(string key)
		{
			return GetFKey(key).isKeyDown;
		}
		
		public bool GetButtonUp(string key)
		{
			return GetFKey(key).isKeyUp;
		}
		
		public bool hasKeyInput
		{
			get
			{
				// True as soon as any live action reports isPress.
				foreach (FKey item in _FKeyPool.Values)
				{
					if (item.isPress)
						return true;
				}
				return false;
			}
		}
		
		public bool hasAxisInput
		{
			get
			{
				foreach (FAxis item in _FAxisPool.Values)
				{
					// Counts an axis as moved when its cached value is more than 0.2 from zero in
					// either direction: -0.3 counts and 0.15 does not.
					if (Mathf.Abs(item._property_value) > 0.2f)
						return true;
				}
				return false;
			}
		}
		
		
		
		public bool hasInput 
		{
			// Walks the same sources, in the same order and with the same axis thresholds, as
			// ScanInput. It only reports whether any source is active, needs no running scan and
			// binds nothing.
			get
			{
			
				if (_GetKey("Escape"))
				{
					return true;
				}
				
				#region Keyboard
				foreach(KeyCode kcode in KeyToString.Keys)
				{
					if (_GetKey(KeyToString[kcode]))
					{
						return true;
					}
				}
				#endregion
				
				#region Mouse
				for (int i = 0; i < 8; ++i)
				{
					if (_GetKey("MouseButton" + i.ToString()))
					{
						return true;
					}
				}
				#endregion
				
				#region Joystick
				for (int i = 0; i < 128; ++i)
				{
					if (_GetKey("JoystickButton" + i.ToString()))
					{
						return true;
					}
				}
				
				for(int poviter = 0; poviter < 4; poviter++)
				{
					for(int dir = 0; dir < 8; dir++)
					{
						string pov_key = "JoystickPov"+ poviter.ToString() + "_" + dir.ToString();
						if(_GetKey(pov_key))
						{
							return true;
						}
					}
				}
				
				foreach (string key in _AxisPool.Keys)
				{
					FAxisItem axis_item = _AxisPool[key];
					if (axis_item.type == AxisType.Full && key.Contains("-") && _GetAxis(key) < 0.8f)
					{
						return true;
					}
					else if (axis_item.type == AxisType.Zero && key.Contains("+") && _GetAxis(key) > 0.2f)
					{	
						return true;
					}
					// half
					else if (axis_item.type == AxisType.Half)
					{
						if (key.Contains("-") && _GetAxis(key) < 0.4f)
						{
								return true;
						}
						else if (key.Contains("+") && _GetAxis(key) > 0.6f)
						{
								return true;
						}
					}
				}
					
				#endregion
				
				return false;
			}
		}
		
		// Restricts deserialization of the settings file to the types it is made of.
		private sealed class FInputBinder : SerializationBinder
		{
			/// <summary>
			/// Resolves the recorded "Type, Assembly" name and refuses it unless IsAllowed accepts
			/// it. Deserialization stops with SerializationException at the first type that is
			/// refused.
			/// </summary>
			public override Type BindToType(string assemblyName, string typeName)
			{
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !IsAllowed(type))
					throw new SerializationException("Type not allowed in input settings: " + typeName);
				return type;
			}
			
			/// <summary>
			/// Arrays are judged by their element type. Generic types must come from
			/// System.Collections.Generic in the List&lt;&gt; assembly, and every type argument
			/// must pass too. For example, List&lt;FKey&gt; passes, while Dictionary&lt;string,
			/// object&gt; fails because object is neither primitive nor from this assembly.
			/// </summary>
			private static bool IsAllowed(Type type)
			{
				if (type.IsArray)
					return IsAllowed(type.GetElementType());
				if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
					return true;
				if (type.Assembly == typeof(FInput).Assembly)
					return true;
				if (type.IsGenericType)
				{
					Type definition = type.GetGenericTypeDefinition();
					if (definition.Assembly != typeof(List<>).Assembly || definition.Namespace != "System.Collections.Generic")
						return false;
					foreach (Type argument in type.GetGenericArguments())
					{
						if (!IsAllowed(argument))
							return false;
					}
					return true;
				}
				return false;
			}
		}
			
	}
}
