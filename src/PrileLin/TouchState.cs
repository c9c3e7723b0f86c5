namespace PrileLin
{
	/// <summary>
	/// What a finger did this frame (NATouch.GetAction). TOUCH_ACTION gives the same values under
	/// its own names.
	/// </summary>
	public enum TouchState : byte
	{
		/// <summary>No finger.</summary>
		NONE,
		/// <summary>The finger went down this frame.</summary>
		PRESS,
		/// <summary>The finger is down and did not move.</summary>
		HOLD,
		/// <summary>The finger is down and moved (a drag).</summary>
		MOVE,
		/// <summary>The finger left the screen this frame.</summary>
		RELEASE,
	}
}
