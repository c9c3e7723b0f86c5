/*
 * Loading runs in two stages: stage 0 reads the shared story_str_end layout, and stage 1 picks one
 * texture name from the story type and chapter and starts loading it. Init applies that texture,
 * sets up the part text and stops the BGM. It then hands each frame to a chain of steps through
 * m_mainFunc: FadeIn, FadeInWait, Wait, FadeOut and FadeOutWait. m_bEnding is the one piece of
 * state shared between loading and Init, and the gacha info given to the constructor is passed on
 * unchanged at the end.
 */
using UnityEngine;
using PrileLin;
using System.Collections.Generic;
using System.Text;

namespace MilaLia {

    /// <summary>
    /// The title card shown before a chapter: it loads the chapter image, holds it for about 2
    /// seconds, then switches to the script scene.
    /// </summary>
    public class ScriptStart : Scene
    {
        GameObject m_parent;

        NALayOut m_layout;

        NATextMesh m_text;

        System.Type m_type;
        /// <summary>
        /// Frame time in seconds, accumulated by Wait; FadeInWait resets it so the hold counts from
        /// the end of the fade-in.
        /// </summary>
        float m_time = 0;

        NAFileMng m_file;

		GachaInfo m_gachaInfo;
		bool m_bFromResult;

		/// <summary>
		/// Set only in LoadMaterial, for the final card; it stays false for mini, sample, prologue
		/// and single-chapter stories.
		/// </summary>
		bool m_bEnding = false;

		private NATextMesh m_chapterTextMesh;

		/// <summary>
		/// Only stores the gacha context; nothing reads it until FadeOutWait.
		/// </summary>
		public ScriptStart(SceneMng scene, GachaInfo gachaInfo, bool bFromResult)
        {
            m_scene = scene;

			m_gachaInfo = gachaInfo;
			m_bFromResult = bFromResult;

        }

        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:

					m_layout = new NALayOut();
					m_layout.FileLoad("ui/str_end/story_str_end", new NAButtonFunc(OnButton), false);

                    break;
                case 1:

					LoadMaterial();
                    
