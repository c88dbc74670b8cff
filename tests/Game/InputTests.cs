/*
 * Checks FInput, the singleton that maps named bindings such as Keyboard_Up, No_Seatbelt or
 * Joystick_Steer to keys, joystick buttons, hat directions and axes. Each test sets raw state
 * through UnityEngine.Input or the FSteerStandIn helpers, then advances one Engine.Step so FInput
 * samples it before reading it back. Down and up edges therefore exist only on the step after a
 * change. The later tests cover axis calibration and rebinding: a rebind scans into a cloned copy
 * that ApplySetting commits. They also cover saving bindings with DumpInput and reading them back
 * with LoadInput.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using DALLERO.Input;
using UnityEngine;
using Xunit;
using static DALLERO.Tests.World;

namespace DALLERO.Tests.Game
{
	public class InputTests
	{
		static FInput In { get { return FInput.Instance; } }

		[Fact]
		public void SettingsAndBindingsLoadFromConfig()
		{
			World.Start();
			// A fresh world holds the keyboard scheme and a stop time of 5 from the config.
			Assert.Equal("Keyboard", SceneManager.Instance.m_config.save_input_control);
			Assert.Equal(5, SceneManager.Instance.m_config.save_config_stopTime);
			// GetText reads the cloned working copy, so the clone is made before reading it. Slot
			// 1 is the primary binding and slot 2 the secondary. An unknown name reads "no key".
			In.CloneSetting();
			Assert.Equal("JoystickAxisX-", In.GetText("Joystick_Steerleft", 1));
			Assert.Equal("JoystickButton6", In.GetText("No_Seatbelt", 1));
			Assert.Equal("LeftArrow", In.GetText("Keyboard_Left", 2));
			Assert.Equal("JoystickButton38", In.GetText("No_CutScreen", 1));
			Assert.Equal("no key", In.GetText("Unknown", 1));
			// The steer axis is built from two named key bindings, and Keyboard_Right is its
			// positive side.
			Assert.Equal("Keyboard_Right", In.GetFAxis("Keyboard_Steer")._positive);
		}

		[Fact]
		public void KeysButtonsHatsAndAxesAreRead()
		{
			World.Start();
			// Nothing has been pressed in the new world yet.
			Assert.False(In.hasInput);
			UnityEngine.Input.SetKey(KeyCode.W, true);
			Engine.Step(0.02f);
			Assert.True(In.GetKey("Keyboard_Up") && In.GetKeyDown("Keyboard_Up"));
			Assert.Equal(1f, In.GetAxis("Keyboard_Accelerator"));
			Assert.True(In.hasKeyInput && In.hasInput);
			// On the second step with W still held, the key reads as held but not as freshly
			// pressed. The down edge lasts one step.
			Engine.Step(0.02f);
			Assert.True(In.GetButton("Keyboard_Up") && !In.GetButtonDown("Keyboard_Up"));
			UnityEngine.Input.SetKey(KeyCode.W, false);
			Engine.Step(0.02f);
			Assert.True(In.GetKeyUp("Keyboard_Up") && !In.GetKey("Keyboard_Up"));

			UnityEngine.Input.SetKey(KeyCode.LeftArrow, true);
			Engine.Step(0.02f);
			Assert.Equal(-1f, In.GetAxis("Keyboard_Steer"));
			UnityEngine.Input.SetKey(KeyCode.LeftArrow, false);
			UnityEngine.Input.SetKey(KeyCode.D, true);
			// Mouse0 + 1 is the next key code after Mouse0 (Mouse1). It drives both the Mouse_Down
			// key and the Mouse_Brake axis.
			UnityEngine.Input.SetKey(KeyCode.Mouse0 + 1, true);
			Engine.Step(0.02f);
			Assert.Equal(1f, In.GetAxis("Keyboard_Steer"));
			Assert.True(In.GetKey("Mouse_Down") && In.GetKeyDown("Mouse_Down"));
			Assert.Equal(1f, In.GetAxis("Mouse_Brake"));
			Assert.True(In.hasAxisInput);

			// The world is restarted so the joystick checks begin from released keys. Button 6
			// matches the JoystickButton6 binding of No_Seatbelt.
			World.Start();
			FSteerStandInSetButton(6, 1);
			Engine.Step(0.02f);
			Assert.True(In.GetKey("No_Seatbelt") && In.GetKeyDown("No_Seatbelt"));
			Engine.Step(0.02f);
			Assert.True(In.GetKey("No_Seatbelt") && !In.GetKeyDown("No_Seatbelt"));
			FSteerStandInSetButton(6, 0);
			Engine.Step(0.02f);
			Assert.True(In.GetButtonUp("No_Seatbelt"));

			FSteerStandInSetAxis(1, AxisMax);
			FSteerStandInSetAxis(2, AxisMin);
			Engine.Step(0.02f);
			Assert.Equal(1f, In.GetAxis("Joystick_Steer"), 3);
			Assert.Equal(1f, In.GetAxis("Joystick_Accelerator"), 3);
			// The accelerator reads 1 at AxisMin and 0.5 at AxisMin / 2, so the pedal counts up as
			// the raw value falls. Steer simply follows axis 1 from -1 to 1.
			FSteerStandInSetAxis(1, AxisMin);
			FSteerStandInSetAxis(2, AxisMin / 2);
			Engine.Step(0.02f);
			Assert.Equal(-1f, In.GetAxis("Joystick_Steer"), 3);
			Assert.Equal(0.5f, In.GetAxis("Joystick_Accelerator"), 3);
			// hasKeyInput still holds here, although button 6 was released three steps earlier.
			Assert.True(In.hasAxisInput && In.hasInput && In.hasKeyInput);

			Assert.False(In.GetKey("No_GearHN"));
			// No_GearHN has no binding set, and the raw name "None" never reports held, down or
			// up.
			Assert.False(In._GetKey("None") || In._GetKeyDown("None") || In._GetKeyUp("None"));
			Assert.False(In.HasKeySet("No_GearHN"));
			Assert.True(In.HasKeySet("No_Door"));
		}

		[Fact]
		public void HatDirectionsGoDownAndUpOnlyFromReleased()
		{
			World.Start();
			for (int dir = 0; dir < 8; dir++)
			{
				// Steps of 4500 walk through eight named directions, JoystickPov1_0 to
				// JoystickPov1_7. Setting -1 releases the hat before the next direction.
				FSteerStandInSetPov(1, dir * 4500);
				Engine.Step(0.02f);
				string name = "JoystickPov1_" + dir;
				Assert.True(In._GetKey(name) && In._GetKeyDown(name));
				Assert.False(In._GetKey("JoystickPov1_" + (dir + 1) % 8));
				Assert.True(In.hasInput);
				FSteerStandInSetPov(1, -1);
				Engine.Step(0.02f);
				Assert.True(In._GetKeyUp(name) && !In._GetKey(name));
			}
			// Moving straight from direction 0 to direction 1 without releasing marks 1 as held.
			// It gives no down edge for 1 and no up edge for 0.
			FSteerStandInSetPov(1, 0);
			Engine.Step(0.02f);
			FSteerStandInSetPov(1, 4500);
			Engine.Step(0.02f);
			Assert.True(In._GetKey("JoystickPov1_1"));
			Assert.False(In._GetKeyDown("JoystickPov1_1") || In._GetKeyUp("JoystickPov1_0"));
			Assert.False(In._GetKey("JoystickPov1_9"));
		}

		[Fact]
		public void CalibrationBandsGiveEachAxisItsTravel()
		{
			World.Start();
			FSteerStandInSetAxis(3, AxisMax);
			FSteerStandInSetAxis(4, AxisMin);
			Engine.Step(0.02f);
			// Calibrate reads the axes as they rest now: axis 3 at its maximum and axis 4 at its
			// minimum. Each axis then gets its band type from that resting state.
			In.Calibrate();
			Assert.Equal(AxisType.Half, In.GetAxisItem("JoystickAxisX+").type);
			Assert.Equal(AxisType.Full, In.GetAxisItem("JoystickAxisZ-").type);
			Assert.Equal(AxisType.Zero, In.GetAxisItem("JoystickAxisRX+").type);

			In.SetKey("Test_Full", "JoystickAxisZ-", "None");
			In.SetKey("Test_Zero", "JoystickAxisRX+", "None");
			In.SetKey("Test_Half", "JoystickAxisX-", "JoystickAxisX+");
			Assert.Equal(0f, In.GetFKey("Test_Full").value);
			FSteerStandInSetAxis(3, 0);
			FSteerStandInSetAxis(4, AxisMax * 0.2f);
			FSteerStandInSetAxis(1, AxisMin / 2);
			Engine.Step(0.02f);
			// Worked values: Z- starts at 0 with axis 3 at its calibrated maximum and reads 0.5 at
			// the centre. RX+ runs from min to max, so 0.2 of max gives (0.2 + 1) / 2 = 0.6. X-
			// covers the half from centre to min, so AxisMin / 2 gives 0.5.
			Assert.Equal(0.5f, In.GetFKey("Test_Full").value, 3);
			Assert.Equal(0.6f, In.GetFKey("Test_Zero").value, 3);
			// A value of 0.6 counts as pressed and 0.5 does not.
			Assert.True(In.GetFKey("Test_Zero").isPress);
			Assert.Equal(0.5f, In.GetFKey("Test_Half").value, 3);
			Assert.False(In.GetFKey("Test_Half").isPress);
			Assert.Equal(0f, In._GetAxis("JoystickHat"));
		}

		[Fact]
		public void RebindingScansIntoTheCopyUntilApplied()
		{
			World.Start();
			In.CloneSetting();
			// While scanning, the slot shows "...". The first input seen in a step fills the copy,
			// and the live binding stays JoystickButton36.
			In.ChangeKey("No_Door", 1);
			Assert.Equal("...", In.GetText("No_Door", 1));
			UnityEngine.Input.SetKey(KeyCode.F, true);
			Engine.Step(0.02f);
			Assert.Equal("F", In.GetText("No_Door", 1));
			Assert.Equal("JoystickButton36", In.GetFKey("No_Door")._primary);
			UnityEngine.Input.SetKey(KeyCode.F, false);

			In.ChangeKey("No_Door", 2);
			FSteerStandInSetAxis(3, AxisMin);
			Engine.Step(0.02f);
			Assert.Equal("JoystickAxisZ-", In.GetText("No_Door", 2));
			FSteerStandInSetAxis(3, 0);

			// A step with no input leaves this slot reading "no key".
			In.ChangeKey("No_Horn", 1);
			Engine.Step(0.02f);
			Assert.Equal("no key", In.GetText("No_Horn", 1));

			In.ChangeKey("No_Speaker", 1);
			// Escape during a scan clears the slot to "None". After ApplySetting, No_Speaker no
			// longer reports held.
			UnityEngine.Input.SetKey(KeyCode.Escape, true);
			Engine.Step(0.02f);
			Assert.Equal("None", In.GetText("No_Speaker", 1));
			UnityEngine.Input.SetKey(KeyCode.Escape, false);

			In.ApplySetting();
			Assert.Equal("F", In.GetFKey("No_Door")._primary);
			Assert.Equal("JoystickAxisZ-", In.GetFKey("No_Door")._secondary);
			Assert.False(In.GetKey("No_Speaker"));
			// SetDefault resets only the working copy. The live F binding stays until the next
			// ApplySetting.
			In.SetDefault();
			Assert.Equal("JoystickButton36", In.GetText("No_Door", 1));
			Assert.Equal("None", In.GetText("No_Door", 2));
			Assert.Equal("F", In.GetFKey("No_Door")._primary);
			In.ApplySetting();
			Assert.Equal("JoystickButton36", In.GetFKey("No_Door")._primary);
		}

		[Fact]
		public void BindingsSurviveDumpAndLoad()
		{
			World.Start();
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
			In.DumpInput(path);
			In.SetKey("No_Door", "K", "None");
			In.SetAxis("Keyboard_Steer", "Keyboard_Up", "Keyboard_Down");
			// Loading the dump undoes both edits made after it and restores the axis band types.
			In.LoadInput(path);
			Assert.Equal("JoystickButton36", In.GetFKey("No_Door")._primary);
			Assert.Equal("Keyboard_Left", In.GetFAxis("Keyboard_Steer")._negative);
			Assert.Equal(AxisType.Half, In.GetAxisItem("JoystickAxisY-").type);

			In.SetKey("No_Door", "K", "None");
			// A file of five zero bytes is read without throwing, and the K binding set before it
			// stays in place.
			File.WriteAllBytes(path, new byte[5]);
			In.LoadInput(path);
			Assert.Equal("K", In.GetFKey("No_Door")._primary);
			File.Delete(path);
		}

		[Fact]
		public void TheBinderRefusesForeignTypesAndKeepsThePools()
		{
			World.Start();
			In.SetKey("No_Door", "K", "None");
			// Both lists are written with the same BinaryFormatter. LoadInput throws
			// SerializationException for them, and the existing key and axis bindings remain in
			// place.
			foreach (object foreign in new object[] { new ArrayList { 1, 2, 3 }, new List<Uri> { new Uri("file:///a") } })
			{
				string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".bin");
				using (FileStream s = File.Create(path))
					new BinaryFormatter().Serialize(s, foreign);
				Assert.Throws<SerializationException>(() => In.LoadInput(path));
				Assert.Equal("K", In.GetFKey("No_Door")._primary);
				Assert.NotNull(In.GetFAxis("Keyboard_Steer"));
				File.Delete(path);
			}
		}
	}
}
