/*
 * Runs the download of one voice pack as a scene. Init asks the server for the pack named at
 * m_startIndex in the play list, and Proc then runs whichever step m_mainFunc holds, with each
 * step handing over to the next. Once the server answers, the scene fades in and streams the zip
 * from the returned URL while the dialog shows progress. On Yes it stores the pack version and
 * reports completion, then opens SceneVoice with the stored arguments. A cancel or a server error
 * instead releases the file manager and play list, fades out, and returns to the collection or
 * gacha result.
 */
namespace MilaLia
{
		using System.Collections.Generic;

		using PrileLin;

		using UnityEngine;

		public class SceneVoiceDownLoad : Scene
		{
				private DownLoadDialog m_downloadDialog;

				/// <summary>
				/// Minus one means unknown, and Init then works it out from the pack name.
				/// </summary>
				private int m_characterID;

				private int m_startIndex;

				private Dictionary<int, string> m_voicePlayList;

				private SceneVoice.emReturnType m_type;

				private string m_gachaID;

				private NAFileMng m_fileMng;

				private int m_currentPage;

				/// <summary>
				/// Destination used by change after the fade-out; each path sets it before the
				/// fade-out begins.
				/// </summary>
				private emChangeSceneType m_changeType;
				
				private NAFileUpData m_fileDownload;

				/// <summary>
				/// Request type chosen in Init from the pack name (4, 5 or 0); it is reused for the
				/// completion report and to pick the collection menu on return.
				/// </summary>
				private int m_cancel_type;

				public SceneVoiceDownLoad(
						SceneMng scene,
						int characterID,
						int startIndex,
						Dictionary<int, string> voicePlayList,
						string gachaID,
						SceneVoice.emReturnType type,
						int page,
						NAFileMng fileMng = null,
						bool isRedownload = false)
				{
						m_scene = scene;

						m_currentPage = page;

						m_characterID = characterID;

						m_voicePlayList = voicePlayList;

						m_startIndex = startIndex;

						m_type = type;

						m_gachaID = gachaID;

						NADebug.Log("down_m_gachaID:" + m_gachaID);

						m_fileMng = fileMng;
				}

				/// <summary>
				/// Only pass 0 creates and starts loading the download dialog; IsDone reads that
				/// dialog, so Load(0) has to run first or IsDone meets a null field.
				/// </summary>
				public override void Load(byte count)
				{
						switch (count)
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
						m_fileDownload = new NAFileUpData();

						m_changeType = emChangeSceneType.None;

						int type = 0;

						// The request type comes from the pack name: "vo" is tested first, so a
						// name containing both substrings gets 4, and a name with neither keeps 0.
						string name = m_voicePlayList[m_startIndex];

						if (name.Contains("vo"))
						{
								type = 4;
						}
						else if (name.Contains("cd"))
						{
								type = 5;
						}

						m_cancel_type = type;

						DataBase.Inst().GetDL().Command(type, name);

						DataBase.Inst().Access(DataBase.Type.GetDL);

						// A character ID of -1 is resolved from the same name, and the first
						// matching code wins; for example, a name holding AOI gives 2, and one
						// with no listed code gives 0.
						if (m_characterID == -1)
						{
								string no = m_voicePlayList[m_startIndex];

								if (no.IndexOf("YKR") >= 0)
								{
										m_characterID = 1;
								}
								else if (no.IndexOf("AOI") >= 0)
								{
										m_characterID = 2;
								}
								else if (no.IndexOf("RKJ") >= 0)
								{
										m_characterID = 3;
								}
								else if (no.IndexOf("TKY") >= 0)
								{
										m_characterID = 4;
								}
								else if (no.IndexOf("YUG") >= 0)
								{
										m_characterID = 5;
								}
								else if (no.IndexOf("TTJ") >= 0)
								{
										m_characterID = 6;
								}
								else if (no.IndexOf("AKS") >= 0)
								{
										m_characterID = 7;
								}
								else
								{
										m_characterID = 0;
								}
						}

						// The scene stays in this wait until the download-path request finishes.
						m_mainFunc = waitCommunicateGetDownLoadPath;
				}

				/// <summary>
				/// Fields are nulled after release, so a second call does nothing.
				/// </summary>
				public override void Release()
				{
						if (m_downloadDialog != null)
						{
								m_downloadDialog.Release();
								m_downloadDialog = null;
						}

						if (m_fileDownload != null)
						{
								m_fileDownload.Release();
								m_fileDownload = null;
						}
				}

				private void FadeIn()
				{
						m_fade.FadeIn(0);

						m_mainFunc = FadeInWait;
				}

				/// <summary>
				/// Once the fade check passes, starts the zip download from the URL the GetDL
				/// request returned, then hands each frame to waitDialog.
				/// </summary>
				private void FadeInWait()
				{
						if (!m_fade.EndFlg())
						{
								//ゲームサーバから取得したURL

								string url = DataBase.Inst().GetDL().Url();

								m_fileDownload.LoadZipStart(url);

								m_mainFunc = waitDialog;
						}
				}

				private void Updata()
				{
						if (m_downloadDialog != null)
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
						if (!m_fade.EndFlg())
						{
								m_mainFunc = change;
						}
				}

