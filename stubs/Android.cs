/*
 * Stand-in for the Android host's Java bridge: no Java runs here. Each call is printed and kept in
 * AndroidJavaObject.calls; a call that returns an object returns one named after the call.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AndroidJavaObject {
	public static readonly List<string> calls = new List<string>();
	readonly string className;

	public AndroidJavaObject(string className, params object[] args) : this(className) {
		record("new " + className, args);
	}

	protected AndroidJavaObject(string className) {
		this.className = className;
	}

	static void record(string call, object[] args) {
		var line = call + "(" + string.Join(", ", args.Select(a => a?.ToString())) + ")";
		calls.Add(line);
		Debug.Log("Android: " + line);
	}

	static T result<T>(string what) {
		if (typeof(T) == typeof(string))
			return (T)(object)what;
		return typeof(T) == typeof(AndroidJavaObject) ? (T)(object)new AndroidJavaObject(what) : default;
	}

	public void Call(string methodName, params object[] args) => record(className + "." + methodName, args);

	public T Call<T>(string methodName, params object[] args) {
		record(className + "." + methodName, args);
		return result<T>(className + "." + methodName + "()");
	}

	public T CallStatic<T>(string methodName, params object[] args) => Call<T>(methodName, args);

	public T GetStatic<T>(string fieldName) => result<T>(className + "." + fieldName);

	public override string ToString() => className;
}

public class AndroidJavaClass : AndroidJavaObject {
	public AndroidJavaClass(string className) : base(className) {
	}
}
