using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// Game time counted in steps of 1/FPS (Application.targetFrameRate), one step a frame, so that
	/// timing does not depend on how long a frame really took.
	/// </summary>
	public static class NARealTime
	{
		static float s_time;

		/// <summary>Called once a frame, first thing.</summary>
		public static void Update()
		{
			s_time += 1f / Application.targetFrameRate;
		}
	}
}
