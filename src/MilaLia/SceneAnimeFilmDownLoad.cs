/*
 * Downloads one anime film archive while a DownLoadDialog shows progress, then moves to another
 * scene. Load and IsDone prepare the dialog. Init then asks the server for the download info of
 * m_filmID and points m_mainFunc, the state step that Proc calls each frame, at the wait for that
 * reply. From there the steps run: fade in, start the zip download, and poll it in waitDialog. On
 * OK the film version is saved and completion is reported; on cancel the download is stopped. Both
 * paths end in a fade out and change, which picks the next scene from m_changeType.
 */
namespace MilaLia
{
	using PrileLin;

	public class SceneAnimeFilmDownLoad : Scene
	{
		/// <summary>
		/// change maps each value to a scene; None and Num fall through to the menu-top default.
		/// </summary>
		private enum emChangeSceneType
		{
			None,
			AnimeFilm,
			Collection,
			GachaMini,
			Num,
		}
		private DownLoadDialog	m_downloadDialog;

		private int		 m_characterID;
		private NAFileUpData	m_fileDownload;
		private string		  m_filmID;
		
		/// <summary>
		/// Stays None unless waitDialog sets it, which sends change to the menu top.
		/// </summary>
		private emChangeSceneType m_changeType;
		private GachaInfo				  m_gachaInfo;
		private int m_currentPage;

		/// <summary>
		/// The character, film, gacha info and page are only stored here and handed unchanged to
		/// whichever scene follows.
		/// </summary>
		public SceneAnimeFilmDownLoad(SceneMng scene, int characterID, string filmID, GachaInfo gachaInfo, int page)
		{
			m_scene = scene;
			m_currentPage = page;
			m_characterID = characterID;
			m_filmID = filmID;
			m_gachaInfo = gachaInfo;
		}
	
		/// <summary>
		/// Load
		/// </summary>
		/// <param name="count">回数</param>
		public override void Load(byte count)
		{
			switch(count)
			{
				case 0:
					m_downloadDialog = new DownLoadDialog(DownLoadDialog.emType.Normal);
					m_downloadDialog.Load(0);
					break;
			}
		}
	
		public override bool IsDone(byte count)
		{
			return m_downloadDialog.IsDone(0);
		}
	
		public override void Init()
		{
			// ダウンロードクラス作成
			m_fileDownload = new NAFileUpData();

			// The same command number and film id are sent again for the completion report once
			// the player confirms.
			DataBase.Inst().GetDL().Command(3, m_filmID);
			DataBase.Inst().Access(DataBase.Type.GetDL, true);
			m_mainFunc = this.waitCommunicateGetDownLoadPath;
		}
	
		public override void Release()
		{
			if(m_downloadDialog != null)
			{
				m_downloadDialog.Release();
				m_downloadDialog = null;
			}
			if(m_fileDownload != null)
			{
				m_fileDownload.Release();
				m_fileDownload = null;
			}
		}
	
		private void FadeIn()
		{
			m_fade.FadeIn(0, true);
		
			m_mainFunc = FadeInWait;
		}
	
		private void FadeInWait()
		{
			if(!m_fade.EndFlg())
			{
				// The URL comes from the GetDL reply that was received before the fade-in started.
				string url = DataBase.Inst().GetDL().Url();

				m_fileDownload.LoadZipStart(url, false);
			
				m_mainFunc = waitDialog;
			}
		}
	
		private void Updata()
		{
			if(m_downloadDialog != null)
			{
				m_downloadDialog.Proc();
			}
		}
	
		private void FadeOut()
		{
			m_fade.FadeOut(0);
		
			m_mainFunc = FadeOutWait;
		}
	
		private void FadeOutWait()
		{
			if(!m_fade.EndFlg())
			{
				m_mainFunc = change;
			}
		}
	
		private void change()
		{
			// The dialog is closed before the scene change, whichever target is chosen.
			m_downloadDialog.Close();
			switch(m_changeType)
			{
			case emChangeSceneType.AnimeFilm:
				m_scene.ChangeScene(new SceneAnimeFilm(m_scene, m_characterID, m_filmID, m_gachaInfo, m_currentPage));
				break;
			case emChangeSceneType.Collection:
				m_scene.ChangeScene(new SceneCollectionBase(	m_scene,
															CollectionMenu.emMenuType.AnimeFilm,
															m_currentPage,
															m_characterID,
															true));
				break;
			case emChangeSceneType.GachaMini:
				m_scene.ChangeScene(new MilaLia.SceneGachaResult(m_scene, m_gachaInfo.id, true, 2, m_gachaInfo));
				break;
			default:
				m_scene.ChangeScene(new MilaLia.SceneMenuTop(m_scene));
				break;
			}
			
			// Clearing the step makes Proc do nothing more in this scene.
			m_mainFunc = null;
		}
	
