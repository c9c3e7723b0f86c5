using UnityEngine;

namespace PrileLin
{
	/// <summary>
	/// The fingers on the screen, read once a frame from UnityEngine.Input (NAUtil.Proc calls Update
	/// at the end of each frame, so the next frame's scene sees them). Positions are screen pixels
	/// with the origin at the top left; a finger that has gone keeps its last position.
	/// </summary>
	public static class NATouch
	{
		const int MAX = 5;

		static byte[] s_action = new byte[MAX];
		static Vector2[] s_pos = new Vector2[MAX];

		public static void Initialize()
		{
			s_action = new byte[MAX];
			s_pos = new Vector2[MAX];
		}

		/// <summary>Reads this frame's touches.</summary>
		public static void Update()
		{
			Touch[] touches = Input.touches;
			for (int i = 0; i < MAX; i++)
			{
				if (i >= touches.Length)
				{
					s_action[i] = (byte)TouchState.NONE;
					continue;
				}
				s_pos[i] = new Vector2(touches[i].position.x, Screen.height - touches[i].position.y);
				switch (touches[i].phase)
				{
					case TouchPhase.Began:
						s_action[i] = (byte)TouchState.PRESS;
						break;
					case TouchPhase.Moved:
						s_action[i] = (byte)TouchState.MOVE;
						break;
					case TouchPhase.Stationary:
						s_action[i] = (byte)TouchState.HOLD;
						break;
					default:
						s_action[i] = (byte)TouchState.RELEASE;
						break;
				}
			}
		}

		/// <summary>The action of finger no (a TouchState value).</summary>
		public static byte GetAction(int no)
		{
			return s_action[no];
		}

		public static Vector2 GetPos(int no)
		{
			return s_pos[no];
		}
	}
}
