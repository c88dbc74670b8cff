/*
 * Drives the player car through the World helpers and checks how each input scheme and gearbox
 * class sets the car's pedals, steering, gear and switches. Drive starts a fresh world, writes the
 * scheme name into the scene config and then hands the player car to API.SetControl, so the scheme
 * is in place before control is taken. The gearbox tests skip live input: Hold builds an
 * FCarControlGlobal that is fed straight to a transmission's Update, and the test reads back gear,
 * clutch, brake and gearString. The last tests write profiles under data/profile and change the
 * process Path variable.
 */
using System;
using System.IO;
using DALLERO.Input;
using UnityEngine;
using Xunit;
using static DALLERO.Tests.World;

namespace DALLERO.Tests.Game
{
	public class DrivingTests
	{
		static CARXCar Drive(string control)
		{
			World.Start();
			// Written before API.SetControl runs. The tests pass "Keyboard", "Mouse" or "Joystick"
			// here and then expect that scheme's bindings to move the car.
			SceneManager.Instance.m_config.save_input_control = control;
			CARXCar car = Car("PlayerCar");
			API.SetControl(car);
			return car;
		}

		[Fact]
		public void KeyboardDrivesSteersAndBrakes()
		{
			CARXCar car = Drive("Keyboard");
			UnityEngine.Input.SetKey(KeyCode.W, true);
			UnityEngine.Input.SetKey(KeyCode.A, true);
			// After one simulated second of W and A held, the car is in first gear at full
			// throttle with steer at -1. It has passed 10 km/h, and its yaw has moved into the 180
			// to 359 degree window.
			Run(1);
			Assert.Equal(1f, car.accelerate);
			Assert.Equal(-1f, car.GetSteer());
			Assert.Equal(1, car.gear);
			Assert.True(car.speedKMH > 10);
			Assert.True(car.transform.eulerAngles.y > 180 && car.transform.eulerAngles.y < 359);
			UnityEngine.Input.SetKey(KeyCode.W, false);
			UnityEngine.Input.SetKey(KeyCode.A, false);
			// S first brakes the forward-moving car and keeps gear 1. Two seconds later it has
			// switched to gear -1 and acts as the throttle, and the velocity projected on forward
			// is below -1, so the car is reversing.
			UnityEngine.Input.SetKey(KeyCode.S, true);
			Run(0.1f);
			Assert.Equal(1f, car.brake);
			Assert.Equal(1, car.gear);
			Run(2);
			Assert.Equal(-1, car.gear);
			Assert.Equal(1f, car.accelerate);
			Assert.True(Vector3.Dot(car.velocity, car.transform.forward) < -1);
		}

		[Fact]
		public void MouseSteersFromItsPlaceAcrossTheScreen()
		{
			CARXCar car = Drive("Mouse");
			// Steer follows the pointer's place across the screen, from -1 at the left edge to 1
			// at the right. At 0.75 of the width it gives 0.75 * 2 - 1 = 0.5, and holding Mouse0
			// gives full throttle.
			UnityEngine.Input.mousePosition = new Vector3(Screen.width * 0.75f, 10, 0);
			UnityEngine.Input.SetKey(KeyCode.Mouse0, true);
			Run(0.1f);
			Assert.Equal(0.5f, car.GetSteer(), 3);
			Assert.Equal(1f, car.accelerate);
			// A pointer 50 pixels left of the screen gives -1 and no further, so the value is
			// clamped.
			UnityEngine.Input.mousePosition = new Vector3(-50, 10, 0);
			Run(0.1f);
			Assert.Equal(-1f, car.GetSteer());
		}

		[Fact]
		public void WheelDrivesWithTheAutomaticAndSetsTheSwitches()
		{
			CARXCar car = Drive("Joystick");
			// Axis 1 at half its maximum gives steer 0.5. Axis 2 at its minimum reads as a fully
			// pressed accelerator.
			FSteerStandInSetAxis(1, AxisMax / 2);
			FSteerStandInSetAxis(2, AxisMin);
			FSteerStandInSetButton(22, 1);
			// One held button in this list sets each of the switches checked below. The handbrake
			// also ends up at 1.
			foreach (int b in new[] { 1, 2, 4, 5, 3, 6, 7 }) FSteerStandInSetButton(b, 1);
			Run(0.5f);
			Assert.Equal(0.5f, car.GetSteer(), 3);
			Assert.Equal(1f, car.accelerate, 3);
			Assert.Equal(1f, car.handbrake);
			Assert.Equal(1, car.gear);
			Assert.True(car.m_Nearlight && car.m_Farlight && car.m_ForwardLightLeft && car.m_ForwardLightRight && car.m_DoubleFlush && car.m_Seatbelt);
			// Releasing the buttons turns the near light and seatbelt back off, so these switches
			// follow the button state on each update. With 22 released and 21 held, the automatic
			// goes to reverse.
			foreach (int b in new[] { 1, 2, 4, 5, 3, 6, 7, 22 }) FSteerStandInSetButton(b, 0);
			FSteerStandInSetButton(21, 1);
			Run(0.1f);
			Assert.Equal(-1, car.gear);
			Assert.False(car.m_Nearlight || car.m_Seatbelt);
		}

