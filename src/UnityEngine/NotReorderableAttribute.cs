using System;
using UnityEngine;

// Marks an array/list field whose elements should stay in fixed index order
// instead of being reorderable in the inspector.

namespace UnityEngine
{
	/// <summary>
	/// Carries no data; it only tags a field so inspector code can detect it.
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
	public class NotReorderableAttribute : PropertyAttribute {}
}
