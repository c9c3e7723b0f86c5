/*
 * Runs the screen shown after a story script ends, then hands off to the next scene. Loading
 * happens in four stages that IsDone polls: the reward dialog; story limits and save records from
 * the story master; the layout; and the background and caption textures. After Init, Proc calls
 * the per-frame step held in m_mainFunc. The steps run fade in, a hold, mission reward dialogs,
 * then either the save dialog or a trial-read server call, an optional new-memory dialog, fade out
 * and the scene change. The shared GameState play data is advanced once in FadeInWait, so later
 * steps read the next episode's No, Part and Branch.
 */
using UnityEngine;
using System;
using PrileLin;
using System.Collections.Generic;
using System.Text;

namespace MilaLia {
    public class ScriptResult : Scene
	{
        /// <summary>
        /// Values compared with the play data's state field: -1 means the story continues, and 100
        /// and above are ending kinds. An ending keeps the screen up for 3 seconds and hides the
        /// part caption.
        /// </summary>
        private enum TypeEnd
        {

            Continued = -1,
            LoveEnd1 = 		100,
            LoveEnd2 = 		101,
            BadEnd1 = 		102,
            BadEnd2 = 		103,
            BadEnd3 = 		104,
            NormalEnd = 	105,
            LoveEnd3 = 		106,
            LoveEnd4 = 		107,

        };

        /// <summary>
        /// Result-screen layout; its bg_str_se and txt_str meshes receive the two textures loaded
        /// by LoadMaterial.
        /// </summary>
        private NALayOut m_layout;

        /// <summary>
        /// Holds exactly two textures, added in order: background at index 0, caption at index 1.
        /// Init selects them by these indexes.
        /// </summary>
        private NAFileMng m_file;

        /// <summary>
        /// Set by LoadMaterial, and reset later from play state: -1 to continue, 100 or more for an
        /// ending. It stays 0 when LoadMaterial takes a branch that doesn't assign it, so the part
        /// caption still shows and there is no hold.
        /// </summary>
        private int m_type;

		private RewardDialog m_rewardDialog;

		private SaveDialog m_save;

		private float m_time;

        /// <summary>
        /// Label number of the story entry from the master; FadeInWait checks it against 3.
        /// </summary>
        private int m_label = 0;
       
        /// <summary>
        /// The defaults are overwritten in Load stage 1 with the entry's chapter count and part
        /// count.
        /// </summary>
        private int m_maxStory = 10;

        private int m_maxPart = 2;

        private bool m_bFinalPart = false;

        /// <summary>
        /// Chapter and part of the episode just played, kept as text before FadeInWait advances the
        /// play data. Reward needs them for repeated mission lookups.
        /// </summary>
        private string m_chapNo = string.Empty;

        private string m_partNo = string.Empty;

        /// <summary>
        /// Missions already opened on this screen, passed to the lookup in Reward.
        /// </summary>
        private List<int> m_missionList;

		private GachaInfo m_gachaInfo;

		private bool m_bFromResult;

		private NATextMesh m_chapterTextMesh;

		private DateTime m_startTime;

        private StoryMst m_master;

		/// <summary>
		/// Branch whose memory was first recorded during loading, or -1 when none was. FadeOut uses
		/// it to show the memory-get dialog.
		/// </summary>
		private int m_nAddMemoryBranch = -1;

		/// <summary>
		/// Next index into the trial-read mission list; each reward dialog opened from that list
		/// increments it.
		/// </summary>
		private int m_rewardCount = 0;

        


		/// <summary>
		/// Only stores the inputs; resources are created later by the staged Load calls. gachaInfo
		/// and bFromResult are passed on to the next ScriptStart or decide the gacha scene at the
		/// end.
		/// </summary>
		public ScriptResult( SceneMng scene, GachaInfo gachaInfo, bool bFromResult ) {


            m_scene = scene;
            m_gachaInfo = gachaInfo;
            m_missionList = new List<int>();
            m_bFromResult = bFromResult;
		}

