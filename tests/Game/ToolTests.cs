/*
 * Exercises small helper behaviours: weather shader globals, texture scrolling, a follow camera,
 * prefab loading and placement through GameObjectTool, and the inventory scripts that equip items
 * from an InvDatabase. Each test starts from Engine.Reset and sets up Shader globals, Resources
 * entries and static instances itself. Setup order matters wherever a component reads its fields
 * on enable or on its first step.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static DALLERO.Tests.World;

namespace DALLERO.Tests.Game
{
	public class ToolTests
	{
		[Fact]
		public void WeatherScrollingAndFollowCameraDoTheirWork()
		{
			Engine.Reset();
			// The snow amount starts at 3 so the test can see it reset to 0 on enable.
			Shader.SetGlobalFloat("_SnowAmount", 3);
			GameObject go = new GameObject("weather");
			// The object is kept inactive until the texture is assigned, because enabling
			// publishes it as the global snow texture.
			go.SetActive(false);
			FWeatherConst weather = go.AddComponent<FWeatherConst>();
			weather.SnowTexture = new Texture2D(4, 4);
			go.SetActive(true);
			Assert.Same(weather.SnowTexture, Shader.GetGlobalTexture("_SnowTexture"));
			Assert.Equal(0f, Shader.GetGlobalFloat("_SnowAmount"));
			Assert.Same(weather, FWeatherConst.instance);
			// Destroying the object clears the static instance.
			Object.Destroy(go);
			Assert.Null(FWeatherConst.instance);

			GameObject water = new GameObject("water");
			water.AddComponent<Renderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			water.AddComponent<UVMove>();
			// One simulated second scrolls the main texture's vertical offset to -0.5.
			Run(1);
			Assert.Equal(-0.5f, water.renderer.sharedMaterial.GetTextureOffset("_MainTex").y, 3);

			Transform target = new GameObject("target").transform;
			target.rotation = Quaternion.Euler(0, 90, 0);
			target.position = new Vector3(0, 1, 0);
			SmoothFollow follow = new GameObject("camera").AddComponent<SmoothFollow>();
			follow.target = target;
			Engine.Step(0.02f);
			// One step in, the camera has turned only to 5.4 degrees and sits at height 0.24,
			// already 10 units away horizontally.
			Assert.Equal(5.4f, follow.transform.eulerAngles.y, 1);
			Assert.Equal(0.24f, follow.transform.position.y, 2);
			Vector3 flat = follow.transform.position - target.position;
			flat.y = 0;
			Assert.Equal(10f, flat.magnitude, 2);
			// After 5 s it has settled behind the target. Yaw 90 faces +x, so behind is x = -10,
			// and the height is the target's 1 plus 5 = 6.
			Run(5);
			Assert.Equal(-10f, follow.transform.position.x, 1);
			Assert.Equal(6f, follow.transform.position.y, 1);
			Assert.Equal(0f, follow.transform.position.z, 1);
			Assert.Equal(90f, follow.transform.eulerAngles.y, 0);
		}

		[Fact]
		public void GameObjectToolLoadsAndPlacesPrefabs()
		{
			Engine.Reset();
			// A missing UI prefab returns null and logs its name. Scene, car and null lookups also
			// return null.
			string log = Capture(() => Assert.Null(GameObjectTool.LoadUIPrefab("Panel")));
			Assert.Contains("Panel", log);
			Assert.Null(GameObjectTool.LoadScenePrefab("Tree"));
			Assert.Null(GameObjectTool.LoadCarPrefab("Bus"));
			Assert.Null(GameObjectTool.CreateUIObject(null));

			GameObject panel = new GameObject("Panel"), tree = new GameObject("Tree"), bus = new GameObject("Bus");
			// Prefabs are found under the UI/, Scene/ and Car/ folders. Loading returns the
			// registered object without putting a copy in the scene.
			Resources.Add("UI/Panel", panel);
			Resources.Add("Scene/Tree", tree);
			Resources.Add("Car/Bus", bus);
			Assert.Same(panel, GameObjectTool.LoadUIPrefab("Panel"));
			Assert.Same(bus, GameObjectTool.LoadCarPrefab("Bus"));
			Assert.Null(GameObject.Find("Panel"));

			GameObject root = new GameObject("root");
			root.tag = "UIParent";
			root.transform.position = new Vector3(1, 2, 3);
			root.transform.localScale = new Vector3(2, 2, 2);
			// The copy goes under the object tagged UIParent and keeps the prefab's name. Its
			// local scale is reset to one despite the parent's scale of 2.
			GameObject ui = GameObjectTool.CreateUIObject(panel);
			Assert.Equal("Panel", ui.name);
			Assert.Same(root.transform, ui.transform.parent);
			Assert.Equal(Vector3.one, ui.transform.localScale);
			Assert.Equal(root.transform.position, ui.transform.position);
			// Worked value: the offset is local to the parent, so (1, 0, 0) scaled by 2 and added
			// to (1, 2, 3) gives (3, 2, 3).
			Assert.Equal(new Vector3(3, 2, 3), GameObjectTool.CreateUIObject(panel, new Vector3(1, 0, 0)).transform.position);
			Transform other = new GameObject("other").transform;
			Assert.Same(other, GameObjectTool.CreateUIObject(panel, other).transform.parent);
			Assert.Equal(new Vector3(0, 4, 0), GameObjectTool.CreateUIObject(panel, other, new Vector3(0, 4, 0)).transform.localPosition);

			Assert.Null(GameObject.Find("MyScene"));
			// The first CreateObject makes a MyScene root and parents the copy there at the
			// origin. Later calls reuse that root.
			GameObject made = GameObjectTool.CreateObject(GameObjectTool.LoadScenePrefab("Tree"));
			GameObject scene = GameObject.Find("MyScene");
			Assert.Same(scene.transform, made.transform.parent);
			Assert.Equal("Tree", made.name);
			Assert.Same(scene.transform, GameObjectTool.CreateObject(tree).transform.parent);
			Assert.Equal(Vector3.zero, made.transform.position);
		}

		/// <summary>
		/// Item IDs resolve by list position here: 0 is the sword with level 3 to 4, and 1 is the
		/// boots.
		/// </summary>
		static InvDatabase Database()
		{
			InvDatabase db = new GameObject("db").AddComponent<InvDatabase>();
			db.items = new List<InvBaseItem> {
				new InvBaseItem { name = "sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 4 },
				new InvBaseItem { name = "boots", slot = InvBaseItem.Slot.Boots, minItemLevel = 1, maxItemLevel = 1 } };
			return db;
		}

		[Fact]
		public void EquipmentScriptsEquipShowAndSwap()
		{
			Engine.Reset();
			Database();
			GameObject player = new GameObject("player");
			EquipItems equip = player.AddComponent<EquipItems>();
			equip.itemIDs = new[] { 0, 1, 7 };
			// ID 7 has no item, so it is logged and skipped. After its first step EquipItems
			// removes itself and leaves an InvEquipment holding the other two items.
			string log = Capture(() => Engine.Step(0.02f));
			Assert.Contains("Can't resolve the item ID of 7", log);
			Assert.Null(player.GetComponent<EquipItems>());
			InvEquipment eq = player.GetComponent<InvEquipment>();
			InvGameItem sword = eq.GetItem(InvBaseItem.Slot.Weapon);
			Assert.Equal("sword", sword.name);
			Assert.InRange(sword.itemLevel, 3, 4);
			Assert.Equal("boots", eq.GetItem(InvBaseItem.Slot.Boots).name);

			InvEquipment other = new GameObject("other").AddComponent<InvEquipment>();
			EquipRandomItem random = new GameObject("button").AddComponent<EquipRandomItem>();
			random.equipment = other;
			// A click equips a random item into the other equipment, so the check accepts either
			// slot being filled.
			random.gameObject.SendMessage("OnClick");
			Assert.True(other.GetItem(InvBaseItem.Slot.Weapon) != null || other.GetItem(InvBaseItem.Slot.Boots) != null);

			UIEquipmentSlot slot = new GameObject("slot").AddComponent<UIEquipmentSlot>();
			slot.label = slot.gameObject.AddComponent<UILabel>();
			slot.equipment = eq;
			slot.slot = InvBaseItem.Slot.Weapon;
			Engine.Step(0.02f);
			Assert.Equal("sword", slot.label.text);
			// A click on a filled slot unequips it and blanks the label after the next step. The
			// next click puts the same sword object back.
			slot.gameObject.SendMessage("OnClick");
			Engine.Step(0.02f);
			Assert.Null(eq.GetItem(InvBaseItem.Slot.Weapon));
			Assert.Equal("", slot.label.text);
			slot.gameObject.SendMessage("OnClick");
			Assert.Same(sword, eq.GetItem(InvBaseItem.Slot.Weapon));
		}
	}
}