				private void change()
				{
						m_downloadDialog.Close();

						// Voice reopens the player with the stored list and file manager, which
						// only the Yes path leaves intact; Collection opens the voice menu for
						// type 4 requests and the other menu otherwise; None falls to the top
						// menu.
						switch (m_changeType)
						{
								case emChangeSceneType.Voice:

										m_scene.ChangeScene(new SceneVoice(m_scene, m_characterID, m_startIndex, m_voicePlayList, m_gachaID, m_type, m_fileMng, m_currentPage));

										break;

								case emChangeSceneType.Collection:

										if (m_cancel_type == 4)
										{ 
												m_scene.ChangeScene(new SceneCollectionBase(m_scene, CollectionMenu.emMenuType.Voice, m_currentPage, m_characterID, true));
										}
										else
										{
												m_scene.ChangeScene(new SceneCollectionBase(m_scene, CollectionMenu.emMenuType.Other, m_currentPage, m_characterID, true));
										}

										break;

								case emChangeSceneType.GachaResult:

										m_scene.ChangeScene(new SceneGachaResult(m_scene, m_gachaID, true, 1));

										break;

								default:

										m_scene.ChangeScene(new SceneMenuTop(m_scene));

										break;
						}

						// Clearing the step stops Proc from changing scene again on later frames.
						m_mainFunc = null;
				}

				public override void Proc()
				{
						if (m_mainFunc != null)
						{
								m_mainFunc();
						}
				}

				private void waitDialog()
				{
						// Each frame advances the download, then feeds its progress to the dialog
						// as a whole number.
						m_fileDownload.Proc();

						m_downloadDialog.Proc((int)m_fileDownload.Progress());

						DialogBase.emResult result = m_downloadDialog.Result;

						// Text 1 shows while the zip flag is set, and text 2 once the download has
						// ended; a dialog result is acted on in the same frame it appears.
						if (m_fileDownload.ZipFlg())
						{
								m_downloadDialog.Text(1);
						}
						else if (m_fileDownload.EndFlg())
						{
								m_downloadDialog.Text(2);
						}

						if (result != DialogBase.emResult.None)
						{
								//Result
								if (result == DialogBase.emResult.Yes)
								{
										FileData data = new FileData();

										// The version comes from the same GetDL answer that gave
										// the URL.
										data.ver = DataBase.Inst().GetDL().Ver();

										data.name = m_voicePlayList[m_startIndex];

										bool isNew = true;

										// A name already in the cd list keeps its entry and takes the
										// new version; only a new name is added. Either is saved.
										for (int i = 0; i < NAFileSave.Inst().VersionList().cd.Count; i++)
										{
												if (NAFileSave.Inst().VersionList().cd[i].name.CompareTo(data.name) == 0)
												{
														NAFileSave.Inst().VersionList().cd[i].ver = data.ver;
														isNew = false;
												}
										}

										if (isNew)
										{
												NAFileSave.Inst().VersionList().cd.Add(data);
										}

										NAFileSave.Inst().VersionListSave();

                                        // The completion report sends the type the pack was requested with.
                                        DataBase.Inst().Complete().Command(m_cancel_type, m_voicePlayList[m_startIndex]);
                                        DataBase.Inst().Access(DataBase.Type.CompleteDL);

										m_mainFunc = waitCommunicateDownLoadCompleted;

										// Voice is only provisional here: if the completion report
										// fails, ErrorDialogProc overwrites it with the return
										// destination.
										m_changeType = emChangeSceneType.Voice;
								}
								else if (result == DialogBase.emResult.No)
								{
										// Cancel stops the download and clears the list before
										// fading, and the destination follows how the scene was
										// entered.
										m_mainFunc = FadeOut;
										m_fileDownload.DLCancel();
										returnRelease();

										if (m_type == SceneVoice.emReturnType.Collection)
										{
												m_changeType = emChangeSceneType.Collection;
										}
										else
										{
												m_changeType = emChangeSceneType.GachaResult;
										}
								}
						}
				}

				/// <summary>
				/// Drops the file manager and empties the play list, which is the same dictionary
				/// the caller passed in; only the return paths call this, since SceneVoice still
				/// needs both.
				/// </summary>
				private void returnRelease()
				{
						if (m_fileMng != null)
						{
								m_fileMng.Release();
								m_fileMng = null;
						}

						m_voicePlayList.Clear();
				}

				/// <summary>
				/// Polls the shared DataBase each frame: error code 0 moves on to the fade-in, and
				/// any other code opens the OK error dialog.
				/// </summary>
				private void waitCommunicateGetDownLoadPath()
				{
						if (DataBase.Inst().IsDone())
						{
								NADebug.Log("IsDone::GetDL");

								if (DataBase.Inst().ErrorCode() == 0)
								{
										m_mainFunc = FadeIn;
								}
								else
								{
										CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);

										CommonDialog.Inst().SetText("エラー", "通信に失敗しました。");

										m_mainFunc = ErrorDialogProc;
								}
						}
				}

				private void ErrorDialogProc()
				{
						// ダイアログ表示処理
						CommonDialog.Inst().Proc();

						// OK goes back as a cancel does.
						if (CommonDialog.Inst().Result != DialogBase.emResult.None)
						{
								CommonDialog.Inst().Close();
								returnRelease();
								m_changeType = m_type == SceneVoice.emReturnType.Collection ? emChangeSceneType.Collection : emChangeSceneType.GachaResult;
								m_mainFunc = FadeOut;
						}
				}

				/// <summary>
				/// Same polling for the completion report; on success the scene fades out toward
				/// SceneVoice.
				/// </summary>
				private void waitCommunicateDownLoadCompleted()
				{
						if (DataBase.Inst().IsDone())
						{
								NADebug.Log("IsDone::GetDL");

								if (DataBase.Inst().ErrorCode() == 0)
								{
										m_mainFunc = FadeOut;
								}
								else
								{
										CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);

										CommonDialog.Inst().SetText("エラー", "通信に失敗しました。");

										m_mainFunc = ErrorDialogProc;
								}
						}
				}

				/// <summary>
				/// Num is not a destination; change sends None, and any value it does not list, to
				/// the top menu.
				/// </summary>
				private enum emChangeSceneType
				{
						None = 0,

						Voice,

						Collection,

						GachaResult,

						Num
				};
		}
}
