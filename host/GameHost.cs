/*
 * Runs the game without a player and drives it from text commands. Start resets the engine, builds
 * scenes in-process through SceneBuilder, makes every frame first wait for tracked tasks, then
 * steps frames until MainScene is the current view. Execute echoes each command line and sends it
 * through Run to waits, reflective clicks and static calls, board drags and holds, key presses,
 * back navigation or a dump of what is showing. Results are printed with "=" and problems with
 * "!". Objects are found by name or path under SceneBuilder.roots, and clones are renamed after
 * each command so later commands can name them by index.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;

public class GameHost
{
	/// <summary>
	/// Mirrors the engine's quit flag, so the command loop stops once the game asks to exit.
	/// </summary>
	public bool quit { get { return Engine.quitRequested; } }
	private TextWriter __out;
	/// <summary>
	/// One listener is shared for the whole process. Its thread field must hold the host thread
	/// before frames run, because only tasks scheduled from that thread start being tracked.
	/// </summary>
	private static readonly PendingTasks __pending = new PendingTasks();

	public GameHost(TextWriter output)
	{
		__out = output;
	}

	public void Start()
	{
		// The thread id is recorded before Engine.Reset or any scene code can schedule tasks.
		__pending.thread = Environment.CurrentManagedThreadId;
		Engine.Reset();
		// Scene loads the game requests are built in code by SceneBuilder, and beforeFrame blocks
		// each frame until tracked tasks finish.
		Engine.sceneLoader = SceneBuilder.Load;
		Engine.beforeFrame = WaitForPendingTasks;
		SceneBuilder.Load("Empty");
		// Steps at most 1200 frames and stops early once MainScene is current. Hitting the limit
		// is not treated as an error, and half a second more is run either way.
		for (int i = 0; i < 1200 && !IsCurrent("MainScene"); i++)
		{
			Engine.Frame();
		}
		Engine.Run(0.5f);
	}

	private static void WaitForPendingTasks()
	{
		// Polls in 1 ms sleeps until no tracked task is pending or 10 seconds have passed, so
		// pending work delays a frame by about 10 s at most instead of blocking it forever.
		for (var end = DateTime.Now.AddSeconds(10); __pending.any && DateTime.Now < end;)
		{
			Thread.Sleep(1);
		}
	}

	public static bool IsCurrent(string sceneName)
	{
		// True only when a handler is current and its GameObject name matches exactly.
		var handler = UGUIViewController.currentHandler;
		return handler != null && handler.name == sceneName;
	}

	public void Execute(string line)
	{
		// A null separator splits on any whitespace. Empty entries are dropped, so blank lines and
		// lines whose first word starts with "#" return before anything is echoed.
		var words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#"))
		{
			return;
		}
		__out.WriteLine("> " + line.Trim());
		try
		{
			// Clones are renamed only after a command succeeds. An exception skips the renaming,
			// and Execute reports it.
			Run(words[0], words.Skip(1).ToArray());
			NameClones();
		}
		catch (Exception e)
		{
			// GetBaseException unwraps the TargetInvocationException that reflection wraps around
			// the game's own exception. The report has the form "! Type: message" followed by the
			// first stack-trace line only.
			var inner = e.GetBaseException();
			__out.WriteLine("! " + inner.GetType().Name + ": " + inner.Message + " " + (inner.StackTrace ?? "").Split('\n')[0].Trim());
		}
	}

	/// <summary>
	/// Missing arguments surface as IndexOutOfRangeException and bad numbers as FormatException,
	/// and Execute prints both as "!" lines. For example, "click Panel/Button OnClick 2" calls
	/// OnClick on the first component that has it, passing "2" converted to the parameter's type.
	/// </summary>
	private void Run(string command, string[] args)
	{
		switch (command)
		{
			case "wait":
				Engine.Run(Float(args[0]));
				break;
			case "click":
				// A click on an object that exists but is inactive in the hierarchy is reported
				// and skipped instead of thrown. Find still throws when no object has that name.
				if (!Find(args[0]).activeInHierarchy)
				{
					__out.WriteLine("! " + args[0] + " isn't showing");
					break;
				}
				Click(args[0], args[1], args.Skip(2).ToArray());
				// 0.1 s of frames after a click or call lets the UI react before the next command
				// is read.
				Engine.Run(0.1f);
				break;
			case "call":
				Call(args[0], args.Skip(1).ToArray());
				Engine.Run(0.1f);
				break;
			case "pull":
				Pull(Int(args[0]), Int(args[1]), Int(args[2]), Int(args[3]), Int(args[4]), Int(args[5]));
				break;
			case "hold":
				Hold(Int(args[0]), Int(args[1]), Float(args[2]));
				break;
			case "key":
				// The key name must parse as a KeyCode. "down" presses the key and any other word
				// releases it, and one frame lets the game read the new state.
				Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), args[0]), args[1] == "down");
				Engine.Frame();
				break;
			case "back":
				SingletonMonoBehaviour<UGUIRoot>.Instance.Escape();
				Engine.Run(0.1f);
				break;
			case "show":
				Show();
				break;
			default:
				__out.WriteLine("! unknown command " + command);
				break;
		}
	}

	/// <summary>
	/// A transform matches on its exact name or on a path ending in "/name", so "Parent/Child"
	/// tells apart objects with the same name. Roots are searched in list order and destroyed roots
	/// are skipped. The first active match is returned at once. Otherwise the first inactive match
	/// is returned, and with no match an ArgumentException is thrown.
	/// </summary>
	public static GameObject Find(string name)
	{
		GameObject inactive = null;
		foreach (var root in SceneBuilder.roots.Where(r => r != null))
		{
			foreach (var tfm in root.GetComponentsInChildren<Transform>(true))
			{
				if (tfm.name == name || PathOf(tfm).EndsWith("/" + name))
				{
					if (tfm.gameObject.activeInHierarchy)
					{
						return tfm.gameObject;
					}
					inactive = inactive ?? tfm.gameObject;
				}
			}
		}
		if (inactive == null)
		{
			throw new ArgumentException("no object " + name);
		}
		return inactive;
	}

	private static void NameClones()
	{
		// The ToList snapshot is needed because renaming changes the transforms being filtered.
		// Each "X(Clone)" loses its 7-character suffix and gets the first index not already taken
		// by a sibling. For example, a parent holding Item0 turns a new Item(Clone) into Item1.
		// The clone's own name still ends in "(Clone)", so it never collides with itself.
		foreach (var tfm in SceneBuilder.roots.Where(r => r != null).SelectMany(r => r.GetComponentsInChildren<Transform>(true)).Where(t => t.name.EndsWith("(Clone)")).ToList())
		{
			var name = tfm.name.Substring(0, tfm.name.Length - 7);
			int index = 0;
			while (tfm.parent.Find(name + index) != null)
			{
				index++;
			}
			tfm.name = name + index;
		}
	}

	private static string PathOf(Transform tfm)
	{
		// Recurses to the top, so a leaf under Canvas/View yields "/Canvas/View/Leaf". This is the
		// form the "/name" suffix test in Find relies on.
		return tfm.parent == null ? "/" + tfm.name : PathOf(tfm.parent) + "/" + tfm.name;
	}

	private void Click(string objectName, string methodName, string[] args)
	{
		// Components are scanned in GetComponentsInChildren order, inactive ones included. The
		// first public instance method with that name whose required parameters number at most the
		// arguments given, and whose total parameters number at least that many, is invoked. That
		// component is passed so Component-typed arguments are resolved below it.
		foreach (var component in Find(objectName).GetComponentsInChildren<Component>(true))
		{
			var method = component.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
				.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Count(p => !p.IsOptional) <= args.Length && m.GetParameters().Length >= args.Length);
			if (method != null)
			{
				Print(method.Invoke(component, Convert(method, args, component)), method);
				return;
			}
		}
		throw new ArgumentException("no public method " + methodName + " on " + objectName);
	}

	private void Call(string target, string[] args)
	{
		int dot = target.LastIndexOf('.');
		// The target is split at its last dot, so "Foo.Bar" looks for type Foo by full or short
		// name in the game's assembly and then static method Bar. Only a parameter count of at
		// least the number of arguments given is required. Convert fills any missing trailing
		// parameters with their defaults or null.
		var type = typeof(UGUIRoot).Assembly.GetTypes().FirstOrDefault(t => t.FullName == target.Substring(0, dot) || t.Name == target.Substring(0, dot));
		var method = type == null ? null : type.GetMethods(BindingFlags.Static | BindingFlags.Public)
			.FirstOrDefault(m => m.Name == target.Substring(dot + 1) && m.GetParameters().Length >= args.Length);
		if (method == null)
		{
			throw new ArgumentException("no public static method " + target + " taking " + args.Length + " arguments");
		}
		Print(method.Invoke(null, Convert(method, args)), method);
	}

	private void Print(object result, MethodInfo method)
	{
		// Void methods print nothing, and a null result prints "= null".
		if (method.ReturnType != typeof(void))
		{
			__out.WriteLine("= " + (result ?? "null"));
		}
	}

	private static object[] Convert(MethodInfo method, string[] args, Component owner = null)
	{
		// Each parameter is filled in order. Past the given arguments it gets its default if
		// optional, otherwise null. Component types take the argument as an index among the
		// owner's active children of that type, so "1" for an Image parameter picks the second
		// active Image. Enums parse by name, and other values use invariant culture, so "0.5"
		// parses the same in every locale.
		return method.GetParameters().Select((p, i) => i >= args.Length ? (p.IsOptional ? p.DefaultValue : null)
			: typeof(Component).IsAssignableFrom(p.ParameterType) ? owner.GetComponentsInChildren<Component>().Where(p.ParameterType.IsInstanceOfType).ElementAt(Int(args[i]))
			: p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, args[i])
			: System.Convert.ChangeType(args[i], p.ParameterType, CultureInfo.InvariantCulture)).ToArray();
	}

	public static PuzzleCtrl Board()
	{
		// Picks the first active PuzzleCtrl that is not a MiniCtrl and has a loaded dot array.
		// First throws if no such board is showing, which fails the command.
		return SceneBuilder.roots.Where(r => r != null)
			.SelectMany(r => r.GetComponentsInChildren<PuzzleCtrl>(false))
			.First(c => !(c is MiniCtrl) && c.board.dotArray != null);
	}

	private static Vector2 ScreenOf(PuzzleCtrl ctrl, int x, int y)
	{
		Dot dot = null;
		// Scans every dot, and the last one with matching coordinates wins. If none matches,
		// reading dotObject throws, and Execute reports that.
		ctrl.board.dotArray.ForEach2D(d => { if (d.x == x && d.y == y) dot = d; });
		return dot.dotObject.cachedScreenSpacePos;
	}

	private static PointerEventData Pointer(Vector2 position)
	{
		return new PointerEventData(EventSystem.current) { position = position };
	}

	/// <summary>
	/// Presses just beside the midpoint of the string from (x1,y1) to (x2,y2), 2 pixels along its
	/// left-hand perpendicular, then drags to dot (x,y). For example, with a=(0,0) and b=(10,0),
	/// along is (1,0), the perpendicular is (0,1), and grab is (5,2). The cursor state is printed
	/// between the drag and the release.
	/// </summary>
	private void Pull(int x1, int y1, int x2, int y2, int x, int y)
	{
		var ctrl = Board();
		var trigger = ctrl.eventTrigger;
		Vector2 a = ScreenOf(ctrl, x1, y1), b = ScreenOf(ctrl, x2, y2);
		var along = (b - a).normalized;
		var grab = (a + b) * 0.5f + new Vector2(-along.y, along.x) * 2f;
		// The drop point is the target dot's screen position moved by minus CURSOR_Y_OFFSET on y.
		var drop = ScreenOf(ctrl, x, y).AddY(-Constants.PlayScene.CURSOR_Y_OFFSET);
		trigger.OnPointerDown(Pointer(grab));
		Engine.Frame();
		trigger.OnDrag(Pointer(drop));
		Engine.Frame();
		var cursor = ctrl.cursor;
		__out.WriteLine("  drag: " + (cursor.dragStartedLine != null ? "string " + Name(cursor.dragStartedLine) : "no string")
			+ (cursor.focusedDot != null ? " onto (" + cursor.focusedDot + ")" : "")
			+ (cursor.objXMark1.activeSelf ? " X1" : "") + (cursor.objXMark2.activeSelf ? " X2" : ""));
		trigger.OnPointerUp(Pointer(drop));
		// This is read right after the release and before any frame runs, so it shows whether a
		// return tween has started.
		if (cursor.objTweenParent.activeSelf)
		{
			__out.WriteLine("  springs back");
		}
		// A second of frames lets animations settle before the resulting strings are listed.
		Engine.Run(1f);
		__out.WriteLine("  " + Strings(ctrl));
	}

	/// <summary>
	/// Presses on one dot, keeps it down for the given seconds of frames, releases, then runs half
	/// a second more.
	/// </summary>
	private void Hold(int x, int y, float seconds)
	{
		var ctrl = Board();
		var at = ScreenOf(ctrl, x, y);
		ctrl.eventTrigger.OnPointerDown(Pointer(at));
		Engine.Run(seconds);
		ctrl.eventTrigger.OnPointerUp(Pointer(at));
		Engine.Run(0.5f);
	}

	/// <summary>
	/// Prints the current scene and active popups. For each of them it prints the non-empty active
	/// text labels and the active "obj" transforms that are not inside a RecycledPrefab or the
	/// Cursor. It then adds mini-board sizes, the main board with its strings, and where the hint
	/// pointer is when the hint is shown.
	/// </summary>
	private void Show()
	{
		var scene = UGUIViewController.currentHandler;
		__out.WriteLine("scene: " + (scene != null ? scene.name : "none"));
		var views = new List<Component>();
		if (scene != null)
		{
			views.Add(scene);
		}
		var popups = SceneBuilder.roots.Where(r => r != null).SelectMany(r => r.GetComponentsInChildren<UGUIPopup>(false)).ToList();
		__out.WriteLine("popups: " + string.Join(", ", popups.Select(p => p.name)));
		views.AddRange(popups);
		foreach (var view in views)
		{
			foreach (var label in view.GetComponentsInChildren<TextMeshProUGUI>(false).Where(l => !string.IsNullOrEmpty(l.text)))
			{
				__out.WriteLine("  " + view.name + "." + Owner(label.transform, view.transform) + label.name + ": " + label.text.Replace("\n", " "));
			}
			var marks = view.GetComponentsInChildren<Transform>(false).Where(t => t.name.StartsWith("obj") && t.GetComponentInParent<RecycledPrefab>() == null && t.GetComponentInParent<Cursor>() == null).Select(t => Owner(t, view.transform) + t.name).ToList();
			if (marks.Count > 0)
			{
				__out.WriteLine("  " + view.name + " shows " + string.Join(" ", marks));
			}
		}
		var minis = SceneBuilder.roots.Where(r => r != null).SelectMany(r => r.GetComponentsInChildren<MiniCtrl>(false)).Where(c => c.board.dotArray != null).ToList();
		if (minis.Count > 0)
		{
			// Sizes print the array's second dimension first, then its first.
			__out.WriteLine("mini boards: " + string.Join(", ", minis.Select(c => c.transform.parent.name + " " + c.board.dotArray.GetLength(1) + "x" + c.board.dotArray.GetLength(0) + " strings " + c.board.allLineList.Count)));
		}
		var ctrl = SceneBuilder.roots.Where(r => r != null).SelectMany(r => r.GetComponentsInChildren<PuzzleCtrl>(false)).FirstOrDefault(c => !(c is MiniCtrl) && c.board.dotArray != null);
		if (ctrl != null)
		{
			__out.WriteLine("board: " + ctrl.board.dotArray.GetLength(1) + "x" + ctrl.board.dotArray.GetLength(0) + " scale " + ctrl.transform.localScale.x.ToString("0.##", CultureInfo.InvariantCulture) + " " + Strings(ctrl));
			var play = ctrl.GetComponentInParent<PlaySceneHandler>();
			if (play != null && play.objHintParent.activeInHierarchy)
			{
				var pointer = play.HintPointer.transform.position;
				__out.WriteLine("hint pointer: " + Where(ctrl, ctrl.sceneCamera.WorldToScreenPoint(pointer)));
			}
		}
	}

	/// <summary>
	/// Walks up from the parent toward the view. The first ancestor whose name ends in a digit,
	/// such as a renamed clone Item0, becomes a prefix "Item0.", which tells apart labels in
	/// repeated items. Without such an ancestor the prefix is empty.
	/// </summary>
	private static string Owner(Transform tfm, Transform view)
	{
		for (var t = tfm.parent; t != view; t = t.parent)
		{
			if (char.IsDigit(t.name[t.name.Length - 1]))
			{
				return t.name + ".";
			}
		}
		return "";
	}

	private static string Where(PuzzleCtrl ctrl, Vector2 at)
	{
		// The tolerance is 0.35 of PUZZLE_METER. A nearby dot is preferred over a nearby string
		// midpoint.
		float limit = Constants.PlayScene.PUZZLE_METER * 0.35f;
		Dot near = PuzzleCtrl.FindNearestDot(ctrl.board, at, limit);
		Line middle = ctrl.board.allLineList.FirstOrDefault(l => Vector2.Distance((l.dot1.dotObject.cachedScreenSpacePos + l.dot2.dotObject.cachedScreenSpacePos) * 0.5f, at) < limit);
		if (near != null || middle != null)
		{
			return near != null ? "near dot (" + near + ")" : "near the middle of string " + Name(middle);
		}
		var dots = new List<Dot>();
		ctrl.board.dotArray.ForEach2D(dots.Add);
		// Otherwise every pair of a string midpoint a and a dot b is tested. at is projected onto
		// segment a-b, with t clamped to 0..1, and the pair counts when the projection lies within
		// 2 pixels. For example, a=(0,0), b=(10,0) and at=(4,1) give t=0.4 and a distance of 1, so
		// it matches. If nothing matches, the raw screen position is printed.
		var way = (from l in ctrl.board.allLineList
			from d in dots
			let a = (Vector2)(l.dot1.dotObject.cachedScreenSpacePos + l.dot2.dotObject.cachedScreenSpacePos) * 0.5f
			let b = (Vector2)d.dotObject.cachedScreenSpacePos
			let t = Mathf.Clamp01(Vector2.Dot(at - a, b - a) / (b - a).sqrMagnitude)
			where Vector2.Distance(a + (b - a) * t, at) < 2f
			select "on the way from the middle of string " + Name(l) + " to dot (" + d + ")").FirstOrDefault();
		return way ?? "at " + at;
	}

	private static string Name(Line line)
	{
		return "(" + line.dot1 + ")-(" + line.dot2 + ")";
	}

	private static string Strings(PuzzleCtrl ctrl)
	{
		return "strings " + string.Join(" ", ctrl.board.allLineList.Select(Name));
	}

	private static float Float(string s)
	{
		return float.Parse(s, CultureInfo.InvariantCulture);
	}

	private static int Int(string s)
	{
		return int.Parse(s, CultureInfo.InvariantCulture);
	}
}
