/*
 * Wraps one NAWipe and turns fade tags into wipe calls: TagType picks a style and a direction,
 * Proc advances the wipe, and EndFlg reports when it has finished.
 */
using UnityEngine;
using PrileLin;

namespace NAScript
{
	public class ScriptFade
	{
		NAWipe	m_fade;
		byte	m_type;

		public ScriptFade()
		{
			m_fade = new NAWipe();
			m_type = 0;
		}

		public void Release()
		{
			if(m_fade!=null)
			{
				m_fade.Release();
				m_fade = null;
			}
		}

		public void Proc()
		{
			m_fade.Proc();
		}

		public bool EndFlg()
		{
			return m_fade.EndFlg();
		}

		public void TagType(int type,string text)
		{
			switch(type)
			{
			case (int)ScriptEngine.TAG_TYPE.TAG_FADEIN:
			case (int)ScriptEngine.TAG_TYPE.TAG_FADEIN_NO_RESET:
			{
				byte style = byte.Parse(text);
				byte colorNo = 0;
				// Text "1" is turned into the plain style drawn with color 1.
				if (style == 1)
				{
					// 特別な効果（薄くしていき「一様に」暗くする）
					colorNo = 1;
					style = 0;
				}
				m_fade.ColorNo(colorNo);
				m_fade.Clear();
				m_type = style;
				// The curtain style reverses the tag's direction. For example, TAG_FADEIN with
				// text "2" runs CurtainFadeOut, and TAG_FADEIN_NO_RESET with text "0" runs
				// FadeOut; every wipe lasts 30 frames.
				if ((type == (int)ScriptEngine.TAG_TYPE.TAG_FADEIN_NO_RESET && m_type != 2) ||
					(type == (int)ScriptEngine.TAG_TYPE.TAG_FADEIN && m_type == 2))
				{
					FadeOut(30);
				}
				else
				{
					FadeIn(30);
				}
				break;
			}
			default:
				break;
			}
		}

		void FadeIn(byte frame)
		{
			switch(m_type)
			{
			case 0:
				m_fade.FadeIn(frame);
				break;
			case 1:
				m_fade.PlaneFadeIn(frame);
				break;
			case 2:
				m_fade.CurtainFadeIn(frame);
				break;
			default:
				break;
			}
		}

		void FadeOut(byte frame)
		{
			switch(m_type)
			{
			case 0:
				m_fade.FadeOut(frame);
				break;
			case 1:
				m_fade.PlaneFadeOut(frame);
				break;
			case 2:
				m_fade.CurtainFadeOut(frame);
				break;
			default:
				break;
			}
		}
	}
}