		/// <summary>
		/// Builds a fresh control snapshot with only the fields the lambda sets. Hold(c =&gt; {})
		/// gives a snapshot with no lever or button set.
		/// </summary>
		static FCarControlGlobal Hold(Action<FCarControlGlobal> set)
		{
			FCarControlGlobal c = new FCarControlGlobal();
			set(c);
			return c;
		}

		[Fact]
		public void HandGearboxFollowsTheLever()
		{
			World.Start();
			CARXCar car = Car("PlayerCar");
			FCarTransHand hand = new FCarTransHand();
			// H3 with clutch 0.3 gives gear 3 and label "3", and the clutch value is copied as is.
			// The same Update puts the car into simple simulation with a manual clutch and hand
			// shifting.
			hand.Update(car, Hold(c => { c.No_GearH3 = true; c.Joystick_Clutch = 0.3f; }));
			Assert.Equal(3, car.gear);
			Assert.Equal("3", hand.gearString);
			Assert.Equal(0.3f, car.clutch);
			Assert.True(car.simpleSimulationMode && !car.autoClutch && car.gearShifting == CarX.GearShiftType.Hand);
			hand.Update(car, Hold(c => c.No_GearHR = true));
			Assert.Equal(-1, car.gear);
			Assert.Equal("R", hand.gearString);
			// With no lever position held, the gearbox drops to neutral: gear 0, label "N".
			hand.Update(car, Hold(c => {}));
			Assert.Equal(0, car.gear);
			Assert.Equal("N", hand.gearString);
			Assert.True(hand.isReady());
			// isReady turns false after button 9 is held for one engine step. The lever snapshot
			// does not change, so isReady reads live input.
			FSteerStandInSetButton(9, 1);
			Engine.Step(0.02f);
			Assert.False(hand.isReady());
		}

		[Fact]
		public void ReverseGearboxSwapsPedalsOnlyFromAStandstill()
		{
			World.Start();
			CARXCar car = Car("PlayerCar");
			FCarTransReverse rev = new FCarTransReverse();
			// A stopped car in first gear with the brake at 1 goes to reverse. Accelerate and
			// brake swap values: 0.2 braking and 1 throttle. The auto clutch and auto shifting are
			// switched on.
			car.gear = 1;
			car.brake = 1;
			car.accelerate = 0.2f;
			rev.Update(car, new FCarControlGlobal());
			Assert.Equal(-1, car.gear);
			Assert.Equal(1f, car.accelerate);
			Assert.Equal(0.2f, car.brake);
			Assert.True(car.autoClutch && car.gearShifting == CarX.GearShiftType.Auto);
			rev.Update(car, new FCarControlGlobal());
			Assert.Equal("R", rev.gearString);

			// At 10 units per second forward with the brake held, no swap happens. The gear stays
			// 1, the brake stays 1 and the label reads "1".
			car.gear = 1;
			car.rigidbody.velocity = car.transform.forward * 10;
			car.brake = 1;
			car.accelerate = 0;
			rev.Update(car, new FCarControlGlobal());
			Assert.Equal(1, car.gear);
			Assert.Equal(1f, car.brake);
			Assert.Equal("1", rev.gearString);
		}

		[Fact]
		public void SerialGearboxSelectsAndRaisesTheClutch()
		{
			World.Start();
			CARXCar car = Car("PlayerCar");
			FCarTransSerial serial = new FCarTransSerial();
			car.gear = 3;
			// With P and R both held, P wins: gear 0, and brake and clutch are both at 1 to hold
			// the car.
			serial.Update(car, Hold(c => { c.No_GearSP = true; c.No_GearSR = true; }));
			Assert.Equal(0, car.gear);
			Assert.Equal(1f, car.brake);
			Assert.Equal(1f, car.clutch);
			Assert.Equal("P", serial.gearString);
			serial.Update(car, Hold(c => c.No_GearSR = true));
			Assert.Equal(-1, car.gear);
			serial.Update(car, Hold(c => c.No_GearSD = true));
			Assert.Equal(1, car.gear);
			Assert.Equal("D", serial.gearString);
			// Each Update with plus held shifts up once, so two calls take gear 1 to 3. One minus
			// call takes it back to 2.
			serial.Update(car, Hold(c => c.No_GearSPlus = true));
			serial.Update(car, Hold(c => c.No_GearSPlus = true));
			Assert.Equal(3, car.gear);
			serial.Update(car, Hold(c => c.No_GearSMinu = true));
			Assert.Equal(2, car.gear);
			// Selecting N from gear 2 with brake 0.2 and clutch 0 gives gear 0, and this single
			// Update sets the clutch to 0.6.
			car.brake = 0.2f;
			car.clutch = 0;
			serial.Update(car, Hold(c => c.No_GearSN = true));
			Assert.Equal(0, car.gear);
			Assert.Equal(0.6f, car.clutch, 4);
			Assert.Equal("N", serial.gearString);
		}

