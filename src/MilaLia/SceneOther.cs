/*
 * Runs the "other" menu scene. It loads a layout and two dialogs over three load steps, labels its
 * buttons, fades in, and then runs the layout every frame. Proc calls whatever m_mainFunc holds,
 * and button handlers, login waits and dialog waits replace it to chain steps. For example, a
 * support tap while paused logs in, opens support, logs in again on return, then compares the
 * member number. Leaving the scene goes through FadeOut, whose wait picks the next scene from
 * m_change_type. A changed member number flags all downloads for deletion and leads to the app
 * init scene.
 */
using UnityEngine;
using PrileLin;
using System;

namespace MilaLia
{
    public class SceneOther : Scene
    {

        /// <summary>
        /// Number of menu buttons labelled in Init, counted from btn_01.
        /// </summary>
        private const int BUTTON_MAX = 9;
        private const int DEFFAULT_BUTTON_MAX = 9;

        private PrileLin.NALayOut m_layout;

        /// <summary>
        /// Set before FadeOut; FadeOutWait reads it to build the next scene.
        /// </summary>
        private ChangeSceneType m_change_type;
        

        private SettingDialog m_setting;

        private TransferDialog m_transfer;

        /// <summary>
        /// Becomes true after a successful transfer and is passed to NAUtil.setSnoUpdate when the
        /// member number has changed.
        /// </summary>
        bool m_bTranser;
 
        #region 変数
        /// <summary>
        /// Integer value of the last tapped button; it selects the action in OnButton.
        /// </summary>
        int m_id = -1;

        string m_inputCode = String.Empty;

        #endregion

        #region ロード後すぐ呼ばれる処理
        public SceneOther(SceneMng scene)
        { 
            m_scene = scene;
            m_bTranser = false;
        }
        #endregion

        #region Scene Releaseで呼ばれる処理
        #endregion

        #region Instance Release時に呼ばれる処理
        #endregion

        #region Load
        /// <summary>
        /// Scene用のリソースを読み込む
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        public override void Load(byte count)
        {
            // Step 0 loads the layout and binds OnButton to its buttons, step 1 loads the settings
            // dialog, and step 2 loads the transfer dialog.
            switch (count)
            {
                case 0:
                    m_layout = new PrileLin.NALayOut();
                    m_layout.FileLoad("ui/other/other", OnButton, false);

                    break;

                case 1:
                    m_setting = new SettingDialog();
                    m_setting.Load(1);
                    break;
                case 2:
                    m_transfer = new TransferDialog();
                    m_transfer.Load(0);
                    break;
            }
        }

        /// <summary>
        /// 読み込みが終わってるかどうか
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        /// <returns>終了＝true,そうでない＝false</returns>
        public override bool IsDone(byte count)
        {
            // OneMoreLoad is called only after steps 0 and 1 finish, not after step 2.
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
                    if (m_setting.IsDone(1))
                    {
                        m_scene.OneMoreLoad();
                        return true;
                    }
                    break;
                case 2:
                    if (m_transfer.IsDone(0))
                    {
                        return true;
                    }
                    
                    break;

            }
            return false;
        }
        #endregion
        #region Init
        private NATextMesh m_titleTextMesh;
        public override void Init()
        {
            //最後まで読み込まれているかチェック
            if (m_scene.GetLoadCount() < 2)
            {
                return;
            }

            // The title mesh is built once and reused if Init runs again.
            if (m_titleTextMesh == null)
            {
                m_titleTextMesh = new NATextMesh();
                m_titleTextMesh.Anchor(0);
                m_titleTextMesh.SetPositionToNAMesh(m_layout.GetMesh((int)layOut_other.txtbox_title), NATextMesh.AnchorType.LEFT_MID, true);
                m_titleTextMesh.FontSize(18);
            }

            m_titleTextMesh.Draw("その他");

            // Button indices run in order from btn_01, so nIndex advances by one for each label.
            int nIndex = (int)layOut_other.btn_01;

            for (int i = 0; i < SceneOther.BUTTON_MAX; ++i)
            {
                if (i >= SceneOther.BUTTON_MAX)
                {
                    m_layout.GetButton(nIndex).Visible(false);
                    nIndex += 1 ;
                }
                else
                {
                    m_layout.GetButton(nIndex).Visible(true);
                    String strTitle = String.Empty;

                    // When the labels run out the loop stops. That button is already visible but
                    // gets no text, and any later buttons keep the layout's state.
                    if (i >= TEXTDefine.OTHER_MENU_STR.Length)
                    {
                        break;
                    }

                    strTitle = TEXTDefine.OTHER_MENU_STR[i];

                    m_layout.GetButton(nIndex).TextDraw(strTitle);

                    nIndex += 1 ;
                }
            }

            // A missing invcode entry counts as a display flag of 0.
            var invcode = DataBase.Inst().Master().Invcode();
            int nDispFlg = 0;

            if (invcode != null)
            {
                nDispFlg = invcode.dispflg;
            }

            m_layout.GetButton((int)layOut_other.btn_09).Visible(true);

            // Flag 0 hides buttons 03, 06 and 09. It overrides the Visible(true) just given to
            // btn_09.
            if(nDispFlg == 0)
            {
                m_layout.GetButton((int)layOut_other.btn_03).Visible(false);
                m_layout.GetButton((int)layOut_other.btn_06).Visible(false);
                m_layout.GetButton((int)layOut_other.btn_09).Visible(false);
            }
   
            this.m_transfer.Init();

            // The scene waits for the layout files before fading in.
            this.m_mainFunc = layoutDataLoadWait;
           
        }
        #endregion

