using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class SceneBuilder
{
	public static List<GameObject> roots = new List<GameObject>();
	public static readonly string[] sceneNames = { "MainScene", "PackageScene", "LevelScene", "PlayScene", "BasicTutorialScene" };
	public static readonly string[] popupNames = {
		"AboutUsPopup", "ClearPopup", "DailyPuzzleClearPopup", "DailyPuzzlePopup", "DailyPuzzlePlayMorePopup", "DailyPuzzleUnlockPopup",
		"DataSyncDisconnectPopup", "DataSyncFailPopup", "DataSyncPopup", "DataSyncSuccessPopup", "EventPopup", "ExitPopup",
		"HintPopup", "ReviewPopup", "SettingPopup", "SevenDayRewardPopup", "StorePopup", "UnlockPackagePopup" };
	private static readonly Dictionary<string, string> __sameObject = new Dictionary<string, string> {
		{ "PuzzleCtrl.rtfmGrid", "grid" },
		{ "PuzzleCtrl.rtfmFixedDotGrid", "fixedDotGrid" },
	};
	private static readonly Dictionary<string, int> __arrayLength = new Dictionary<string, int> {
		{ "objMusicArray", 2 }, { "objSoundArray", 2 }, { "objNotificationArray", 2 },
		{ "lblPriceArray", 1 }, { "lblCountArray", 1 }, { "btnPurchaseArray", 1 },
	};
	private const int MAX_DEPTH = 4;
	private static Camera __camera;
	private static Canvas __canvas;

	public static void Load(string sceneName)
	{
		roots.RemoveAll(r => r == null);
		__camera = Root("Main Camera", typeof(Camera)).GetComponent<Camera>();
		__camera.orthographicSize = Screen.height / 2f;
		__canvas = Root("Canvas", typeof(RectTransform), typeof(Canvas)).GetComponent<Canvas>();
		__canvas.renderMode = RenderMode.ScreenSpaceCamera;
		__canvas.worldCamera = __camera;
		switch (sceneName)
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
		}
	}

	private static void BuildPlay()
	{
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
		foreach (var name in sceneNames.Concat(popupNames))
		{
			var view = Child(name, uguiRoot.transform);
			view.SetActive(false);
			var handler = view.AddComponent(Game(name + "Handler"));
			Prepare(handler);
			Wire(handler, 0);
		}
		Add(typeof(Director), "Director", services.transform);
		services.SetActive(true);
	}

	public static Type Game(string typeName)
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

	public static void Wire(Component component, int depth)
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
				if (value != null && !(value is Array array && array.Length == 0))
				{
					continue;
				}
				string other;
				var made = __sameObject.TryGetValue(type.Name + "." + field.Name, out other)
					? Same(field.FieldType, type.GetField(other).GetValue(component))
					: Make(field.FieldType, field.Name, component.transform, depth);
				if (made != null)
				{
					field.SetValue(component, made);
				}
			}
		}
	}

	private static bool IsGame(Type type)
	{
		var space = type.Namespace ?? "";
		return type != typeof(object) && !space.StartsWith("UnityEngine") && !space.StartsWith("TMPro") && !space.StartsWith("System");
	}

	private static object Same(Type type, object other)
	{
		var go = other is Component c ? c.gameObject : (GameObject)other;
		return type == typeof(GameObject) ? go : (object)(go.GetComponent(type) ?? go.AddComponent(type));
	}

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
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.IsGenericTypeDefinition)
		{
			var go = Child(name, parent);
			var component = typeof(Transform).IsAssignableFrom(type) ? go.transform : go.AddComponent(type);
			if (name.IndexOf("prefab", StringComparison.OrdinalIgnoreCase) >= 0 || name.StartsWith("orig"))
			{
				go.SetActive(false);
			}
			Wire(component, depth + 1);
			return component;
		}
		if (type.IsArray && typeof(Object).IsAssignableFrom(type.GetElementType()) && type.GetElementType() != typeof(Sprite))
		{
			int length;
			var array = Array.CreateInstance(type.GetElementType(), __arrayLength.TryGetValue(name, out length) ? length : 0);
			for (int i = 0; i < array.Length; i++)
			{
				array.SetValue(Make(type.GetElementType(), name + i, parent, depth), i);
			}
			return array;
		}
		return null;
	}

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
			case PackageSceneHandler packages:
				packages.scroll = Scroll(view.transform, typeof(PackageWidgetHandler), InfiniteScroll.Direction.Vertical);
				break;
		}
	}

	private static InfiniteScroll Scroll(Transform parent, Type itemType, InfiniteScroll.Direction direction)
	{
		var content = Child("content", parent);
		var scroll = content.AddComponent<InfiniteScroll>();
		content.AddComponent<ItemControllerLimited>().max = 1;
		scroll.direction = direction;
		scroll.itemBase = Add(itemType, itemType.Name.Replace("Handler", ""), content.transform).GetComponent<RectTransform>();
		return scroll;
	}
}