                    break;
            }
        }
        /// <summary>
        /// Stage 0 calls OneMoreLoad once the layout is ready; stage 1 only returns true once the
        /// texture has finished loading.
        /// </summary>
        public override bool IsDone( byte count )
        {
            switch (count)
            {
            case 0:
                if (m_layout.FileWait())
                {
                    m_scene.OneMoreLoad();
                    return true;
                }
                break;
            case 1:
                // The file manager is given a Proc call on every poll before its end flag is
                // checked.
                m_file.Proc();
                if (m_file.EndFlg())
                {
                    return true;
                }
                break;
            }
            return false;
        }
        /// <summary>
        /// Init returns early while the load count is still 0, so it can be called again until
        /// loading has advanced.
        /// </summary>
        public override void Init()
        {
            //リソース読み込み待ち
            if (m_scene.GetLoadCount() < 1)
            {
                return;
            }

            // Index 0 is the only texture LoadMaterial added.
            m_file.SetSelect(0);
            // Only mesh 1 gets a material here; mesh 0 keeps the layout's own.
            m_layout.GetMesh((int)layOut_story_str_end.txt_str).ChangeMaterial(m_file.GetMaterial());

            if (m_chapterTextMesh == null)
            {
                m_chapterTextMesh = new NATextMesh();
                m_chapterTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_story_str_end.str_chapter), NATextMesh.AnchorType.CENTER_MID, false);
            }
            m_chapterTextMesh.Visible(false);

            string label = GameState.GetScriptPlayData().label;
            COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

            StringBuilder builder = new StringBuilder();
            if (type == COMMDefine.StoryType.MainVolume)
            {
                // Appending an empty string adds nothing, so the length check below depends on the
                // part text alone.
                builder.Append(string.Empty);
                // m_bEnding is set in LoadMaterial, which runs during loading, so the final card
                // never shows a part label.
                if (m_bEnding == false)
                {
                    builder.Append("パート");
                    builder.Append(GameState.GetScriptPlayData().Part.ToString());
                }
            }
            // The builder stays empty for every type but MainVolume, and for the final card, so
            // the chapter mesh stays hidden in those cases.
            if (builder.Length > 0)
            {
                m_chapterTextMesh.Visible(true);
                m_chapterTextMesh.Align(1);
                m_chapterTextMesh.Pos(new Vector2(0.5f, 0.6f));
                m_chapterTextMesh.Draw(builder.ToString());
                m_chapterTextMesh.FontSize(20);
                m_chapterTextMesh.ColorChange(new Color(0.455f, 0.463f, 0.475f));
            }

			// BGM停止
			CommonBGM.Inst().Stop();

            m_mainFunc = new CommonFunc(FadeIn);
        }
        public override void Release()
        {

			if ( m_layout != null )
			{
				m_layout.Release();
				m_layout = null;
			}

			if ( m_file != null )
			{
				m_file.Release();
				m_file = null;
			}

            if (m_chapterTextMesh != null)
            {
                m_chapterTextMesh.Release();
                m_chapterTextMesh = null;
            }
        }

        void FadeIn()
        {
            m_fade.FadeIn(0,true);
            m_mainFunc = new CommonFunc( FadeInWait);
        }

        void FadeInWait()
        {
            // A false end flag means the fade-in has finished, so the hold only starts after the
            // screen is fully shown.
            if (m_fade.EndFlg() == false)
			{
				m_time = 0.0f;
				m_mainFunc = new CommonFunc(Wait);
			}
        }

        void LoadMaterial()
        {
			string label = GameState.GetScriptPlayData().label;

			NADebug.Log("label:" + label);

			string texturePath = "Texture/start_end/";

			COMMDefine.StoryType type = NAUtil.CheckStoryType(label);

            m_file = new NAFileMng();

            // Example names: Mini or Sample gives txt_str_start, Prologue gives txt_str_00, and
            // chapter 3 of a multi-chapter story gives txt_str_03.
            string fileName = "txt_str_";


            if (type == COMMDefine.StoryType.Mini || type == COMMDefine.StoryType.Sample)
            {
                fileName += "start";
              
            }
            else if (type == COMMDefine.StoryType.Prologue)
            {
                fileName += "00";
            }
            else
            {
                List<StoryMst> masterList = DataBase.Inst().Master().Story();


                StoryMst master = null;

                for (int i = 0; i < masterList.Count; i++)
                {

                    // The first master of the matching type is used; if none matches, master stays
                    // null and the next lookup throws.
                    if ((int)type == masterList[i].storytype)
                    {
                        master = masterList[i];
                        break;
                    }
                }


                int maxStory = master.storyList[label].chaptercnt;

                // A single-chapter story always uses the start card, whatever No holds.
                if (maxStory == 1)
                {
                    fileName += "start";
                }
                else
                {
                    // Any No at or past chaptercnt is treated as the last chapter.
                    byte no = GameState.GetScriptPlayData().No;

                    NADebug.Log("now_chapter:" + no);
                    NADebug.Log("chaptercnt:" + maxStory);

                    //最終回かどうか判別
                    if (no >= maxStory)
                    {
						// For label 1, the last chapter uses its numbered image rather than the
						// final card.
						if ( master.storyList[label].label == 1 )
						{
							string chapter = no.ToString();
							//0をつける作業
							if (chapter.Length <= 1)
							{
								chapter = "0" + chapter;
							}
							fileName += chapter;
						}
						else
						{
							fileName += "final";
							m_bEnding = true;
						}
                    }
                    else
                    {
                        // Pads to two digits: 3 becomes "03", while 12 stays "12".
                        string chapter = no.ToString();
                        //0をつける作業
                        if (chapter.Length <= 1)
                        {
                            chapter = "0" + chapter;
                        }
                        fileName += chapter;
                    }
                }
            }


			// The path carries no extension, for example Texture/start_end/txt_str_03.
			string path = texturePath + fileName;
            NADebug.Log("material_path:" + path);
            m_file.Add(path);
            m_file.LoadStart(false, 0);
        }
        void Wait()
        {
            m_time += Time.deltaTime;

            // The scene moves on only once the frame time is strictly above 2 seconds.
            if (m_time > 2.0f)
            {
                m_mainFunc = new CommonFunc(FadeOut);
            }
        }

        void FadeOut()
        {
            // FadeOutWait runs on the next Proc call and changes scene without checking the fade's
            // end flag.
            m_fade.FadeOut(0);
            m_mainFunc = new CommonFunc(FadeOutWait);
        }

        void FadeOutWait()
        {
			// The gacha context is handed to the scene manager so the script scene can pass it
			// back to ScriptResult.
			m_scene.setGachaInfo(m_gachaInfo, m_bFromResult);
			m_scene.ChangeScene( SceneMng.emSceneNo.Script );
        }

        /// <summary>
        /// m_mainFunc stays null until Init sets it, so Proc does nothing while loading.
        /// </summary>
        public override void Proc()
        {
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }

        /// <summary>
        /// The layout's button callback is empty, so taps on this screen have no effect.
        /// </summary>
        void OnButton(NAButton button)
        {
        }
    }
}
