/*
 * Checks the file helpers against real files: INI sections, flat key-value prefs, the static
 * player prefs, field-based profile saving, tab-separated tables, private field access and the
 * percent encoding of Chinese text. xUnit makes a new instance for each test, so each test gets a
 * fresh, uniquely named temporary folder from the constructor, and Dispose deletes that folder and
 * everything in it. Write puts a text file in that folder and returns its full path.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading;
using DALLERO.Toollib;
using UnityEngine;
using Xunit;

namespace DALLERO.Tests.Toollib
{
	public class FileTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "dallero-" + Guid.NewGuid().ToString("N"));

		public FileTests() { Directory.CreateDirectory(dir); }
		public void Dispose() { Directory.Delete(dir, true); }

		string Write(string name, string text)
		{
			string path = Path.Combine(dir, name);
			File.WriteAllText(path, text);
			return path;
		}

		[Fact]
		public void IniFileReadsTypedValuesWritesAndReloads()
		{
			// Lines starting with ; or # are comments. "bad=x" fails both integer and float
			// parsing, so the defaults 7 and 3 come back. "off=yes" reads as false, and the
			// missing key "none" returns its default.
			string path = Write("a.ini", "; note\n# note\n[car]\nname=bus\nspeed=12\nbad=x\nratio=1.5\non=1\noff=yes\n");
			FIniFile ini = new FIniFile();
			Assert.True(ini.Load(path));
			Assert.Equal("bus", ini.ReadString("car", "name", "-"));
			Assert.Equal(12, ini.ReadInt("car", "speed", 0));
			Assert.Equal(7, ini.ReadInt("car", "bad", 7));
			Assert.Equal(3f, ini.ReadFloat("car", "bad", 3f));
			Assert.Equal(1.5f, ini.ReadFloat("car", "ratio", 0));
			Assert.True(ini.ReadBool("car", "on", false));
			Assert.False(ini.ReadBool("car", "off", true));
			Assert.True(ini.ReadBool("car", "none", true));
			// A comment line is not taken as a section name.
			Assert.False(ini.HasKey("; note", "x"));

			ini.WriteInt("new", "n", 5);
			ini.WriteBool("new", "b", true);
			// The value holds '=' signs yet reloads whole, so only the first '=' splits key from
			// value.
			ini.WriteString("new", "url", "a=b=c");
			// Deleting succeeds once; the second call finds nothing and returns false.
			Assert.True(ini.DelKey("car", "bad"));
			Assert.False(ini.DelKey("car", "bad"));
			Assert.True(ini.Save(path));
			FIniFile again = new FIniFile();
			Assert.True(again.Load(path));
			Assert.Equal(5, again.ReadInt("new", "n", 0));
			Assert.True(again.ReadBool("new", "b", false));
			Assert.Equal("a=b=c", again.ReadString("new", "url", "-"));
			Assert.False(again.HasKey("car", "bad"));
		}

		[Fact]
		public void IniFileRefusesAnOpenHeaderAndCreatesAMissingFile()
		{
			FIniFile ini = new FIniFile();
			// An unclosed header makes Load return false; keys read before it are kept and later
			// ones are not.
			Assert.False(ini.Load(Write("b.ini", "[a]\nk=v\n[broken\nz=1\n")));
			Assert.True(ini.HasKey("a", "k"));
			Assert.False(ini.HasKey("a", "z"));

			string missing = Path.Combine(dir, "none.ini");
			// A missing file is created and loads as empty, discarding what the previous Load
			// read.
			Assert.True(ini.Load(missing));
			Assert.True(File.Exists(missing));
			Assert.False(ini.HasKey("a", "k"));
		}

		[Fact]
		public void PrefsKeepValuesThroughSaveAndLoad()
		{
			// "count=x" does not parse, so GetInt falls back to 4.
			string path = Write("p.txt", "# c\nname=car\ncount=x\n");
			FPrefs prefs = new FPrefs();
			Assert.True(prefs.Load(path));
			Assert.Equal("car", prefs.GetString("name", ""));
			Assert.Equal(4, prefs.GetInt("count", 4));
			Assert.Equal(2f, prefs.GetFloat("none", 2f));
			prefs.SetBool("b", true);
			prefs.SetFloat("f", 0.5f);
			prefs.SetString("url", "a=b=c");
			prefs.DeleteKey("count");
			prefs.Save(path);
			FPrefs again = new FPrefs();
			again.Load(path);
			Assert.True(again.GetBool("b", false));
			Assert.Equal(0.5f, again.GetFloat("f", 0));
			Assert.Equal("a=b=c", again.GetString("url", ""));
			Assert.False(again.HasKey("count"));

			// FPlayerPrefs is static; Load sets the path Save writes to. DeleteAll empties memory
			// so reads give 0 and "", and reloading brings the saved values back.
			FPlayerPrefs.Load(Path.Combine(dir, "player.txt"));
			FPlayerPrefs.SetInt("i", 3);
			FPlayerPrefs.SetString("s", "x");
			FPlayerPrefs.SetFloat("f", 1.25f);
			FPlayerPrefs.Save();
			FPlayerPrefs.DeleteAll();
			Assert.False(FPlayerPrefs.HasKey("i"));
			Assert.Equal(0, FPlayerPrefs.GetInt("i"));
			Assert.Equal("", FPlayerPrefs.GetString("s"));
			FPlayerPrefs.Load(Path.Combine(dir, "player.txt"));
			Assert.Equal(3, FPlayerPrefs.GetInt("i"));
			Assert.Equal("x", FPlayerPrefs.GetString("s"));
			Assert.Equal(1.25f, FPlayerPrefs.GetFloat("f"));
			FPlayerPrefs.DeleteKey("i");
			Assert.False(FPlayerPrefs.HasKey("i"));
		}

		/// <summary>
		/// Holds one field of each type the round trip checks: scalars, Rect, Vector2, Vector3,
		/// Quaternion and int, float and bool arrays. Its initial values are the ones the tests
		/// expect back from the file.
		/// </summary>
		public class Profile : FSave
		{
			public int save_car_gears = 5;
			public string save_car_name = "bus";
			public float save_car_mass = 1200.5f;
			public bool save_car_abs = true;
			public Rect save_view = new Rect(1, 2, 3, 4);
			public Vector2 save_pad = new Vector2(5, 6);
			public Vector3 save_seat = new Vector3(7, 8, 9);
			public Quaternion save_turn = new Quaternion(0, 0.6f, 0, 0.8f);
			public int[] save_car_ratios = { 3, 2, 1 };
			public float[] save_car_weights = { 0.5f, 1.5f };
			public bool[] save_car_lamps = { true, false };
		}

		[Fact]
		public void SaveKeepsEveryHandledTypeAndTheDefaultsOfMissingKeys()
		{
			// The "sub" folder does not exist yet, so SaveFile must create it.
			string path = Path.Combine(dir, "sub", "profile.ini");
			// Every field starts zeroed, empty or null, so each value checked later must come from
			// the file.
			Profile p = new Profile
			{
				save_car_gears = 0, save_car_name = "", save_car_mass = 0, save_car_abs = false,
				save_view = new Rect(), save_pad = new Vector2(), save_seat = Vector3.zero, save_turn = new Quaternion(),
				save_car_ratios = null, save_car_weights = null, save_car_lamps = null
			};
			// Saved and reopened where the decimal mark is a comma.
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// German culture writes decimals with a comma; 1200.5 and the Quaternion's 0.6 must
			// still round-trip. The old culture is restored in finally.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				Assert.True(new Profile().SaveFile(path));
				Assert.True(p.OpenFile(path));
			}
			finally { Thread.CurrentThread.CurrentCulture = culture; }
			Assert.Equal(5, p.save_car_gears);
			Assert.Equal("bus", p.save_car_name);
			Assert.Equal(1200.5f, p.save_car_mass);
			Assert.True(p.save_car_abs);
			Assert.Equal(new[] { 2f, 4f }, new[] { p.save_view.yMin, p.save_view.height });
			Assert.Equal(6f, p.save_pad.y);
			Assert.Equal(new Vector3(7, 8, 9), p.save_seat);
			Assert.Equal(new Quaternion(0, 0.6f, 0, 0.8f), p.save_turn);
			Assert.Equal(new[] { 3, 2, 1 }, p.save_car_ratios);
			Assert.Equal(new[] { 0.5f, 1.5f }, p.save_car_weights);
			Assert.Equal(new[] { true, false }, p.save_car_lamps);

			// A file with a section but no keys leaves every field as it was: the 9 set here
			// stays, as do the class defaults.
			Profile fresh = new Profile { save_car_gears = 9 };
			Assert.True(fresh.OpenFile(Write("empty.ini", "[car]\n")));
			Assert.Equal(9, fresh.save_car_gears);
			Assert.Equal(new Rect(1, 2, 3, 4), fresh.save_view);
			Assert.Equal(new Vector3(7, 8, 9), fresh.save_seat);
			// An empty path makes both saving and opening fail.
			Assert.False(fresh.SaveFile(""));
			Assert.False(fresh.OpenFile(""));
		}

		[Fact]
		public void TabFileReadsByIndexAndNameWithDefaults()
		{
			FTabFile tab = new FTabFile();
			// First row is the header. Row "car" has only two cells, and "fast" is not a number.
			// Rows are found by their first cell, so "bus" is row 1.
			Assert.True(tab.Load(Write("t.txt", "name\tspeed\tok\nbus\t40\t1\ncar\tfast\n")));
			Assert.Equal(1, tab.FindRow("bus"));
			Assert.Equal(-1, tab.FindRow("van"));
			Assert.Equal(2, tab.FindCol("ok"));
			Assert.Equal("car", tab.GetString(2, 0, "-"));
			Assert.Equal(40, tab.GetInteger("bus", "speed", 0));
			Assert.Equal(40f, tab.GetFloat(1, "speed", 0));
			Assert.Equal(7, tab.GetInteger("car", "speed", 7));
			Assert.Equal(8f, tab.GetFloat("car", "speed", 8));
			Assert.True(tab.GetBool("bus", "ok", false));
			// The "car" row has no "ok" cell, so the default true is returned; an unknown row or
			// column also gives the default.
			Assert.True(tab.GetBool("car", "ok", true));
			Assert.Equal("-", tab.GetString("van", "speed", "-"));
			Assert.Equal("-", tab.GetString(1, "colour", "-"));
		}

		[Fact]
		public void TabFileWritesBuildsSavesAndLoadsAssets()
		{
			FTabFile tab = new FTabFile();
			// Sizes the table to 2 rows and 3 columns; WriteCol fills the header row and WriteRow
			// the first column.
			tab.WriteTab(2, 3);
			tab.WriteCol(new[] { "name", "n", "on" });
			tab.WriteRow(new[] { "name", "bus" });
			// The float written at (1,1) overwrites this 3, and renaming "bus" to "van" is why the
			// reloaded table is read by "van".
			Assert.True(tab.WriteInt("bus", "n", 3));
			Assert.True(tab.WriteBool(1, "on", true));
			Assert.True(tab.WriteFloat(1, 1, 2.5f));
			Assert.True(tab.WriteString("bus", "name", "van"));
			// Row 5 and column 3 lie outside the 2 by 3 table, so the writes fail.
			Assert.False(tab.WriteInt(5, 0, 1));
			Assert.False(tab.WriteString(1, 3, "x"));
			string path = Path.Combine(dir, "w.txt");
			Assert.True(tab.Save(path));

			FTabFile again = new FTabFile();
			Assert.True(again.Load(path));
			Assert.Equal(2, again.GetRow());
			Assert.Equal(3, again.GetCol());
			Assert.Equal(2.5f, again.GetFloat("van", "n", 0));
			Assert.True(again.GetBool("van", "on", false));

			// A CRLF line break is handled. A null asset fails and leaves the table with no rows.
			Assert.True(again.LoadFromAsset(new TextAsset("a\tb\r\nx\ty")));
			Assert.Equal("y", again.GetString("x", "b", "-"));
			Assert.False(again.LoadFromAsset(null));
			Assert.Equal(0, again.GetRow());
		}

		class Secret
		{
			private int count = 4;
			public int Count { get { return count; } }
		}

		[Fact]
		public void ReflectorReadsAndSetsPrivateFields()
		{
			Secret s = new Secret();
			// Unknown field names read as null, and setting one changes nothing.
			FReflector r = new FReflector(BindingFlags.NonPublic);
			Assert.Equal(4, r.GetPrivateMemberValue(s, "count"));
			r.SetPrivateMemberValue(s, "count", 9);
			Assert.Equal(9, s.Count);
			Assert.Null(r.GetPrivateMemberValue(s, "none"));
			r.SetPrivateMemberValue(s, "none", 1);
			Assert.Equal(9, s.Count);
		}

		[Fact]
		public void ChineseIsPercentEncodedAsGb2312()
		{
			// ASCII characters such as the trailing a pass through unencoded.
			Assert.Equal("%B5%E7%B6%AF%B3%B5a", DisposeChinese.ChineseString("电动车a"));
		}
	}
}
