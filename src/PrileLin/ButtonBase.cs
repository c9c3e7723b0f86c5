using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// The touch rule of a button: a press that begins inside its rectangle takes it, and the
	/// release of that press inside the rectangle fires it; a release outside does nothing.
	/// </summary>
	public class ButtonBase
	{
		/// <summary>
		/// The look given with ButtonType(int): DEFAULT shows the tap look while pressed, ON keeps the
		/// tap look, NG keeps the NG (unusable) look. NAButton.Type/emType and NSDefine.button name
		/// these same numbers.
		/// </summary>
		public enum ButtonType
		{
			DEFAULT,
			ON,
			NG,
		}

		/// <summary>True while a press that began inside is held.</summary>
		protected bool m_touch;

		public bool TouchFlag()
		{
			return m_touch;
		}

		/// <summary>
		/// Runs the rule for this frame on the rectangle (screen pixels): PRESS when a press begins
		/// inside, RELEASE when the held press ends inside, otherwise NONE.
		/// </summary>
		protected TouchState TouchCheck(Rect rect)
		{
			byte action = NATouch.GetAction(0);
			bool inside = Colision.CollisionPointRect(NATouch.GetPos(0), rect);
			if (action == (byte)TouchState.PRESS)
			{
				m_touch = inside;
				return inside ? TouchState.PRESS : TouchState.NONE;
			}
			if (action == (byte)TouchState.RELEASE)
			{
				bool fire = m_touch && inside;
				m_touch = false;
				return fire ? TouchState.RELEASE : TouchState.NONE;
			}
			if (action == (byte)TouchState.NONE)
			{
				m_touch = false;
			}
			return TouchState.NONE;
		}
	}
}
