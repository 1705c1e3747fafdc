/*
 * List helpers read, or remove and return, the final element, and throw on an empty list;
 * FlattenedXZ zeroes y.
 */
using System.Collections.Generic;
using UnityEngine;

public static class HotExtensions
{
	public static T Last<T>(this List<T> list)
	{
		return list[list.Count-1];		
	}
	
	public static T Pop<T>(this List<T> list)
	{
		T obj = list[list.Count-1];
		list.RemoveAt(list.Count-1);
		
		return obj;
	}

	public static Vector3 FlattenedXZ(this Vector3 vec)
	{
		return new Vector3(vec.x, 0f, vec.z);
	}
}