		[Fact]
		public void AutomaticSelectsParkReverseDriveAndNeutral()
		{
			World.Start();
			CARXCar car = Car("PlayerCar");
			FCarTransAuto auto = new FCarTransAuto();
			car.gear = 2;
			// P and N both give gear 0. They differ by the brake held at 1 for P and by the label.
			auto.Update(car, Hold(c => c.No_GearAP = true));
			Assert.Equal(0, car.gear);
			Assert.Equal(1f, car.brake);
			Assert.Equal("P", auto.gearString);
			auto.Update(car, Hold(c => c.No_GearAR = true));
			Assert.Equal("R", auto.gearString);
			Assert.Equal(-1, car.gear);
			auto.Update(car, Hold(c => c.No_GearAD = true));
			Assert.Equal(1, car.gear);
			Assert.Equal("D", auto.gearString);
			auto.Update(car, Hold(c => c.No_GearAN = true));
			Assert.Equal(0, car.gear);
			Assert.Equal("N", auto.gearString);
		}

		[Fact]
		public void CarProfilesSaveAndLoadTheDescription()
		{
			World.Start();
			CARXCar player = Car("PlayerCar");
			// PlayerCar's profile loads a 1350 kg car with double wishbone rear suspension and a
			// rev limiter but no turbo.
			API.LoadCarProfile(player);
			CarX.CarDesc desc;
			player.GetCarDesc(out desc);
			Assert.Equal(1350f, desc.weight.mass);
			Assert.Equal(CarX.SuspensionType.DoubleWishbone, desc.rearSuspension.suspType);
			Assert.True(desc.engine.revLimiter && !desc.engine.turboCharged);

			desc.gearBox.gears[4] = 0.7f;
			desc.frontTyre.tyreType = CarX.TyreType.Offroad;
			desc.rearSuspension.ackerman = 0.4f;
			CARXCar saved = Car("TestProfileCar");
			// The edited description goes onto a second car, so it is saved under
			// data/profile/TestProfileCar.ini and not over PlayerCar's file.
			saved.SetCarDesc(desc, true);
			API.SaveCarProfile(saved);
			Assert.True(File.Exists("data/profile/TestProfileCar.ini"));

			CARXCar loaded = Car("TestProfileCar");
			API.LoadCarProfile(loaded);
			CarX.CarDesc back;
			loaded.GetCarDesc(out back);
			// The gear ratio, tyre type and front stiffness survive the round trip. Rear ackerman
			// comes back as 0 instead of 0.4, so this field is not carried through the profile.
			Assert.Equal(0.7f, back.gearBox.gears[4]);
			Assert.Equal(CarX.TyreType.Offroad, back.frontTyre.tyreType);
			Assert.Equal(desc.frontSuspension.stiffness, back.frontSuspension.stiffness);
			Assert.Equal(0f, back.rearSuspension.ackerman);

			// The parameterless SaveCarProfile writes PlayerCar.ini, which is the car given to the
			// CarUI here.
			new GameObject("CarUI").AddComponent<CarUI>().car = player;
			// The old backup is deleted first because File.Copy without overwrite throws when the
			// target exists. The real profile is copied back with overwrite at the end.
			File.Delete("data/profile/PlayerCar.ini.bak");
			File.Copy("data/profile/PlayerCar.ini", "data/profile/PlayerCar.ini.bak");
			File.Delete("data/profile/PlayerCar.ini");
			API.SaveCarProfile();
			Assert.True(File.Exists("data/profile/PlayerCar.ini"));
			File.Copy("data/profile/PlayerCar.ini.bak", "data/profile/PlayerCar.ini", true);
			File.Delete("data/profile/TestProfileCar.ini");
		}

		[Fact]
		public void CheckPathAddsTheDllFolderOnce()
		{
			World.Start();
			// Path is reset to "/bin" so the result is predictable. After two CheckPath calls it
			// must begin "/bin;" plus the current directory's dll folder.
			Environment.SetEnvironmentVariable("Path", "/bin");
			API.CheckPath();
			API.CheckPath();
			string path = Environment.GetEnvironmentVariable("Path");
			string dir = Directory.GetCurrentDirectory() + "\\dll";
			Assert.StartsWith("/bin;" + dir, path);
			// The first and last index of the dll folder match, so the folder was added once
			// despite two calls.
			Assert.Equal(path.IndexOf(dir), path.LastIndexOf(dir));
		}
	}
}
