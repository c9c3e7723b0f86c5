using UnityEngine;

namespace PrileLin
{
	/// <summary>Hit tests in screen pixels (origin top left).</summary>
	public static class Colision
	{
		/// <summary>True when the point lies in the rectangle (left/top edges in, right/bottom out).</summary>
		public static bool CollisionPointRect(Vector2 pos, Rect rect)
		{
			return rect.Contains(pos);
		}
	}
}