        #region Release
        /// <summary>
        /// 確保したリソースを破棄する
        /// </summary>
        public override void Release()
        {
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }


            if (m_setting != null)
            {
                m_setting.Release();
                m_setting = null;
            }

            if( m_transfer != null )
            {
                m_transfer.Release();
                m_transfer = null;
            }

            if (m_titleTextMesh != null)
            {
                m_titleTextMesh.Release(); m_titleTextMesh = null;
            }
        }
        #endregion

        #region layoutDataLoadWait
        /// <summary>
        /// Runs every frame until FileWait reports the layout ready, then starts the fade-in
        /// exactly once.
        /// </summary>
        private void layoutDataLoadWait()
        {
            if (m_layout.FileWait())
            {
                FadeIn();
            }
        }
        #endregion

        #region FadeInWait
        private void FadeIn()
        {
            m_fade.FadeIn(0, true);
            m_mainFunc = FadeInWait;
        }

        private void FadeInWait()
        {
            if (!m_fade.EndFlg())
            {
                m_mainFunc = Updata;
            }

        }
        #endregion

        #region UpdateProc
        private void Updata()
        {
            if (m_layout != null)
            {
                m_layout.Proc();
            }
        }
        #endregion

        #region SettingProc
        /// <summary>
        /// The settings dialog runs until it reports Yes, then the scene returns to the normal menu
        /// loop.
        /// </summary>
        private void SettingProc()
        {
            if (m_setting != null)
            {
                m_setting.Proc();

                if (m_setting.Result == DialogBase.emResult.Yes)
                {
                    m_setting.Close();

                    m_mainFunc = Updata;
                }
            }
        }

        #endregion

        #region Change
        public void Change()
        {
            m_mainFunc = null;
        }
        #endregion

        #region Proc
        public override void Proc()
        {
            if (this.m_mainFunc != null)
            {
                this.m_mainFunc();
            }
        }
        #endregion
        #region FadeOutWait
        private void FadeOut()
        {
            m_fade.FadeOut(0);
            m_mainFunc = FadeOutWait;
        }

        private void FadeOutWait()
        {
            if (!m_fade.EndFlg())
            {
                // Each case builds a new scene with the same manager. An unlisted type changes
                // nothing and keeps polling.
                switch (m_change_type)
                {
                    case ChangeSceneType.Back:
                        //シーン切り替え
                        m_scene.ChangeScene(new SceneMenuTop(this.m_scene));
                        break;
                    case ChangeSceneType.YourInfo:
                        m_scene.ChangeScene(new SceneYouInfo(this.m_scene));
                        break;
                    case ChangeSceneType.AppInit:
                        m_scene.ChangeScene(new SceneAppInit(this.m_scene));
                        break;
                }
            }
        }
        #endregion

        #region Ui
        void HspReturn()
        {
            m_mainFunc = HspReturnLogin;
        }

        /// <summary>
        /// Login is retried only while NAHsp.IS_HSP is false; until then this step keeps waiting.
        /// </summary>
        void HspReturnLogin()
        {
            if( NAHsp.IS_HSP == false )
            {
                PrileLin.Loading.Inst().ON(true, true, false);
                NAHsp.Login(false);
                m_mainFunc = HspReturnWait;
            }
        }

        void HspReturnWait()
        {
            if( NAHsp.LoginFlg() )
            {
                Loading.Inst().OFF();

                // A failed login shows an error whose OK also leads to the app init scene.
                if( NAHsp.LoginSuccessFlg(true) )
                {
                    CheckSNO();
                }
                else
                {
                    CommonDialog.Inst().Open(CommonDialog.emType.OK,CommonDialog.emSize.Large);
                    CommonDialog.Inst().SetText("エラー","通信に失敗しました。");
                    m_mainFunc = DialogAppInit;
                }
            }
        }

        void CheckSNO()
        {
            string sno_before = GameState.GetBeforeSno();

            // A member number other than the one stored before means another account. All
            // downloads are flagged for deletion and the app restarts through the init scene.
            if( sno_before != NAHsp.GetMemberNo() )
            {
                // ダウンロードの全クリア
                GameState.SetAllDeleteFlag(true);

                // 確認ダイアログの表示
                CommonDialog.Inst().Open(CommonDialog.emType.OK,CommonDialog.emSize.Small);
                CommonDialog.Inst().SetText("アカウントが初期化\nされました。\nアプリを再起動します");
                
                m_mainFunc = DialogAppInit;

                // Passes whether the change followed a transfer made in this scene.
                NAUtil.setSnoUpdate(m_bTranser);

                NADebug.Log("SNO更新有り");
            }
            else
            {
                m_mainFunc = Updata;

                NADebug.Log("SNO更新無し");
            }
        }

        /// <summary>
        /// Once the dialog returns Yes, the scene fades out toward the app init scene.
        /// </summary>
        void DialogAppInit()
        {
            CommonDialog.Inst().Proc();

            if(CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                
                
                // 初期化シーンへいくぜー。
                m_change_type = ChangeSceneType.AppInit;

                
                m_mainFunc = FadeOut;
            }
        }

        /// <summary>
        /// After a login started from a button, clears the pause and opens the view recorded in
        /// m_need_login. Support and help then re-check the login on return through HspReturn.
        /// </summary>
        void HspLoginWait()
        {
            if( NAHsp.LoginFlg() )
            {
                PrileLin.Loading.Inst().OFF();

                if( NAHsp.LoginSuccessFlg(true) )
                {
                    GameState.SetPause(false);

                    switch (m_need_login)
                    {
                        case NEED_LOGIN.CAMPAIGN:
                            NAHsp.WebView("http://game.example/present/");
                            m_mainFunc = Updata;
                            
                            break;
                        case NEED_LOGIN.HELP:
                            NAHsp.HspHelp();
                            m_mainFunc = HspReturn;
                            break;
                        case NEED_LOGIN.SUPPORT:
                            NAHsp.HspInfo();
                            m_mainFunc = HspReturn;
                            break;
                        case NEED_LOGIN.TRANSFER:
                            m_transfer.Open();

                            m_mainFunc = transferDialogWait;
                            break;

                    }
                }
                else
                {
                    PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.OK,PrileLin.CommonDialog.emSize.Large);
                    PrileLin.CommonDialog.Inst().SetTextDirect("エラー","通信に失敗しました。");
                    m_mainFunc = ErrorDialogWait;
                }
            }
        }

        private void DBIsDone()
        {
            // The request result is checked only once the database reports done. Error code 0
            // opens the campaign page with the user id appended; any other code shows an error.
            if( DataBase.Inst().IsDone(true ))
            {
                if (DataBase.Inst().ErrorCode() == 0)
                {
                    string uid = DataBase.Inst().User().User().id;
                    NAHsp.WebView("https://game.example/campaign/index.nhn?uid=" + uid);
                    m_mainFunc = Updata;
                }
                else
                {
                    PrileLin.CommonDialog.Inst().Open(PrileLin.CommonDialog.emType.OK, PrileLin.CommonDialog.emSize.Large);
                    PrileLin.CommonDialog.Inst().SetText("エラー", "通信に失敗しました。");
                    m_mainFunc = ErrorDialogWait;
                }

            }
        }

        /// <summary>
        /// Acknowledging the error returns the scene to the menu loop.
        /// </summary>
        void ErrorDialogWait()
        {

            CommonDialog.Inst().Proc();

            if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                m_mainFunc = Updata;
            }


        }


        #endregion

        #region Ui
        private void OnButton(NAButton button)
        {

            // The back button (2) plays a different sound; every other id, including unlisted
            // ones, plays SE001.
            m_id = button.GetVarInt();


            if (m_id == 2)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
            }
            else
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);

            }


            // Ids 2 and 3 leave the scene, and 4 opens settings. Ids 5 to 7 open web views and
            // keep the current step. Ids 8 to 10 may log in first, and 11 makes a server request.
            // Other ids do nothing more.
            switch (m_id)
            {
                case 2:
                    m_change_type = ChangeSceneType.Back;

                    m_mainFunc = FadeOut;
                    break;

                case 3:
                    m_change_type = ChangeSceneType.YourInfo;

                    m_mainFunc = FadeOut;
                    break;


                case 4: //設定
                    m_setting.Open();

                    m_mainFunc = SettingProc;
                    break;

                case 5: //プレゼントBOXへの誘導ボタン
                    NAHsp.WebView("http://game.example/present/");
                    break;
                case 6:// 運営ページ
                    NAHsp.WebView("http://game.example/");
                    break;
                case 7:// お知らせ
                    NAHsp.WebView("http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9018810");
                    break;
                case 8: // サポート
                    // While GetPause is true, the tap first logs in with a loading overlay and
                    // stores the target in m_need_login. HspLoginWait then opens the target.
                    if( GameState.GetPause() )
                    {//ログイン
                        m_need_login = NEED_LOGIN.SUPPORT;
                        NAHsp.Login(true);
                        m_mainFunc = HspLoginWait;
                        PrileLin.Loading.Inst().ON(true, true, false);
                    }
                    else
                    {
                        NAHsp.HspInfo();
                        m_mainFunc = HspReturn;
                    }
                    break;

                case 9: // 引き継ぎ
                    if (GameState.GetPause())
                    {//ログイン
                        m_need_login = NEED_LOGIN.TRANSFER;
                        NAHsp.Login(true);
                        m_mainFunc = HspLoginWait;
                        PrileLin.Loading.Inst().ON(true, true, false);
                    }
                    else
                    {
                        m_transfer.Open();

                        m_mainFunc = transferDialogWait;
                    }
                    break;
                case 10: // ヘルプ
                    if( GameState.GetPause() )
                    {//ログイン
                        m_need_login = NEED_LOGIN.HELP;
                        NAHsp.Login(true);

                        m_mainFunc = HspLoginWait;
                        PrileLin.Loading.Inst().ON(true, true, false);
                    }
                    else
                    {
                        NAHsp.HspHelp();
                        m_mainFunc = HspReturn;
                    }
                    break;
                case 11://物語券
                    // Requests the target data with command 0; DBIsDone waits for the reply before
                    // opening the page.
                    DataBase.Inst().GetCpTarget().Command(0);

                    DataBase.Inst().Access(DataBase.Type.GetCpTarget, true);

                    this.m_mainFunc = DBIsDone;
                    break;
            }
        }


        void transferDialogWait()
        {
            m_transfer.Proc();

            // A Yes closes the dialog. A successful transfer then re-checks the login and member
            // number through HspReturn instead of returning to Updata.
            if (m_transfer.Result == DialogBase.emResult.Yes)
            {
                m_transfer.Close();
                m_mainFunc = Updata;

                if (m_transfer.transfer_success())
                {
                    this.m_mainFunc = HspReturn;

                    m_bTranser = true;
                }
            }
        }

        #endregion
        /// <summary>
        /// Next scene chosen by FadeOutWait.
        /// </summary>
        private enum ChangeSceneType
        {
            Back = 0,
            YourInfo = 1,
            AppInit = 2
        }

        /// <summary>
        /// View to open after a login that a button tap required; NUM is the count of the entries
        /// before it.
        /// </summary>
        enum NEED_LOGIN
        {
            CAMPAIGN = 0,
            SUPPORT  = 1,
            TRANSFER = 2,
            HELP     = 3,

            NUM = 4
        }


        private NEED_LOGIN m_need_login;
    }
}