		public override void Proc()
		{
			if(m_mainFunc != null)
			{
				m_mainFunc();
			}
		}
	
		void waitDialog()
		{
			// ダウンロード処理中
			m_fileDownload.Proc();
			// Progress is truncated to an int percent. The dialog's result is read after its Proc,
			// so a button press handled this frame is seen at once.
			m_downloadDialog.Proc((int)(m_fileDownload.Progress()));
			
			DialogBase.emResult result = m_downloadDialog.Result;
		
			// ZipFlg is checked first, so text 2 appears only when the file is not unzipping and
			// EndFlg is set.
			if(m_fileDownload.ZipFlg())
			{
				m_downloadDialog.Text(1);
			}
			else if(m_fileDownload.EndFlg())
			{
				m_downloadDialog.Text(2);
			}
		
			if(result != DialogBase.emResult.None)
			{
				// DownLoadDialog gives Yes only after it has reached 100 percent, so this branch
				// runs only after a finished download.
				if(result == DialogBase.emResult.Yes)
				{
					FileData data = new FileData();
					// The version comes from the GetDL reply for this film.
					data.ver = DataBase.Inst().GetDL().Ver();
					data.name = m_filmID;
					
					// Adds a version entry only for a new film name. An existing entry takes the
					// new version. Either is saved.
					bool isNew = true;
					for(int i = 0; i < NAFileSave.Inst().VersionList().film.Count; i++)
					{
						if(NAFileSave.Inst().VersionList().film[i].name.CompareTo(data.name) == 0)
						{
							NAFileSave.Inst().VersionList().film[i].ver = data.ver;
							isNew = false;
						}
					}
					
					if(isNew)
					{
						NAFileSave.Inst().VersionList().film.Add(data);
					}
					NAFileSave.Inst().VersionListSave();
					
					DataBase.Inst().Complete().Command(3, m_filmID);
					DataBase.Inst().Access(DataBase.Type.CompleteDL, true);
					m_mainFunc = waitCommunicateDownLoadCompleted;
					// After the completion report succeeds, waitCommunicateDownLoadCompleted fades
					// out, and change then opens the film itself.
					m_changeType = emChangeSceneType.AnimeFilm;
				}
				else if(result == DialogBase.emResult.No)
				{
					// On cancel, the scene returns to the gacha result when it was opened with
					// gacha info, and to the collection otherwise.
					m_mainFunc = FadeOut;
					m_fileDownload.DLCancel();
					if(m_gachaInfo != null)
					{
						m_changeType = emChangeSceneType.GachaMini;
					}
					else
					{
						m_changeType = emChangeSceneType.Collection;
					}
				}
			}
		}
	
		void waitCommunicateGetDownLoadPath()
		{
			// IsDone(true) is polled every frame until the request finishes; an error code of 0
			// means success.
			if(DataBase.Inst().IsDone(true))
			{
				NADebug.Log("IsDone::GetDL");
				if(DataBase.Inst().ErrorCode() == 0)
				{
					m_mainFunc = FadeIn;
				}
				else
				{
					// ネットワークを終了させるボタン
					SetErrorType(HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.IsDone);
				}
			}
		}
	
		void waitCommunicateDownLoadCompleted()
		{
			if(DataBase.Inst().IsDone(true))
			{
				NADebug.Log("IsDone::GetDL");
				if(DataBase.Inst().ErrorCode() == 0)
				{
					m_mainFunc = FadeOut;
				}
				else
				{
					// ネットワークを終了させるボタン
					SetErrorType(HKADefine.emErrorType.NetTop, HKADefine.emErrorProcType.IsDone);
					// Only this failure path switches to waitErrorDialog; a failed path request
					// leaves m_mainFunc unchanged.
					m_mainFunc = waitErrorDialog;
				}
			}
		}
	
		void waitErrorDialog()
		{
			// Pumps the shared CommonDialog each frame and reads its result.
			CommonDialog.Inst().Proc();
			DialogBase.emResult res = CommonDialog.Inst().Result;
			
			if(res != DialogBase.emResult.None)
			{
				if(res == DialogBase.emResult.Yes)
				{
				}
			}
		}
	}
}
