/*
 * The host's command loop: it loads the main menu and plays it from typed commands, one a line,
 * read from standard input or from the file named as the argument.
 *
 *   load <scene>                  frames <n>              (n frames of 1/60 s)
 *   call <Type>.<method> [args]   (a UI button's call: static, or on the scene's instance)
 *   show <Type>.<member>[.<member>]
 *   set <Type>.<member> <value>
 *   click <path>                  (Button, Toggle or other click handler of that object)
 *   key <KeyCode>                 (held for one frame)
 *   axis <name> <value>
 *
 * Arguments with spaces go in double quotes; a vector is "x,y,z", a Matrix4x4 its translation, a
 * pointer event its drag "dx,dy", an array "a;b", a component or GameObject the path of its object.
 * A member may be a list index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using LitJson;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

public static class Program {
	const BindingFlags all = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance | BindingFlags.FlattenHierarchy;
	static readonly Dictionary<Type, object> results = new Dictionary<Type, object>();

	public static void Main(string[] args) {
		Start(Path.Combine(Path.GetTempPath(), "racing-game-data"));
		SceneManager.LoadScene("mainmenu");
		Engine.Flush();
		var input = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
		bool echo = args.Length > 0 || Console.IsInputRedirected;
		string line;
		while ((line = input.ReadLine()) != null) {
			if (line.Trim() == "" || line.TrimStart().StartsWith("#"))
				continue;
			if (echo)
				Console.WriteLine("> " + line.Trim());
			Execute(line);
		}
		PlayerPrefs.Save();
	}

	/// <summary>The engine's part before the first scene: the save folder in place, as the engine always has it, and the scenes registered.</summary>
	public static void Start(string dataPath) {
		Application.persistentDataPath = dataPath;
		Directory.CreateDirectory(dataPath);
		Scenes.Register();
	}

	/// <summary>Runs one command line; what goes wrong is answered with one line.</summary>
	public static void Execute(string line) {
		var words = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
		try {
			switch (words[0]) {
				case "load": SceneManager.LoadScene(words[1]); break;
				case "frames": for (int i = int.Parse(words[1]); i > 0; i--) Engine.Step(); break;
				case "key": Input.PressKey(Enum.Parse<KeyCode>(words[1], true)); Engine.Step(); break;
				case "axis": Input.SetAxis(words[1], float.Parse(words[2], CultureInfo.InvariantCulture)); break;
				case "click": click(string.Join(" ", words.Skip(1))); break;
				case "call": call(words[1], words.Skip(2).ToArray()); break;
				case "show": Console.WriteLine(words[1] + " = " + format(resolve(words[1].Split('.')))); break;
				case "set": set(words[1], words[2]); break;
				default: Console.WriteLine("unknown command: " + words[0]); break;
			}
		} catch (Exception e) {
			Console.WriteLine("error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
		Engine.Flush();
	}

	static Type findType(string name) =>
		new[] { typeof(GameController), typeof(Engine), typeof(RiseSdk) }.Select(a => a.Assembly).Distinct()
			.SelectMany(a => a.GetTypes()).FirstOrDefault(t => t.Name == name) ?? throw new Exception("no type " + name);

	/// <summary>The object a member of this type is read on: the scene's component, or the last result.</summary>
	static object instanceOf(Type type) {
		if (typeof(Component).IsAssignableFrom(type))
			return UnityEngine.Object.FindObjectOfType(type) ?? UnityEngine.Object.FindObjectsOfType(type, true).FirstOrDefault() ?? throw new Exception("no " + type.Name + " in the scene");
		return results.TryGetValue(type, out var result) ? result : throw new Exception("no " + type.Name + " yet");
	}

	static object member(object target, Type type, string name) {
		if (int.TryParse(name, out int index) && target is IList list)
			return list[index];
		var field = type.GetField(name, all);
		if (field != null)
			return field.GetValue(field.IsStatic ? null : target ?? instanceOf(type));
		var property = type.GetProperty(name, all) ?? throw new Exception("no member " + name + " on " + type.Name);
		return property.GetValue(property.GetMethod.IsStatic ? null : target ?? instanceOf(type));
	}

	/// <summary>Follows Type.member.member to the last member's value.</summary>
	static object resolve(string[] path) {
		Type type = findType(path[0]);
		object value = null;
		for (int i = 1; i < path.Length; i++) {
			if (i > 1)
				type = (value ?? throw new Exception(path[i - 1] + " is null")).GetType();
			value = member(value, type, path[i]);
		}
		return value;
	}

	static void call(string path, string[] args) {
		var parts = path.Split('.');
		var owner = parts.Length > 2 ? resolve(parts.Take(parts.Length - 1).ToArray()) : null;
		var type = owner?.GetType() ?? findType(parts[0]);
		var method = type.GetMethods(all).FirstOrDefault(m => m.Name == parts[parts.Length - 1] && m.GetParameters().Length == args.Length && canParse(m, args))
			?? throw new Exception("no method " + parts[parts.Length - 1] + " on " + type.Name + " taking " + args.Length + " argument(s)");
		var parameters = method.GetParameters().Select((p, i) => parse(args[i], p.ParameterType)).ToArray();
		var result = method.Invoke(method.IsStatic ? null : owner ?? instanceOf(type), parameters);
		if (method.ReturnType != typeof(void)) {
			if (result != null)
				results[result.GetType()] = result;
			Console.WriteLine("= " + format(result));
		}
	}

	static bool canParse(MethodInfo method, string[] args) {
		try {
			method.GetParameters().Select((p, i) => parse(args[i], p.ParameterType)).ToList();
			return true;
		} catch (Exception) {
			return false;
		}
	}

	static void set(string path, string text) {
		var parts = path.Split('.');
		var owner = parts.Length > 2 ? resolve(parts.Take(parts.Length - 1).ToArray()) : null;
		var type = owner?.GetType() ?? findType(parts[0]);
		var name = parts[parts.Length - 1];
		var field = type.GetField(name, all);
		if (field != null) {
			field.SetValue(field.IsStatic ? null : owner ?? instanceOf(type), parse(text, field.FieldType));
			return;
		}
		var property = type.GetProperty(name, all) ?? throw new Exception("no member " + name + " on " + type.Name);
		property.SetValue(property.SetMethod.IsStatic ? null : owner ?? instanceOf(type), parse(text, property.PropertyType));
	}

	static object parse(string text, Type type) {
		if (type == typeof(string))
			return text;
		if (type.IsEnum)
			return Enum.Parse(type, text, true);
		if (type.IsPrimitive)
			return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
		if (type.IsArray) {
			var parts = text == "" ? new string[0] : text.Split(';');
			var array = Array.CreateInstance(type.GetElementType(), parts.Length);
			for (int i = 0; i < parts.Length; i++)
				array.SetValue(parse(parts[i], type.GetElementType()), i);
			return array;
		}
		if (type == typeof(GameObject))
			return GameObject.Find(text) ?? throw new Exception("no active object " + text);
		if (typeof(Component).IsAssignableFrom(type))
			return GameObject.Find(text)?.GetComponent(type) ?? throw new Exception("no " + type.Name + " on " + text);
		var numbers = new Queue<float>(text.Split(',').Select(n => float.Parse(n, CultureInfo.InvariantCulture)));
		if (type.IsAssignableFrom(typeof(PointerEventData)))
			return new PointerEventData { delta = (Vector2)fill(typeof(Vector2), numbers) };
		if (type == typeof(Matrix4x4))
			return Matrix4x4.TRS((Vector3)fill(typeof(Vector3), numbers), Quaternion.identity, Vector3.one);
		if (type.IsValueType)
			return fill(type, numbers);
		throw new Exception("cannot read a " + type.Name);
	}

	static object fill(Type type, Queue<float> numbers) {
		var value = Activator.CreateInstance(type);
		foreach (var field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			field.SetValue(value, field.FieldType == typeof(float) ? numbers.Dequeue() : fill(field.FieldType, numbers));
		return value;
	}

	static void click(string path) {
		var go = GameObject.Find(path);
		if (go == null) {
			Console.WriteLine("no active object " + path);
			return;
		}
		var handlers = go.GetComponents<IPointerClickHandler>();
		if (handlers.Length == 0)
			Console.WriteLine(path + " takes no clicks");
		foreach (var handler in handlers)
			handler.OnPointerClick(new PointerEventData());
	}

	static string format(object value) {
		switch (value) {
			case null: return "null";
			case string text: return "\"" + text + "\"";
			case UnityEngine.Object obj: return obj == null ? "null (destroyed)" : obj.ToString();
			case float number: return number.ToString("0.###", CultureInfo.InvariantCulture);
			case IEnumerable items: return "[" + string.Join(", ", items.Cast<object>().Select(format)) + "]";
		}
		var type = value.GetType();
		if (type.IsPrimitive || type.IsEnum || type.IsValueType || type.Namespace == "System")
			return value.ToString();
		try {
			return JsonMapper.ToJson(value);
		} catch (Exception) {
			return value.ToString();
		}
	}
}
