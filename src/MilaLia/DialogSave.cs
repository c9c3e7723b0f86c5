/*
 * Two confirmation dialogs drawn through the shared CommonDialog singleton: one asks whether to
 * quit, the other asks whether to save the script position. A save writes the position to a local
 * file and sends it to the server. Each dialog is shown by Open, and Proc copies the player's
 * answer into m_result, which stays None until the dialog is over. Init calls base.Close, and
 * IsDone calls Init during loading, so both dialogs start hidden. The save dialog moves through
 * m_step: 0 waits for the answer, 2 waits for the server reply, and 1 waits for the closing
 * message to be acknowledged.
 */
using System;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// Quit prompt: shows a small Yes/No question and reports the choice through m_result.
    /// </summary>
    public class EndDialog : PrileLin.DialogBase
    {
        public EndDialog()
            : base()
        {
        }
        #region Load
        /// <summary>
        /// Scene用のリソースを読み込む
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        public override void Load(byte count)
        {
        }

        /// <summary>
        /// 読み込みが終わってるかどうか
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        /// <returns>終了＝true,そうでない＝false</returns>
        public override bool IsDone(byte count)
        {
            // Load reads nothing, so IsDone runs Init and reports done at once; this makes Init
            // part of the loading phase.
            Init();
            return true;
        }
        #endregion
        #region Init
        public override void Init()
        {
            // Names the parent object and hides the dialog through the base class, so nothing
            // shows until Open is called.
            m_parent.name = "終了";
            base.Close();
        }
        #endregion

        #region Release
        /// <summary>
        /// 確保したリソースを破棄する
        /// </summary>
        public override void Release()
        {
            base.Release();
        }
        #endregion

        #region UpdateProc

        #endregion

        #region Ui
        /// <summary>
        /// 開く
        /// </summary>
        public override void Open()
        {
            CommonDialog.Inst().Open(CommonDialog.emType.YesNo,CommonDialog.emSize.Small);
            CommonDialog.Inst().SetText("終了しますか？");
            // Clearing the result keeps an answer from an earlier opening from being read as a new
            // one.
            m_result = DialogBase.emResult.None;
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public override void Close()
        {
            CommonDialog.Inst().Close();
        }

        public override void Proc()
        {
            CommonDialog.Inst().Proc();
            // While CommonDialog has no answer nothing changes. Yes or No is copied into m_result
            // and the shared dialog is closed; any other value leaves m_result at None.
            if( CommonDialog.Inst().Result != emResult.None )
            {
                if( CommonDialog.Inst().Result == emResult.Yes)
                {
                    m_result = DialogBase.emResult.Yes;
                    CommonDialog.Inst().Close();
                }
                else if( CommonDialog.Inst().Result == emResult.No)
                {
                    m_result = DialogBase.emResult.No;
                    CommonDialog.Inst().Close();
                }
            }
        }

        protected override void OnButton(NAButton button)
        {
        }
        #endregion

        private void ButtonChange(byte type)
        {
        }


        #region 変数
        #endregion
    }




    /// <summary>
    /// Save prompt: chooses its text from the ticket state, the finish flag and the label, then
    /// saves locally and to the server on Yes. It reports the end through m_result.
    /// </summary>
    public class SaveDialog : PrileLin.DialogBase
    {

        /// <summary>
        /// Stage used by Proc: 0 waits for the answer, 2 waits for the server save, and 1 waits for
        /// the final message to be dismissed.
        /// </summary>
        byte m_step;

        /// <summary>
        /// True when the dialog ends a part of an episode: the prompt and message texts change, and
        /// Yes also marks the script as finished.
        /// </summary>
        bool m_bFinish;

        /// <summary>
        /// The value 3 selects the second-half texts; any other value selects the first-half texts.
        /// </summary>
        Int32 m_nLabel = 1;

        /// <summary>
        /// Kept across frames because the message is shown only after step 2 sees the server reply.
        /// </summary>
        string m_message;   // the result message shown after the server save

        public SaveDialog(bool bFinish,Int32 nLabel)
            : base()
        {
            m_bFinish = bFinish;
            m_nLabel = nLabel;
        }
        #region Load
        /// <summary>
        /// Scene用のリソースを読み込む
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        public override void Load(byte count)
        {
        }

        /// <summary>
        /// 読み込みが終わってるかどうか
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        /// <returns>終了＝true,そうでない＝false</returns>
        public override bool IsDone(byte count)
        {
            Init();
            return true;
        }
        #endregion
        #region Init
        public override void Init()
        {
            m_parent.name = "セーブ";
            base.Close();
        }
        #endregion

        #region Release
        /// <summary>
        /// 確保したリソースを破棄する
        /// </summary>
        public override void Release()
        {
            base.Release();
        }
        #endregion

        #region UpdateProc

        #endregion

        #region Ui
        /// <summary>
        /// 開く
        /// </summary>
        public override void Open()
        {
            // Ticket play takes priority and shows an OK-only notice of the auto-save. Otherwise a
            // finished part gets the large Yes/No prompt, and a plain save gets the small one.
            if (GameState.GetScriptPlayData().ticketType)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                // A count above 0 shows the ticket-used text; 0 or below shows the out-of-tickets
                // text.
                if (DataBase.Inst().User().User().tryalcnt > 0)
                {
                    CommonDialog.Inst().SetText("", "物語券を1枚消費しました。\n\n自動セーブして終了します。");
                }
                else
                {
                    CommonDialog.Inst().SetText("", "物語券が無くなりました。\n物語券は朝５時に配布されますが、\n購入したエピソードは\n読み放題になります。\n\n自動セーブして終了します。");
                }
            }
            else if (m_bFinish)
            {
                CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetText((m_nLabel == 3)
                                             ?
                                             "後編が終わりました。\n\nセーブしますか？"
                                             :
                                             "前編が終わりました。\n\t後編を読むためには、\nここでセーブが必要です。\n\nセーブしますか？");
            }
            else
            {
                CommonDialog.Inst().Open(CommonDialog.emType.YesNo, CommonDialog.emSize.Small);
                CommonDialog.Inst().SetText("セーブしますか？");
            }


            // Each opening starts again at the answer stage.
            m_step = 0;
            m_result = DialogBase.emResult.None;
        }

        /// <summary>
        /// 閉じる
        /// </summary>
        public override void Close()
        {
            CommonDialog.Inst().Close();
        }

        public override void Proc()
        {
            CommonDialog.Inst().Proc();


            if (m_step == 0)
            {
                // Every answer leaves this stage: Yes goes to the server wait, and anything else
                // shows a message or ends at once.
                if (CommonDialog.Inst().Result != emResult.None)
                {//ここから抜けるタイミングでファイルにセーブ

                    String messag = String.Empty;
                    // The play data is stored into the save object first, then written under its
                    // label, so the file holds the current position.
                    if (CommonDialog.Inst().Result == emResult.Yes)
                    {
                        // スクリプトセーブ
                        NAFileSave.Inst().ScriptSave().scriptData = GameState.GetScriptPlayData();

                        if (m_bFinish)
                        {
                            messag = (m_nLabel == 3) ? "後編が終わりました。" : "前編が終わりました。\n後編をお楽しみください！";

                            // 完読セーブ
                            GameState.Scriptinish(true);
                        }
                        else
                        {
                            messag = "セーブが完了しました";
                        }

                        // セーブ
                        NAFileSave.Inst().ScriptSave(GameState.GetScriptPlayData().label);

                        // The position goes to the server too; its notice shows until the reply,
                        // then step 2 goes on as below.
                        ScriptPlayData play = GameState.GetScriptPlayData();
                        // Sends label, number, part, branch, the selections joined by commas (for
                        // example {1, 3} becomes "1,3"), the finish flag, the memories and the
                        // state as a string.
                        DataBase.Inst().SetStorySave().Command(play.label, play.No, play.Part, play.Branch, string.Join(",", NAFileSave.Inst().ScriptSave().param.sel), play.finish, NAFileSave.Inst().getMemories(), play.state.ToString());
                        DataBase.Inst().Access(DataBase.Type.SetStorySave);
                        CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                        CommonDialog.Inst().SetText(TEXTDefine.SERVER_SAVE);
                        m_message = messag;
                        // Returning skips the no-answer branch below; the message waits in
                        // m_message until the server is done.
                        m_step = 2;
                        return;
                    }
                    else if (CommonDialog.Inst().Result == emResult.No)
                    {
                        messag = "セーブをキャンセルしました";
                    }

                    // Ticket play without the finish flag closes at once. Otherwise the message
                    // gets an OK dialog and step 1 waits for it. m_result Yes here only means the
                    // dialog is over, even after a No.
                    if (GameState.GetScriptPlayData().ticketType && !m_bFinish)
                    {
                        CommonDialog.Inst().Close();

                        m_result = emResult.Yes;
                    }
                    else
                    {
                        CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
                        CommonDialog.Inst().SetText(messag);

                        m_step++;
                    }
                }

            }
            else if (m_step == 1)
            {
                // Only a Yes from the message dialog ends the save dialog; other results keep it
                // waiting.
                if (CommonDialog.Inst().Result == emResult.Yes)
                {
                    CommonDialog.Inst().Close();

                    m_result = emResult.Yes;
                }
            }
            else if (m_step == 2)
            {
                // Waits for the server save, then ends as step 0 does after its answer.
                if (DataBase.Inst().IsDone())
                {
                    // Uses the same split as step 0, with the message stored before the request.
                    // The OK dialog then hands over to step 1.
                    if (GameState.GetScriptPlayData().ticketType && !m_bFinish)
                    {
                        CommonDialog.Inst().Close();
                        m_result = emResult.Yes;
                    }
                    else
                    {
                        CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Small);
                        CommonDialog.Inst().SetText(m_message);
                        m_step = 1;
                    }
                }
            }
        }

        protected override void OnButton(NAButton button)
        {
        }
        #endregion

        private void ButtonChange(byte type)
        {
        }


        #region 変数
        #endregion
    }




}
