namespace PrileLin
{
	/// <summary>
	/// The touch actions under the names the scenes test them by; they are TouchState values, so
	/// NATouch.GetAction(n) compares with either.
	/// </summary>
	public static class TOUCH_ACTION
	{
		public const byte TOUCH_ACTION_DOWN = (byte)TouchState.PRESS;
		public const byte TOUCH_ACTION_MOVE = (byte)TouchState.MOVE;
		public const byte TOUCH_ACTION_UP = (byte)TouchState.RELEASE;
	}
}
