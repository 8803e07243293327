/*
 * Concatenates an array and a list into a new array, array elements first.
 */
using System.Collections.Generic;
using UnityEngine;

public class MUtil_ArrayUtils<T>
{
	public static T[] combineArrays(T[] a, List<T> b)
	{
		T[] combined = new T[a.Length + b.Count];
		a.CopyTo(combined, 0);
		b.CopyTo(combined, a.Length);
		return combined;
	}
}
