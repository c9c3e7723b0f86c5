using System;
using UnityEngine;

namespace PrileLin
{
	/// <summary>Screen set-up, the per-frame input step, and small helpers.</summary>
	public static class NAUtil
	{
		/// <summary>Sets up the 2D camera: orthographic, one unit a screen pixel.</summary>
		public static void Init()
		{
			Camera camera = new GameObject("Camera").AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = Screen.height / 2f;
		}

		public static void Orientation(ScreenOrientation orientation)
		{
			Screen.orientation = orientation;
		}

		/// <summary>
		/// Runs at the end of every frame: reads the touches of this frame, which the scenes handle
		/// in the next one.
		/// </summary>
		public static void Proc()
		{
			NATouch.Update();
		}

		public static int ScreenWidth()
		{
			return Screen.width;
		}

		public static int ScreenHeight()
		{
			return Screen.height;
		}

		/// <summary>The major iOS version ("iPhone OS 8.1" gives 8); 0 on other systems.</summary>
		public static int iosVer()
		{
			if (Application.platform != RuntimePlatform.IPhonePlayer)
			{
				return 0;
			}
			string os = SystemInfo.operatingSystem;
			int start = os.IndexOfAny("0123456789".ToCharArray());
			int ver = 0;
			for (int i = start; i >= 0 && i < os.Length && char.IsDigit(os[i]); i++)
			{
				ver = ver * 10 + (os[i] - '0');
			}
			return ver;
		}

		/// <summary>A random number from min up to, not including, max.</summary>
		public static int GetRandamInt(int min, int max)
		{
			return UnityEngine.Random.Range(min, max);
		}

		/// <summary>True when the bytes hold one that is not printable ASCII (a control code or above 0x7E).</summary>
		public static bool Is_PrintStr(byte[] str)
		{
			foreach (byte b in str)
			{
				if (b < 0x20 || b > 0x7E)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>The type of the master story list that holds the story id; None when none does.</summary>
		public static COMMDefine.StoryType CheckStoryType(string label)
		{
			if (label != null && DataBase.Inst().Master().Story() != null)
			{
				foreach (StoryMst mst in DataBase.Inst().Master().Story())
				{
					if (mst.storyList.ContainsKey(label))
					{
						return (COMMDefine.StoryType)mst.storytype;
					}
				}
			}
			return COMMDefine.StoryType.None;
		}

		/// <summary>Index of the character code in COMMDefine.ScriptChara; -1 when it is not there.</summary>
		public static int GetScriptCharaID(string chara)
		{
			return Array.IndexOf(COMMDefine.ScriptChara, chara);
		}

		/// <summary>Index of the kind code in COMMDefine.ScriptKind; -1 when it is not there.</summary>
		public static int GetScriptKindID(string kind)
		{
			return Array.IndexOf(COMMDefine.ScriptKind, kind);
		}

		/// <summary>The character code (also its folder name) of the index.</summary>
		public static string GetScriptCharaName(int id)
		{
			return COMMDefine.ScriptChara[id];
		}

		/// <summary>
		/// Records that the member number changed: the number now in use becomes the one later checks
		/// compare with; after a transfer the earlier number is cleared, as NAHsp does when a
		/// transfer succeeds.
		/// </summary>
		public static void setSnoUpdate(bool transfer)
		{
			GameState.SetBeforeSno(transfer ? string.Empty : NAHsp.GetMemberNo());
		}
	}
}