        /// <summary>
        /// Starts one loading stage; IsDone with the same count reports when that stage has
        /// finished.
        /// </summary>
        public override void Load(byte count)
        {
			switch(count)
			{
                case 0:
                    m_rewardDialog = new RewardDialog(ref m_scene);
                    m_rewardDialog.Load(0);

                    break;
                case 1:

                    // Finds the first master entry whose story type matches the label's type, then
                    // reads the counts for this label from it.
                    string label = GameState.GetScriptPlayData().label;

                    COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

                    List<StoryMst> masterList = DataBase.Inst().Master().Story();
                    m_master = null;

                    for (int i = 0; i < masterList.Count; i++)
                    {

                        if ((int)type == masterList[i].storytype)
                        {
                            m_master = masterList[i];
                            break;
                        }
                    }

                    m_maxStory = m_master.storyList[label].chaptercnt;
                    m_maxPart = m_master.storyList[label].partcnt;

                    m_label = m_master.storyList[label].label;

                    // ３話の２話
                    if (type == COMMDefine.StoryType.MainVolume && GameState.GetScriptPlayData().No == m_maxStory && m_master.storyList[label].label == 3)
                    {
                        // On the last chapter of a MainVolume story with label 3, a single part
                        // counts as the final one. Example: 10 chapters and No = 10, so Part 1
                        // already sets m_bFinalPart and finish.
                        m_maxPart = 1;
                    }


                    m_bFinalPart = false;
                    if (GameState.GetScriptPlayData().Part >= m_maxPart)
                    {
                        m_bFinalPart = true;
                    }


                    // Example with 10 chapters and 2 parts: No 10 with Part 2 gives finish; No 10
                    // with Part 1 or No 9 with Part 2 does not.
                    bool finish = GameState.GetScriptPlayData().No >= m_maxStory && m_bFinalPart;

					m_save = new SaveDialog(finish, m_master.storyList[label].label);

					// セーブチェック処理を追加
					if (type == COMMDefine.StoryType.MainVolume)
					{
						// Records are written here, during loading, before anything is shown. The
						// existence checks stop a replay from adding the same route or memory
						// twice. One ScriptMemorySave call covers both additions.
						bool bSave = false;

						if (m_bFinalPart == true && NAFileSave.Inst().isExistRoute(GameState.GetScriptPlayData().No, GameState.GetScriptPlayData().Branch) == false)
						{
							bSave = true;
							NAFileSave.Inst().addRoute(GameState.GetScriptPlayData().No, GameState.GetScriptPlayData().Branch);
						}

						if (finish == true
							&& (GameState.GetScriptPlayData().ticketType == false)
							&& (NAFileSave.Inst().isExistMemories(GameState.GetScriptPlayData().Branch) == false))
                        {
							bSave = true;
							NAFileSave.Inst().addMemories(GameState.GetScriptPlayData().Branch);
							// Remembered so FadeOut can show the memory-get dialog for this branch
							// after the save step.
							m_nAddMemoryBranch = GameState.GetScriptPlayData().Branch;
                        }

						if (bSave == true)
						{
						    NAFileSave.Inst().ScriptMemorySave(m_master.storyList[label].id);
                        }

					}

					m_save.Load(1);
                    break;
                case 2:
					m_layout = new NALayOut();
					m_layout.FileLoad("ui/str_end/story_str_end", new NAButtonFunc(OnButton), false);

                    break;
                case 3:
					LoadMaterial();
                    break;

            }
            
        }

        /// <summary>
        /// Polls the stage started by Load(count). Stages 0 to 2 call OneMoreLoad when they finish;
        /// stage 3 just returns true once the texture manager reports its end flag.
        /// </summary>
        public override bool IsDone( byte count )
        {
            switch(count)
            {
			case 0:
				if ( m_rewardDialog.IsDone(0) == true )
				{
					m_scene.OneMoreLoad();
					return true;
				}
                break;
			case 1:
		        if ( m_save.IsDone(1) == true )
		        {
			        m_scene.OneMoreLoad();
			        return true;
		        }
                break;
            case 2:
                if (m_layout.FileWait())
                {
                    m_scene.OneMoreLoad();
                    return true;
                }
                break;
            case 3:
                m_file.Proc();
                if (m_file.EndFlg())
                {
                    return true;
                }
                break;



            }
            return false;
        }
        
