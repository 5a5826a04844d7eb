/*
 * Builds the game's scenes in code. Load always makes a camera root and a canvas root. "Empty" and
 * "Loading" add one handler, while Play and PackageEditScene add services, inactive prefab
 * templates and views under a UGUIRoot. Wire fills null or empty serialized fields of game
 * components by reflection, and Make creates objects and recurses up to MAX_DEPTH. Tables keyed by
 * "Type.field" change that default: they share an existing object, leave a field empty, fix array
 * lengths, add parts, or run setup on what was made. Every root is kept in roots for the host to
 * search.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
	/// <summary>
	/// Destroyed entries compare equal to null in Unity and are pruned at each Load.
	/// </summary>
	public static List<GameObject> roots = new List<GameObject>();
	private static readonly string[] sceneNames = { "MainScene", "PackageScene", "LevelScene", "PlayScene", "BasicTutorialScene" };
	private static readonly string[] popupNames = {
		"AboutUsPopup", "ClearPopup", "DailyPuzzleClearPopup", "DailyPuzzlePopup", "DailyPuzzlePlayMorePopup", "DailyPuzzleUnlockPopup",
		"DataSyncDisconnectPopup", "DataSyncFailPopup", "DataSyncPopup", "DataSyncSuccessPopup", "EventPopup", "ExitPopup",
		"HintPopup", "ReviewPopup", "SettingPopup", "SevenDayRewardPopup", "StorePopup", "UnlockPackagePopup" };
	/// <summary>
	/// Each value is a chain of public fields read from the component at wiring time, so the
	/// chain's fields must already hold objects. PlaySceneHandler.rtfmBoardBackground, for example,
	/// gets the same object as its puzzleCtrl.rtfmBoardBack.
	/// </summary>
	private static readonly Dictionary<string, string> __sameObject = new Dictionary<string, string> {
		{ "PuzzleCtrl.rtfmGrid", "grid" },
		{ "PuzzleCtrl.rtfmFixedDotGrid", "fixedDotGrid" },
		{ "PlaySceneHandler.rtfmBoardBackground", "puzzleCtrl.rtfmBoardBack" },
	};
	/// <summary>
	/// Keyed by the component's runtime type name, unlike the other tables, which use the type that
	/// declares the field.
	/// </summary>
	private static readonly HashSet<string> __none = new HashSet<string> { "MiniCtrl.cursor", "MiniCtrl.eventTrigger" };
	/// <summary>
	/// Keyed by field name alone. A name that is not listed gets length 0, which gives an empty
	/// array, or leaves a list field unset.
	/// </summary>
	private static readonly Dictionary<string, int> __arrayLength = new Dictionary<string, int> {
		{ "objLevelStyleList", 2 }, { "objPackageStyleList", 2 }, { "objTutorialStyleList", 1 },
		{ "centerScalerArray", 1 }, { "rtfmCenterArray", 1 },
		{ "objMusicArray", 2 }, { "objSoundArray", 2 }, { "objNotificationArray", 2 },
		{ "lblPriceArray", 1 }, { "lblCountArray", 1 }, { "btnPurchaseArray", 1 },
		{ "tfmItemParentArray", 7 },
	};
	private static readonly Dictionary<string, Type[]> __parts = new Dictionary<string, Type[]> {
		{ "PackageSceneHandler.scroll", new[] { typeof(ItemControllerLimited), typeof(PackageWidgetHandler) } },
		{ "LevelSceneHandler.scroll", new[] { typeof(ItemControllerLimited), typeof(LevelPageHandler) } },
		{ "DotObject.objFixed", new[] { typeof(Image) } },
		{ "DotObject.objDotEmpty", new[] { typeof(Image) } },
	};
	/// <summary>
	/// Runs after the made object is assigned. Under needs the named sibling to exist already under
	/// the same parent.
	/// </summary>
	private static readonly Dictionary<string, Action<object>> __setup = new Dictionary<string, Action<object>> {
		{ "PuzzleCtrl.grid", o => ((GridLayoutGroup)o).constraint = GridLayoutGroup.Constraint.FixedColumnCount },
		{ "PuzzleCtrl.fixedDotGrid", o => ((GridLayoutGroup)o).constraint = GridLayoutGroup.Constraint.FixedColumnCount },
		{ "DailyPuzzleItem.lblReceivedCount", o => Under(o, "objPlayable") },
		{ "DayRewardItem.lblHintCount", o => Under(o, "objHintParent") },
		{ "PlaySceneHandler.lblHintCount", o => Under(o, "objHintCount") },
		{ "UGUIRoot.alwaysOnHandler", Stretch },
		{ "UGUIAlwaysOnHandler.sprStretchedCameraSpace", Stretch },
		{ "LevelPageHandler.levelWidgetSource", o => ((Component)o).name = "LevelWidget" },
	};
	/// <summary>
	/// Nesting limit for Make. Camera, Canvas and Material values are still supplied beyond it.
	/// </summary>
	private const int MAX_DEPTH = 4;
	private static Camera __camera;
	private static Canvas __canvas;

	public static void Load(string sceneName)
	{
		// Each Load adds a new camera and canvas. Earlier roots remain until they are destroyed.
		// Text after ":" carries arguments, so "PackageEditScene:A:B" copies from package A to
		// package B. A name with no case builds only the camera and canvas.
		roots.RemoveAll(r => r == null);
		__camera = Root("Main Camera", typeof(Camera)).GetComponent<Camera>();
		__camera.orthographicSize = Screen.height / 2f;
		__canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
		__canvas.renderMode = RenderMode.ScreenSpaceCamera;
		__canvas.worldCamera = __camera;
		switch (sceneName.Split(':')[0])
		{
			case "Empty":
				Add(typeof(EmptySceneHandler), "EmptySceneHandler", __canvas.transform);
				break;
			case "Loading":
				Add(typeof(LoadingSceneHandler), "LoadingSceneHandler", __canvas.transform);
				break;
			case "Play":
				BuildPlay();
				break;
			case "PackageEditScene":
				BuildPackageEdit(sceneName.Split(':'));
				break;
		}
	}

	private static void BuildPlay()
	{
		// The services root stays inactive while it is built, so the components under it are not
		// woken in Unity until everything, Director last, is wired.
		var services = Root("Services");
		services.SetActive(false);
		Add(typeof(Root), "Root", services.transform);
		Add(typeof(EventCallbackManager), "EventCallbackManager", services.transform);
		Add(typeof(UGUIResourceLinker), "UGUIResourceLinker", services.transform);
		Add(typeof(AdManager), "AdManager", services.transform);
		var prefabRoot = Add(typeof(PrefabRoot), "PrefabRoot", services.transform);
		foreach (var prefab in new[] { typeof(DotObject), typeof(LineObject), typeof(LineShineEffect) })
		{
			Add(prefab, prefab.Name, prefabRoot.transform).gameObject.SetActive(false);
		}
		var uguiRoot = Add(typeof(UGUIRoot), "UGUIRoot", __canvas.transform);
		Stretch(uguiRoot);
		// Set before the views are wired, so the package mark array gets one entry per page of
		// package data.
		__arrayLength["objPackageMarkArray"] = DataContainer<Data.Root>.Data.GetPackagePageCount();
		foreach (var name in sceneNames.Concat(popupNames))
		{
			var view = Child(name, uguiRoot.transform);
			view.SetActive(false);
			// The handler type is looked up by view name plus "Handler". Game throws if no type
			// has that name.
			var handler = view.AddComponent(Game(name + "Handler"));
			// Prepare runs before Wire because Wire skips fields that are already set, so the
			// hand-built scroll parts are kept.
			Prepare(handler);
			Wire(handler, 0);
		}
		Add(typeof(Director), "Director", services.transform);
		services.SetActive(true);
	}

	private static void BuildPackageEdit(string[] packageNames)
	{
		var services = Root("Services").transform;
		Add(typeof(UGUIResourceLinker), "UGUIResourceLinker", services);
		var prefabRoot = Add(typeof(PrefabRoot), "PrefabRoot", services);
		foreach (var prefab in new[] { typeof(DotObject), typeof(LineObject) })
		{
			Add(prefab, prefab.Name, prefabRoot.transform).gameObject.SetActive(false);
		}
		var uguiRoot = Add(typeof(UGUIRoot), "UGUIRoot", __canvas.transform);
		var view = Child("PackageEditScene", uguiRoot.transform);
		view.SetActive(false);
		var handler = view.AddComponent<PackageEditSceneHandler>();
		handler.topScroll = LevelList(handler, "Top", 1);
		handler.bottomScroll = LevelList(handler, "Bottom", 2);
		Wire(handler, 0);
		// packageNames[1] and [2] are required, so the scene name must hold three ":"-separated
		// parts.
		UGUIScene.ChangeTo("PackageEditScene", new UGUIRoot.Parameter().Set("srcPackage", packageNames[1]).Set("dstPackage", packageNames[2]));
	}

	private static InfiniteScroll LevelList(PackageEditSceneHandler handler, string name, int containerType)
	{
		var content = Child(name, handler.transform);
		// Container type 1 is the top list at y 300, and any other value sits at y -300.
		content.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, containerType == 1 ? 300f : -300f);
		content.AddComponent<ItemControllerLimited>();
		var scroll = content.GetComponent<InfiniteScroll>();
		scroll.direction = InfiniteScroll.Direction.Horizontal;
		var container = Child("PackageEditContainer", content.transform).AddComponent<PackageEditContainer>();
		container.containerType = containerType;
		container.sceneHandler = handler;
		Wire(container, 1);
		return scroll;
	}

	private static void Under(object made, string sibling)
	{
		var tfm = ((Component)made).transform;
		// worldPositionStays is false, so the object keeps its local layout under the new parent.
		tfm.SetParent(tfm.parent.Find(sibling), false);
	}

	private static Type Game(string typeName)
	{
		return typeof(UGUIRoot).Assembly.GetTypes().First(t => t.Name == typeName);
	}

	private static GameObject Root(string name, params Type[] components)
	{
		var go = new GameObject(name, components);
		roots.Add(go);
		return go;
	}

	private static GameObject Child(string name, Transform parent)
	{
		var go = new GameObject(name, typeof(RectTransform));
		go.transform.SetParent(parent, false);
		return go;
	}

	private static Component Add(Type type, string name, Transform parent)
	{
		var component = Child(name, parent).AddComponent(type);
		Wire(component, 0);
		return component;
	}

	/// <summary>
	/// Walks from the runtime type up through base types while they are game types. DeclaredOnly
	/// makes each level's fields visited once. A field counts when it is public or marked
	/// SerializeField, and not NonSerialized or readonly. Set values are kept, but empty
	/// collections are refilled. depth is passed on so nested objects stop at MAX_DEPTH.
	/// </summary>
	private static void Wire(Component component, int depth)
	{
		for (var type = component.GetType(); IsGame(type); type = type.BaseType)
		{
			foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(field.IsPublic || field.IsDefined(typeof(SerializeField))) || field.IsNotSerialized || field.IsInitOnly)
				{
					continue;
				}
				var value = field.GetValue(component);
				if (value != null && !(value is ICollection collection && collection.Count == 0))
				{
					continue;
				}
				string other;
				if (__none.Contains(component.GetType().Name + "." + field.Name))
				{
					continue;
				}
				// The lookup key uses the type that declares the field. A null result leaves the
				// field unchanged and skips setup and parts.
				var made = __sameObject.TryGetValue(type.Name + "." + field.Name, out other)
					? Same(field.FieldType, other.Split('.').Aggregate((object)component, (o, f) => o.GetType().GetField(f).GetValue(o)))
					: Make(field.FieldType, field.Name, component.transform, depth);
				if (made != null)
				{
					field.SetValue(component, made);
				}
				Action<object> setup;
				if (made != null && __setup.TryGetValue(type.Name + "." + field.Name, out setup))
				{
					setup(made);
				}
				Type[] parts;
				if (made is Object && __parts.TryGetValue(type.Name + "." + field.Name, out parts))
				{
					AddParts(made, parts, depth);
				}
			}
		}
	}

	private static void AddParts(object made, Type[] parts, int depth)
	{
		var go = made as GameObject ?? ((Component)made).gameObject;
		foreach (var part in parts)
		{
			// A ScrollItem part becomes a child template named without "Handler" and is stored as
			// the scroll's itemBase, so the made object must be an InfiniteScroll. Other parts are
			// added to the made object's own GameObject.
			if (typeof(ScrollItem).IsAssignableFrom(part))
			{
				var item = Child(part.Name.Replace("Handler", ""), go.transform).AddComponent(part);
				Wire(item, depth + 1);
				((InfiniteScroll)made).itemBase = (RectTransform)item.transform;
			}
			else
			{
				Wire(go.AddComponent(part), depth + 1);
			}
		}
	}

	private static void Stretch(object made)
	{
		// Anchors span the whole parent and the size delta is zero, so the rect fills its parent.
		var rtfm = (RectTransform)((Component)made).transform;
		rtfm.anchorMin = Vector2.zero;
		rtfm.anchorMax = Vector2.one;
		rtfm.sizeDelta = Vector2.zero;
	}

	private static bool IsGame(Type type)
	{
		// Types without a namespace count as game types. The walk stops at object or at any Unity,
		// TMPro or System type.
		var space = type.Namespace ?? "";
		return type != typeof(object) && !space.StartsWith("UnityEngine") && !space.StartsWith("TMPro") && !space.StartsWith("System");
	}

	private static object Same(Type type, object other)
	{
		// Reuses a component of the requested type on the shared object, or adds one.
		var go = other is Component c ? c.gameObject : (GameObject)other;
		return type == typeof(GameObject) ? go : (object)(go.GetComponent(type) ?? go.AddComponent(type));
	}

	/// <summary>
	/// Camera and Canvas return the shared instances, and materials use Sprites/Default. These are
	/// handled before the depth check, so they are always supplied.
	/// </summary>
	private static object Make(Type type, string name, Transform parent, int depth)
	{
		if (type == typeof(Camera))
		{
			return __camera;
		}
		if (type == typeof(Canvas))
		{
			return __canvas;
		}
		if (type == typeof(Material))
		{
			return new Material(Shader.Find("Sprites/Default"));
		}
		if (depth >= MAX_DEPTH)
		{
			return null;
		}
		if (type == typeof(GameObject))
		{
			return Child(name, parent);
		}
		// Abstract types, view controllers and open generics are skipped. A Transform-typed field
		// gets the new child's own transform. Objects whose name contains "prefab" in any case are
		// made inactive, and renderers get a material before their own fields are wired.
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !typeof(UGUIViewController).IsAssignableFrom(type) && !type.IsGenericTypeDefinition)
		{
			var go = Child(name, parent);
			var component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
			if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0)
			{
				go.SetActive(false);
			}
			if (component is Renderer renderer)
			{
				renderer.material = new Material(Shader.Find("Sprites/Default"));
			}
			Wire(component, depth + 1);
			return component;
		}
		// Arrays and lists of Unity objects other than Sprite are built at the same depth, with
		// items named after the field plus an index. For example, objMusicArray with length 2
		// yields objMusicArray0 and objMusicArray1. A list of length 0 returns null, which leaves
		// the field unset.
		var element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
		if (element != null && typeof(Object).IsAssignableFrom(element) && element != typeof(Sprite))
		{
			int length;
			__arrayLength.TryGetValue(name, out length);
			var items = Enumerable.Range(0, length).Select(i => Make(element, name + i, parent, depth)).ToArray();
			var array = Array.CreateInstance(element, length);
			Array.Copy(items, array, length);
			return type.IsArray ? array : length == 0 ? null : Activator.CreateInstance(type, array);
		}
		return null;
	}

	/// <summary>
	/// The About popup gets a snap scroll root, a horizontal scroll of ClearPuzzleContainer items
	/// and three credit entries, each with a developer child. The Store popup gets a vertical
	/// scroll of StoreItemHandler items.
	/// </summary>
	private static void Prepare(Component view)
	{
		switch (view)
		{
			case AboutUsPopupHandler about:
				about.scrollRoot = Child("scrollRoot", view.transform).AddComponent<SnapScrollRect>();
				about.scroll = Scroll(about.scrollRoot.transform, typeof(ClearPuzzleContainer), InfiniteScroll.Direction.Horizontal);
				about.rtfmContent = about.scroll.RtfmContent;
				var credits = Child("credits", view.transform).transform;
				about.objDeveloperArray = Enumerable.Range(0, 3).Select(i => Child("developer", Child("credit" + i, credits).transform)).ToArray();
				break;
			case StorePopupHandler store:
				store.scrollRoot = Child("scrollRoot", view.transform).AddComponent<SnapScrollRect>();
				Scroll(store.scrollRoot.transform, typeof(StoreItemHandler), InfiniteScroll.Direction.Vertical);
				break;
		}
	}

	private static InfiniteScroll Scroll(Transform parent, Type itemType, InfiniteScroll.Direction direction)
	{
		var content = Child("content", parent);
		var scroll = content.AddComponent<InfiniteScroll>();
		// A limit of 1 is set on the item controller.
		content.AddComponent<ItemControllerLimited>().max = 1;
		scroll.direction = direction;
		scroll.itemBase = Add(itemType, itemType.Name.Replace("Handler", ""), content.transform).GetComponent<RectTransform>();
		return scroll;
	}
}
