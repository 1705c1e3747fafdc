using UnityEngine;

public static class HotFuncs
{
	/// <summary>
	/// Maps value from the in range onto the out range, clamped to the out range. The out range may
	/// run backwards, e.g. 1 down to 0.1.
	/// </summary>
	public static float LerpScale(float inMin, float inMax, float outMin, float outMax, float value)
	{
		return Mathf.Lerp(outMin, outMax, (value - inMin) / (inMax - inMin));
	}

	/// <summary>
	/// As LerpScale, eased by smoothstep so it starts and ends slowly.
	/// </summary>
	public static float SmoothLerpScale(float inMin, float inMax, float outMin, float outMax, float value)
	{
		return Mathf.Lerp(outMin, outMax, Smooth(inMin, inMax, value));
	}

	public static Vector3 SmoothLerpScale(float inMin, float inMax, Vector3 outMin, Vector3 outMax, float value)
	{
		return Vector3.Lerp(outMin, outMax, Smooth(inMin, inMax, value));
	}

	public static Quaternion SmoothLerpScale(float inMin, float inMax, Quaternion outMin, Quaternion outMax, float value)
	{
		return Quaternion.Lerp(outMin, outMax, Smooth(inMin, inMax, value));
	}

	static float Smooth(float inMin, float inMax, float value)
	{
		float t = Mathf.Clamp01((value - inMin) / (inMax - inMin));
		return t * t * (3 - 2 * t);
	}
}