        public override void Init()
        {
            //リソース読み込み待ち
            if (m_scene.GetLoadCount() == 3)
            {

                // Index 0 is the background and index 1 the caption, matching the Add order in
                // LoadMaterial. This needs m_file and m_layout, which only exist after stages 2
                // and 3.
                m_file.SetSelect(0);
                m_layout.GetMesh((int)layOut_story_str_end.bg_str_se).ChangeMaterial(m_file.GetMaterial());
                m_file.SetSelect(1);
                m_layout.GetMesh((int)layOut_story_str_end.txt_str).ChangeMaterial(m_file.GetMaterial());

                if (m_chapterTextMesh == null)
                {
                    m_chapterTextMesh = new NATextMesh();
                    m_chapterTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_story_str_end.str_chapter), NATextMesh.AnchorType.CENTER_MID, false);
                }
                m_chapterTextMesh.Visible(false);

                string label = GameState.GetScriptPlayData().label;
                COMMDefine.StoryType type = NAUtil.CheckStoryType(label);

                StringBuilder builder = new StringBuilder();
                // The part caption is shown only for MainVolume when m_type isn't an ending code.
                // Example: Part 2 is drawn as "パート2".
                if (type == COMMDefine.StoryType.MainVolume && m_type < 100)
                {
                    builder.Append("パート");
                    builder.Append(GameState.GetScriptPlayData().Part.ToString());
                }
                if (builder.Length > 0)
                {
                    m_chapterTextMesh.Visible(true);
                    m_chapterTextMesh.Align(1);
                    m_chapterTextMesh.Pos(new Vector2(0.5f, 0.6f));
                    m_chapterTextMesh.Draw(builder.ToString());
                    m_chapterTextMesh.FontSize(20);
                    m_chapterTextMesh.ColorChange(new Color(0.455f, 0.463f, 0.475f));
                }

				m_rewardDialog.Init();

