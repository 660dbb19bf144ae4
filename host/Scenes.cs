using System.Collections.Generic;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The game's two scenes as code: 0 "Logo" and 1 "Update". Like Unity's scene loader, a builder
	/// makes the objects inactive, sets their serialized fields, then activates them, so Awake sees
	/// the wired fields. Fields left unset are filled by the engine stand-in's loader rule.
	/// Tests call Register and EngineLoop.LoadScene(0 or 1) and run frames themselves.
	/// </summary>
	public static class Scenes
	{
		public const string TEST_USER = "test";

		static List<GameObject> s_Roots;

		public static void Register()
		{
			EngineLoop.RegisterScene("Logo", BuildLogo);
			EngineLoop.RegisterScene("Update", BuildUpdate);
		}

		static void BuildLogo()
		{
			s_Roots = new List<GameObject>();
			Logo logo = Root<Logo>("Logo");
			Tap(logo.ChannelLogo, logo.gameObject, "OnClickChannel");
			Tap(logo.zenvalorLogo, logo.gameObject, "OnClickHigh1");
			Tap(logo.evbeVoLogo, logo.gameObject, "OnClickEvbevo");
			ActivateAll();
		}

		static void BuildUpdate()
		{
			s_Roots = new List<GameObject>();

			GameMng game = Root<GameMng>("GameMng");
			game.m_TestUser = TEST_USER;
			game.m_Ver = PlatformMng.APP_VERSION;
			game.m_enableUpdate = false;

			Root<TOOSocket>("TOOSocket");
			Root<ConnectMng>("ConnectMng");
			// UIMng keeps its root past scene loads; a logout's ReStart destroys that root by name.
			UIMng ui = Child(Root("StringMngToo"), "UIMng").AddComponent<UIMng>();
			Root<MsgBoxMng>("MsgBoxMng");
			Root<ModelMng>("ModelMng");
			Root<SpawnPool>("ObjectPool").poolName = "Pool";
			Root<ObjectMng>("ObjectMng");
			TouchMng touch = Root<TouchMng>("TouchMng");
			touch.m_HeroMenuPrefab = (GameObject)Resources.Load("UI/HeroMenu");
			touch.m_TouchPrefab = (GameObject)Resources.Load("UI/TouchProxy");
			// The picked gear's buttons; the move button drags the gear while it is held.
			GameObject arrange = Root("ObjectArrangeControl");
			Tap(Child(arrange, "ButtonSave"), arrange, "OnSave");
			Tap(Child(arrange, "ButtonInfo"), arrange, "OnInfo");
			Tap(Child(arrange, "ButtonLevel"), arrange, "OnLevelUp");
			Tap(Child(arrange, "ButtonEnchant"), arrange, "OnEnchant");
			Tap(Child(arrange, "ButtonEvolution"), arrange, "OnEvolution");
			GameObject move = Child(arrange, "ButtonMove");
			move.AddComponent<GearMoveControl>();
			arrange.AddComponent<ObjectArrangeControl>();
			Tap(move, null, "OnMove").trigger = UIButtonMessage.Trigger.OnPress;
			Tap(move, null, "OnMoveRelease").trigger = UIButtonMessage.Trigger.OnRelease;
			Root<ResourceMng>("ResourceMng");
			Root<VipMng>("VipMng");
			Root<SocialMng>("SocialMng");
			Root<PaymentMng>("PaymentMng");
			Root<PacketLossMng>("PacketLossMng");
			Root<Restore>("Restore");
			Root<OverLookMng>("OverLookMng");
			Root<MasteryMng>("MasteryMng");
			Root<SuperVenturePack>("SuperVenturePack");
			Root<NotificationMng>("NotificationMng");
			Root<T_Store>("T_Store");
			Root<SystemOption>("SystemOption");
			Root<Purchase>("Purchase");

			GameObject guiRoot = Root("GUIRoot");
			guiRoot.AddComponent<UIRoot>();
			Child(guiRoot, "CameraGUI").AddComponent<Camera>();
			// The floor menu puts itself under PanelFloorMenu when it opens.
			// Its buttons' messages (the menu points them at itself).
			GameObject floorMenu = Child(Child(guiRoot, "PanelFloorMenu"), "FloorMenu");
			Tap(Child(floorMenu, "Button_Buy"), null, "OnBuyBtn");
			Tap(Child(floorMenu, "Button_Hero"), null, "OnSummonHero");
			Tap(Child(floorMenu, "Button_Deploy"), null, "OnOneKeyDeploy");
			floorMenu.AddComponent<FloorMenu>();

			GameObject scroll = Root("CameraScroll");
			scroll.AddComponent<Camera>();
			// In front of the floors, whose heroes and gears stand a little toward the viewer.
			scroll.transform.localPosition = new Vector3(0f, 0f, -10f);
			UIDraggableCamera dragCamera = scroll.AddComponent<UIDraggableCamera>();

			GameObject gridObject = Root("FloorGrid");
			// One floor a row, stacked downwards.
			gridObject.AddComponent<UITable>().columns = 1;
			// What the scene held under the table: the floors' backdrop and the two arrows.
			Child(gridObject, "Sprite-fGrid");
			Child(gridObject, "LEFT");
			Child(gridObject, "RIGHT");
			FloorGrid grid = gridObject.AddComponent<FloorGrid>();
			grid.floorFood = FloorPrefab("Floors/FloorFood", Floor.FloorType.FOOD);
			grid.floorGold = FloorPrefab("Floors/FloorGold", Floor.FloorType.GOLD);
			grid.floorBase = FloorPrefab("Floors/FloorBase", Floor.FloorType.BASE);
			grid.floorSummon = FloorPrefab("Floors/FloorSummon", Floor.FloorType.GUARDIAN);
			grid.draggableCamera = dragCamera;
			ui.m_floorGrid = grid;

			// Stays inactive until a logout restarts the scene.
			GameObject restart = new GameObject("ReStart");
			restart.SetActive(false);
			restart.AddComponent<ReStart>();

			// SceneMng last: its Awake opens the title, which needs the objects above.
			SceneMng scene = Root<SceneMng>("SceneMng");
			scene.m_GUIRoot = guiRoot;
			scene.m_Game = Root("Game");
			scene.m_FloorGrid = gridObject;
			scene.m_ReStart = restart;
			s_Roots.Remove(scene.gameObject);
			s_Roots.Add(scene.gameObject);

			ActivateAll();
		}

		static GameObject Root(string name)
		{
			GameObject go = new GameObject(name);
			go.SetActive(false);
			s_Roots.Add(go);
			return go;
		}

		static T Root<T>(string name) where T : Component
		{
			return Root(name).AddComponent<T>();
		}

		static GameObject Child(GameObject parent, string name)
		{
			GameObject go = new GameObject(name);
			go.transform.parent = parent.transform;
			return go;
		}

		static void ActivateAll()
		{
			foreach (GameObject go in s_Roots)
				go.SetActive(true);
			s_Roots = null;
		}

		/// <summary>
		/// A tap on the object sends functionName to target.
		/// </summary>
		static UIButtonMessage Tap(GameObject go, GameObject target, string functionName)
		{
			UIButtonMessage button = go.AddComponent<UIButtonMessage>();
			button.target = target;
			button.functionName = functionName;
			return button;
		}

		/// <summary>
		/// A floor prefab from the prefab list, with its serialized floor type set.
		/// </summary>
		static GameObject FloorPrefab(string path, Floor.FloorType type)
		{
			GameObject prefab = (GameObject)Resources.Load(path, typeof(GameObject));
			Floor floor = prefab.GetComponent<Floor>();
			floor.m_FloorType = type;
			// The grid of placement cells a gear is moved over: a sprite a cell, named y*100+x.
			GameObject grid = Child(prefab, "RestrictGrid");
			for (int y = 0; y < Floor.iGridY; y++)
				for (int x = 0; x < Floor.iGridX; x++)
					Child(grid, (y * 100 + x).ToString()).AddComponent<UISprite>();
			floor.RestrictPrefab = grid;
			return prefab;
		}
	}
}
