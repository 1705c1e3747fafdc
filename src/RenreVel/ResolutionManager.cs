using UnityEngine;

namespace RenreVel
{
	public static class ResolutionManager
	{
		/// <summary>
		/// Sets the one of Screen.resolutions whose height is closest to height.
		/// </summary>
		public static void SetClosestResolution(float height, bool fullscreen)
		{
			Resolution closest = Screen.resolutions[0];
			foreach(Resolution resolution in Screen.resolutions)
			{
				if(Mathf.Abs(resolution.height - height) < Mathf.Abs(closest.height - height))
				{
					closest = resolution;
				}
			}
			Screen.SetResolution(closest.width, closest.height, fullscreen);
		}
	}
}