                // Starts the frame loop; before this, m_mainFunc is null and Proc does nothing.
                m_mainFunc = new CommonFunc( FadeIn );
            }
        }

        /// <summary>
        /// Each resource is released only if it was created, so this is safe to call after a
        /// partial load.
        /// </summary>
        public override void Release()
        {
            if (m_rewardDialog != null)
            {
				m_rewardDialog.Release();
				m_rewardDialog = null;
            }

			if ( m_save != null )
			{
				m_save.Release();
				m_save = null;
			}

			if ( m_file != null )
			{
				m_file.Release();
				m_file = null;
			}

            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }

			if ( m_missionList != null )
			{
				m_missionList.Clear();
				m_missionList = null;
			}

            if (m_chapterTextMesh != null)
            {
                m_chapterTextMesh.Release();
                m_chapterTextMesh = null;
            }
		}

        /// <summary>
        /// Chooses the background and caption textures from the story type and progress, then
        /// queues both for loading. The texture manager is polled in IsDone stage 3.
        /// </summary>
        void LoadMaterial()
        {
			string label = GameState.GetScriptPlayData().label;

            NADebug.Log("label:" + label);

            string texturePath = "Texture/start_end/";

			COMMDefine.StoryType type = NAUtil.CheckStoryType(label);

            m_file = new NAFileMng();

            string bgFileName = string.Empty;
            string txtFileName = string.Empty;


            int maxStory = m_maxStory;
            int maxPart = m_maxPart;


            if (type == COMMDefine.StoryType.Prologue)
            {
                bgFileName = "bg_startend";
				txtFileName = "txt_str_next";
            }
            else if ( type == COMMDefine.StoryType.Epilogue || type == COMMDefine.StoryType.Sequel )
            {
				// Epilogue and Sequel show the "end" caption on the last chapter and the "next"
				// caption before it.
				if ( GameState.GetScriptPlayData().No >= maxStory )
				{
					bgFileName = "bg_startend";
					txtFileName = "txt_str_end";
				}
				else
				{
					bgFileName = "bg_startend";
                    txtFileName = "txt_str_next";
				}
            }
            else
            {
                if (maxStory == 1)
                {
                    bgFileName = "bg_startend";
                    txtFileName = "txt_str_end";
                    // A one-chapter Mini story with label 1 or 2 still shows the "next" caption.
                    if (type == COMMDefine.StoryType.Mini)
                    {
                        if (m_master.storyList[label].label == 1 || m_master.storyList[label].label == 2)
                        {
                            txtFileName = "txt_str_next";
                        }
                    }
                }
                else       //通常
                {

                    // Before the last chapter, m_type stays -1 (continued). From the last chapter
                    // on, the play state picks the ending art. Example: state 105 gives bg_end_03
                    // with txt_end_05.
                    m_type = -1;
                    if (GameState.GetScriptPlayData().No >= maxStory)
                    {
                        m_type = GameState.GetScriptPlayData().state;     //終了フラグ取得
                    }
                    
                    switch (m_type)
                    {
                        case (int)TypeEnd.Continued:
                            bgFileName = "bg_startend";
                            txtFileName = "txt_str_next";
                            break;
                        // All four love endings share one background and caption.
                        case (int)TypeEnd.LoveEnd1:
                        case (int)TypeEnd.LoveEnd2:
                        case (int)TypeEnd.LoveEnd3:
                        case (int)TypeEnd.LoveEnd4:
                            bgFileName = "bg_end_00";
                            txtFileName = "txt_end_00";
                            break;
                        case (int)TypeEnd.NormalEnd:
                            bgFileName = "bg_end_03";
                            txtFileName = "txt_end_05";
                            break;
                        case (int)TypeEnd.BadEnd1:
                            bgFileName = "bg_end_02";
                            txtFileName = "txt_end_02";
                            break;
                        case (int)TypeEnd.BadEnd2:
                            bgFileName = "bg_end_02";
                            txtFileName = "txt_end_03";
                            break;
                        case (int)TypeEnd.BadEnd3:
                            bgFileName = "bg_end_02";
                            txtFileName = "txt_end_04";
                            break;
                    }

                }
            }

            string path1 = texturePath + bgFileName;
            string path2 = texturePath + txtFileName;

            NADebug.Log("material_path_bg:" + path1);
            NADebug.Log("material_path_txt:" + path2);

            m_file.Add(path1);
            m_file.Add(path2);
            m_file.LoadStart(false,0);
        }

        /// <summary>
        /// Starts the fade and the hold timer together, so the hold is measured from the start of
        /// the fade.
        /// </summary>
        void FadeIn()
        {
            m_fade.FadeIn(0,true);
            m_mainFunc = new CommonFunc( FadeInWait );
			m_startTime = DateTime.Now;
        }

        void FadeInWait()
        {
            // EndFlg is true while the fade runs, so this runs once the fade is over, and keeps
            // polling until the hold time has passed.
            if( m_fade.EndFlg() == false )
            {
				// The hold is 0 seconds normally and 3 seconds for endings (m_type 100 or more),
				// compared against the seconds part of the elapsed time.
				DateTime stopTime = DateTime.Now;
				TimeSpan ts = stopTime - m_startTime;

				int time = 0;
				if( m_type >= 100 )
				{
					time = 3;
				}

                if (ts.Seconds >= time)
                {
                    string chapter = string.Empty;
                    string part = string.Empty;

                    NADebug.Log("script_num:" + GameState.GetScriptPlayData().No);
                    NADebug.Log("script_max:" + m_maxStory);

                    COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

                    if( GameState.GetScriptPlayData().No >= m_maxStory &&
                        GameState.GetScriptPlayData().Part >= m_maxPart &&
                        m_maxStory != 1 &&
                        type == COMMDefine.StoryType.MainVolume &&
                        m_label == 3)
                    {
                        // For the finished final part of label 3 in a multi-chapter MainVolume
                        // story, the mission lookup uses the ending state as the chapter instead
                        // of No.
                        chapter = GameState.GetScriptPlayData().state.ToString();
                        part = GameState.GetScriptPlayData().Part.ToString();
                    }
                    else
                    {
                        chapter = GameState.GetScriptPlayData().No.ToString();
                        part = GameState.GetScriptPlayData().Part.ToString();
                    }

                    NADebug.Log("lavel:" + GameState.GetScriptPlayData().label);
                    NADebug.Log("capNo:" + chapter);

                    int mission = -1;
				// Replays from the memories screen never look up missions, so they go straight to
				// the save or wait step.
				if (GameState.GetScriptPlayData().fromMemories == false)
				{
					mission = UIUtil.GetStoryMissionID(GameState.GetScriptPlayData().label, chapter, part, null);		//ミッションを取得
				}

                    // Saved before the play data is advanced below, so Reward can repeat the
                    // lookup for the episode that just ended.
                    m_chapNo = GameState.GetScriptPlayData().No.ToString();
                    m_partNo = GameState.GetScriptPlayData().Part.ToString();

                    if (GameState.GetScriptPlayData().No == 0)
                    {
                        GameState.GetScriptPlayData().No = 1;
                    }

                    //ストーリーのパート１、３話の1以外（end以外）進める処理
                    if (m_bFinalPart == true && (type != COMMDefine.StoryType.MainVolume || GameState.GetScriptPlayData().No == m_maxStory))
                    {
                        // On a final part, outside MainVolume or on its last chapter, go to the
                        // next chapter's part 1. Example: No 3, final part, gives No 4 and Part 1.
                        // Otherwise take the precomputed next position and clear the ending state.
                        GameState.GetScriptPlayData().No++;
                        GameState.GetScriptPlayData().Part = 1;
                        GameState.GetScriptPlayData().Branch = GameState.GetScriptPlayData().NextBranch;
                    }
                    else
                    {
                        GameState.GetScriptPlayData().No = GameState.GetScriptPlayData().NextNo;
                        GameState.GetScriptPlayData().Part = GameState.GetScriptPlayData().NextPart;
                        GameState.GetScriptPlayData().Branch = GameState.GetScriptPlayData().NextBranch;
                        GameState.GetScriptPlayData().state = -1;

				    }

                    if (mission != -1)
                    {
                        m_missionList.Add(mission);
                        // The second argument depends only on whether the mission id equals 1003.
                        m_rewardDialog.Open(mission, (mission != 1003));
                        m_mainFunc = new CommonFunc(Reward);
                    }
                    else
                    {
                        COMMDefine.StoryType storyType = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);


                        if (storyType != COMMDefine.StoryType.Prologue)
                        {
                            // Uses the already advanced No. Example: an ending state of 100 gives
                            // Branch 2 and 101 gives Branch 1, selecting the script variant in
                            // FadeOutWait.
                            if (GameState.GetScriptPlayData().No == m_maxStory)        // 最終話の場合、終了フラグによって読み込むファイルが変わる。
                            {
                                m_type = GameState.GetScriptPlayData().state;     //終了フラグ取得
                                if (m_type >= 0)     //ラブエンドの場合
                                {
								    GameState.GetScriptPlayData().Branch = (byte)(2 - (m_type - (int)TypeEnd.LoveEnd1));
                                }
                            }
                        }
                        NADebug.Log("script_num:" + GameState.GetScriptPlayData().No);
                        NADebug.Log("script_max:" + m_maxStory);

						// Only a MainVolume story played outside the memories screen offers the
						// save dialog; every other case waits about 2 seconds and fades out.
						if ( GameState.GetScriptPlayData().fromMemories == false && type == COMMDefine.StoryType.MainVolume )
						{
							m_save.Open();
							m_mainFunc = new CommonFunc(Save);
						}
						else
						{
							m_mainFunc = new CommonFunc(Wait);
						}

                    }
                }

            }
        }

		/// <summary>
		/// Each Yes looks up one more mission for the same finished episode, passing the missions
		/// already shown. Reward keeps running until the lookup returns -1; then the dialog closes
		/// and the flow moves to save or fade out.
		/// </summary>
		public void Reward()
		{
			m_rewardDialog.Proc();

			if( m_rewardDialog.Result == DialogBase.emResult.Yes )
			{
                string chapter = string.Empty;
                string part = string.Empty;
                COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

                // Rebuilds the chapter key from the saved pre-advance number. Past the last
                // chapter of a multi-chapter MainVolume story, it uses the ending state, as
                // FadeInWait does.
                if (int.Parse(m_chapNo) >= m_maxStory && m_maxStory != 1 && type == COMMDefine.StoryType.MainVolume)
                {
                    chapter = GameState.GetScriptPlayData().state.ToString();
                    part = m_partNo;
                }
                else
                {
                    chapter = m_chapNo;
                    part = m_partNo;
                }

                NADebug.Log("lavel:" + GameState.GetScriptPlayData().label);
                NADebug.Log("capNo:" + chapter);

                //次のミッションを調べる
                int mission = UIUtil.GetStoryMissionID(GameState.GetScriptPlayData().label, chapter, part, m_missionList);		//ミッションを取得

                if (mission != -1)
                {
                    m_missionList.Add(mission);
                    m_rewardDialog.Open(mission, (mission != 1003));
                    m_mainFunc = new CommonFunc(Reward);
                }
                else
                {
                    COMMDefine.StoryType storyType = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

                    m_rewardDialog.Close();

				    if (GameState.GetScriptPlayData().fromMemories == false && type == COMMDefine.StoryType.MainVolume)
				    {
					    m_save.Open();
					    m_mainFunc = new CommonFunc(Save);
				    }
				    else
				    {
					    m_mainFunc = new CommonFunc(FadeOut);
				    }
                }


			}
		}

		/// <summary>
		/// Only a Yes result moves on; any other result keeps the dialog processing every frame.
		/// </summary>
		public void Save()
		{
			m_save.Proc();

			if ( m_save.Result == DialogBase.emResult.Yes )
			{

				m_save.Close();

				m_mainFunc = new CommonFunc( FadeOut );
			}
		}

        /// <summary>
        /// Decides what happens between the dialogs and the scene change. A newly recorded memory
        /// is shown first. A finished prologue fades out. A MainVolume trial read reports to the
        /// server. Everything else fades out.
        /// </summary>
        void FadeOut()
        {
			COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

			if (GameState.GetScriptPlayData().fromMemories == false && m_nAddMemoryBranch >= 0)
            {
                // After this dialog the flow goes through FadeOut2, not back here.
                // m_nAddMemoryBranch is never reset, so re-entering FadeOut would open the dialog
                // again.
                m_rewardDialog.Open(type, m_master.storyList[GameState.GetScriptPlayData().label], m_nAddMemoryBranch);

				m_mainFunc = new CommonFunc(waitMemoryGetDialog);
                return;
            }


			if ( type == COMMDefine.StoryType.Prologue && GameState.GetScriptPlayData().No > m_maxStory && m_bFinalPart == true )
			{
				m_fade.FadeOut(0);
				m_mainFunc = new CommonFunc( FadeOutWait );
			}
            //前のシーンがギャラリーか初回以外だったらそのまま終了
			else if ( GameState.GetScriptPlayData().fromMemories == false
					 && type == COMMDefine.StoryType.MainVolume
					 && GameState.GetScriptPlayData().ticketType == true )
			{
				// The count is decremented once here and never goes below zero. The retry in
				// errorDialogWait resends the already reduced count without decrementing it again.
				if ( DataBase.Inst().User().User().tryalcnt > 0 )
				{
					DataBase.Inst().User().User().tryalcnt--;
				}

				DataBase.Inst().TrialRead().Command( GameState.GetScriptPlayData().label ,(int)GameState.GetScriptPlayData().No ,(int)GameState.GetScriptPlayData().Part ,DataBase.Inst().User().User().tryalcnt);
				DataBase.Inst().Access( DataBase.Type.TrialRead, true );
				m_mainFunc = new CommonFunc( waitCommunicate );
			}
            else
            {
                m_fade.FadeOut(0);
                m_mainFunc = new CommonFunc(FadeOutWait);
            }
        }

        /// <summary>
        /// Fades out without FadeOut's memory and trial checks; used after those steps have already
        /// run.
        /// </summary>
        void FadeOut2()
        {
            m_fade.FadeOut(0);
            m_mainFunc = new CommonFunc(FadeOutWait);
        }

        /// <summary>
        /// シーンの整理
        /// </summary>
        void FadeOutWait()
        {
			// Chooses the next scene. The memories screen returns there. A finished prologue sets
			// tutorialflg from 0 to 2 and opens the MainVolume story list. The remaining branches
			// also build the next script file name below.
			COMMDefine.StoryType type = NAUtil.CheckStoryType(GameState.GetScriptPlayData().label);

			if ( GameState.GetScriptPlayData().fromMemories == true )
			{
				StoryInfo story = DataBase.Inst().StoryInfo().StoryInfo(GameState.GetScriptPlayData().label);
 				m_scene.ChangeScene( new SceneMemories( m_scene, type, (COMMDefine.StoryPurchase)story.possessiontype, GameState.GetScriptPlayData().label ) );
			}
			else if ( type == COMMDefine.StoryType.Prologue && GameState.GetScriptPlayData().No > m_maxStory && m_bFinalPart == true )
            {
				if ( DataBase.Inst().User().User().tutorialflg == 0 )
				{
					DataBase.Inst().User().User().tutorialflg = 2;
				}

				m_scene.ChangeScene( new SceneSelectStory( m_scene, COMMDefine.StoryType.MainVolume, false ) );
            }
			else
			{
				if ( type == COMMDefine.StoryType.MainVolume && GameState.GetScriptPlayData().ticketType == true )
	            {
					StoryInfo story = DataBase.Inst().StoryInfo().StoryInfo(GameState.GetScriptPlayData().label);
					m_scene.ChangeScene( new SceneExplainStory( m_scene, type, (COMMDefine.StoryPurchase)story.possessiontype, GameState.GetScriptPlayData().label ) );
	            }
				else if ( GameState.GetScriptPlayData().No > m_maxStory && m_bFinalPart == true )
				{
					// After the last chapter, No is set back to the last chapter index (maxStory -
					// 1) and Branch to 0 before leaving for a selection or gacha scene.
					GameState.GetScriptPlayData().No = (byte)(m_maxStory - 1);
					GameState.GetScriptPlayData().Branch = 0;

					if ( ( type == COMMDefine.StoryType.Mini
						|| type == COMMDefine.StoryType.Sample )
						&& m_gachaInfo != null )
					{
						// Mini and Sample stories started from a gacha return to the gacha result
						// when they came from it; otherwise they return to the mini collection
						// screen.
						if (m_bFromResult)
						{
							m_scene.ChangeScene(new SceneGachaResult(m_scene, m_gachaInfo.id, true, 2, m_gachaInfo));
						}
						else
						{
							m_scene.ChangeScene(new SceneGacha_minicolle(m_scene, m_gachaInfo));
						}
					}
					else
					{
						// The final flag is true only for MainVolume and Extra.
						m_scene.ChangeScene(new SceneSelectStory(m_scene, type, ((type == COMMDefine.StoryType.MainVolume) || (type == COMMDefine.StoryType.Extra))?true:false));
					}

				}
				else
				{
	                //ラブエンド・バットエンドの処理
	                if (GameState.GetScriptPlayData().No == m_maxStory)        // 最終話の場合、終了フラグによって読み込むファイルが変わる。
	                {
	                    // Same ending-to-branch mapping as FadeInWait, repeated because the
	                    // mission path reaches here without running it.
	                    m_type = GameState.GetScriptPlayData().state;     //終了フラグ取得

	                    if (m_type >= 0)     //ラブエンドの場合
	                    {
						    GameState.GetScriptPlayData().Branch = (byte)(2 - (m_type - (int)TypeEnd.LoveEnd1));
	                    }


	                }

	                m_scene.ChangeScene(new ScriptStart(m_scene, m_gachaInfo, m_bFromResult));
				}

				NADebug.Log("ScriptChara_Len:" + COMMDefine.ScriptChara.Length);
				NADebug.Log("Heroine:" + GameState.GetScriptPlayData().Heroine);

				NADebug.Log("ScriptKind:_Len" + COMMDefine.ScriptKind.Length);
				NADebug.Log("Kind:" + GameState.GetScriptPlayData().Kind);

				NADebug.Log("ScriptType_Len:" + GameState.GetScriptPlayData().Branch);

	            string scriptName = string.Empty;

	            // Builds "chara/kind/charakind_NN[_PP]" plus the branch suffix. Example: No 3 with
	            // Part 2 gives "_03_02", and Part 0 drops the part to give "_03". Heroine, Kind
	            // and Branch index the name arrays directly.
	            scriptName = COMMDefine.ScriptChara[GameState.GetScriptPlayData().Heroine] + "/";
	            scriptName += COMMDefine.ScriptKind[GameState.GetScriptPlayData().Kind] + "/";
	            scriptName += COMMDefine.ScriptChara[GameState.GetScriptPlayData().Heroine] + COMMDefine.ScriptKind[GameState.GetScriptPlayData().Kind] + "_" + GameState.GetScriptPlayData().No.ToString("D2") + ((GameState.GetScriptPlayData().Part == 0) ? string.Empty : ("_" + GameState.GetScriptPlayData().Part.ToString("D2"))) + COMMDefine.ScriptType[GameState.GetScriptPlayData().Branch];

				GameState.ScriptFile( scriptName );
			}
		}
		
		/// <summary>
		/// Polls the trial-read request started in FadeOut or errorDialogWait. On success, the
		/// returned missions are shown one at a time from index m_rewardCount, then the reply is
		/// released and the flow fades out. On failure, an OK dialog offers a retry.
		/// </summary>
		void waitCommunicate()
		{
			if ( DataBase.Inst().IsDone(true) == true )
			{
				if ( DataBase.Inst().ErrorCode() == 0 )
				{
					List<int> mission = DataBase.Inst().TrialRead().missionIDList;

					if ( mission != null )
					{
						for (int i = 0; i < mission.Count; i++)
						{
                            NADebug.Log("mission:" + mission[i]);
						}

						if ( mission.Count > 0 )
						{
                            // m_rewardCount is 0 here, so the first mission is shown and the index
                            // moves on to the next one.
                            m_rewardDialog.Open(mission[m_rewardCount], false);
							m_mainFunc = new CommonFunc(waitRewardDialog);
							m_rewardCount++;
							return;
						}
					}

					DataBase.Inst().TrialRead().Release();
					m_mainFunc = new CommonFunc(FadeOut2);
				}
				else
				{
					DataBase.Inst().SetErrorType(DataBase.ErrorType.DisplayOnly);
					CommonDialog.Inst().Open( CommonDialog.emType.OK, CommonDialog.emSize.Large );
					CommonDialog.Inst().SetTextDirect( "エラー", "通信に失敗しました。\n通信状態の良い場所で\nリトライしてください。" );
					m_mainFunc = new CommonFunc( errorDialogWait );
				}
			}
		}

		/// <summary>
		/// Advances through the trial-read missions on each Yes. Example with two missions: index 0
		/// was already shown, so Yes shows index 1 and the count becomes 2. The next Yes finds 2
		/// &lt; 2 false, releases the reply and fades out.
		/// </summary>
		void waitRewardDialog()
		{
			m_rewardDialog.Proc();

			DialogBase.emResult result = m_rewardDialog.Result;

			switch (result)
			{
			case DialogBase.emResult.Yes:

				m_rewardDialog.Close();

				List<int> mission = DataBase.Inst().TrialRead().missionIDList;


				if ( mission != null )
				{
					for (int i = 0; i < mission.Count; i++)
					{
						NADebug.Log("mission:" + mission[i]);
					}

					if ( m_rewardCount < mission.Count )
					{
						m_rewardDialog.Open(mission[m_rewardCount], false);
						m_rewardCount++;
						m_mainFunc = new CommonFunc(waitRewardDialog);
						return;
					}
				}

				DataBase.Inst().TrialRead().Release();

				m_mainFunc = new CommonFunc(FadeOut2);

				
				break;
			}
		}

		/// <summary>
		/// Any result other than None closes the memory dialog and fades out.
		/// </summary>
		void waitMemoryGetDialog()
		{
			m_rewardDialog.Proc();

			DialogBase.emResult result = m_rewardDialog.Result;

			if (result != DialogBase.emResult.None)
			{
				m_rewardDialog.Close();

				m_mainFunc = new CommonFunc(FadeOut2);
			}
		}

		/// <summary>
		/// Yes resends the same trial-read request with the current play position and count, then
		/// waits on the server again.
		/// </summary>
		void errorDialogWait()
		{
			CommonDialog.Inst().Proc();

			DialogBase.emResult result = CommonDialog.Inst().Result;

			switch (result)
			{
			case DialogBase.emResult.Yes:
				CommonDialog.Inst().Close();
				DataBase.Inst().TrialRead().Command( GameState.GetScriptPlayData().label ,(int)GameState.GetScriptPlayData().No ,(int)GameState.GetScriptPlayData().Part ,DataBase.Inst().User().User().tryalcnt );
				DataBase.Inst().Access( DataBase.Type.TrialRead, true );
				m_mainFunc = new CommonFunc( waitCommunicate );
				break;
			}
		}

		/// <summary>
		/// The hold before fade-out when there is no mission or save step. m_time starts at 0 and
		/// nothing else changes it.
		/// </summary>
		void Wait()
        {
            m_time += Time.deltaTime;

            if( m_time > 2.0f )
            {
                m_mainFunc = new CommonFunc( FadeOut );
            }
        }

        /// <summary>
        /// Runs the current step once per frame; each step moves the flow on by replacing
        /// m_mainFunc.
        /// </summary>
        public override void Proc()
        {
            if( m_mainFunc != null )
            {
                m_mainFunc();
            }
        }

        /// <summary>
        /// Given to the layout loader as its button handler; with an empty body, button presses on
        /// this screen change nothing.
        /// </summary>
        void OnButton(NAButton button)
        {
        }
    }
}
