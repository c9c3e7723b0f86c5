/*
 * Plays the opening movie full screen and then moves to the title scene. At load step 0 it checks
 * whether the movie already exists under persistent data; if not, it starts a NAFileMng download,
 * and IsDone polls that download until it ends. Init stops the BGM, starts the movie and sets
 * m_mainFunc to Change. The next Proc therefore switches to SceneTitle and clears m_mainFunc.
 * Release frees the file manager if one was made.
 */
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// オープニングシーンに使います
    /// </summary>
    public class SceneOpening : Scene
    {
        const string MOVIE_STR = @"binan-CBR-800_452_1";

        /// <summary>
        /// Created only when the movie is missing, so it stays null when the file already exists.
        /// </summary>
        private NAFileMng m_fileMng = null;

        private string m_movie_file;

        /// <summary>
        /// Full path in persistent data, used both for the existence check and for playback.
        /// </summary>
        private string m_dirPath;

        private bool m_is_exists_file;

        #region ロード後すぐ呼ばれる処理
        public SceneOpening(SceneMng scene)
            : base()
        {
            m_scene = scene;
        }

        #endregion

        #region Load
        /// <summary>
        /// Scene用のリソースを読み込む
        /// </summary>
        /// <param name="count">外部ファイル読み込み回数</param>
        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:
                    m_movie_file = "movie/" + MOVIE_STR;

                    //先にダウンロードチェック

                    m_dirPath = Application.persistentDataPath + "/" + this.m_movie_file;
                    NADebug.Log("dir_path:" + m_dirPath);

                    // When the file is present, no download starts and IsDone returns true
                    // straight away.
                    if (System.IO.File.Exists(m_dirPath)) //ファイルの存在チェック
                    {
                        m_is_exists_file = true;

                    }
                    else
                    {
                        m_is_exists_file = false;
                        m_fileMng = new NAFileMng();
                        this.m_fileMng.Add(this.m_movie_file);
                        this.m_fileMng.LoadStart(false);
                    }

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
            // With no download there is nothing to wait for. Otherwise each call advances the
            // manager with Proc and reports done once EndFlg is true.
            if (m_is_exists_file)
            {
                return true;
            }

            // If load step 0 has not run, both checks fail and loading stays pending.
            if (m_fileMng != null)
            {
                m_fileMng.Proc();
                if (m_fileMng.EndFlg())
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Init
        public override void Init()
        {
            NADebug.Log("movie_init");
            // The BGM stops before the movie starts so the two do not play over each other.
            CommonBGM.Inst().Stop();

            // On iOS 8 and later the movie is passed as a file URL; earlier versions get the plain
            // path. Both name the file as it was saved, with no extension.
            if (NAUtil.iosVer() >= 8)
            {
                Handheld.PlayFullScreenMovie("file://" + m_dirPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            }
            else
            {
                Handheld.PlayFullScreenMovie(this.m_dirPath, Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
            }

            // The scene changes on the next Proc, right after the movie call returns.
            this.m_mainFunc = Change;
        }
        #endregion

        #region Release
        /// <summary>
        /// 確保したリソースを破棄する
        /// </summary>
        public override void Release()
        {
            // Nulling the field after release keeps a second Release from freeing it twice.
            if (this.m_fileMng != null)
            {
                this.m_fileMng.Release();
                this.m_fileMng = null;
            }
        }
        #endregion

        #region FadeInWait
        private void FadeIn()
        {
            m_fade.FadeIn(0, true);
            this.m_mainFunc = FadeInWait;
        }

        private void FadeInWait()
        {
            if (!m_fade.EndFlg())
            {
                this.m_mainFunc = Change;
            }
        }
        #endregion

        #region UpdateProc
        private void Updata()
        {
        }
        #endregion

        #region FadeOutWait
        private void FadeOut()
        {
            m_fade.FadeOut(0);
            this.m_mainFunc = FadeOutWait;
        }

        private void FadeOutWait()
        {
            if (!m_fade.EndFlg())
            {
                //シーン切り替え
                this.m_mainFunc = Change;
            }
        }
        #endregion

        #region Change
        public void Change()
        {
            // The title scene gets the same scene manager. Clearing m_mainFunc makes later Proc
            // calls do nothing.
            m_scene.ChangeScene(new SceneTitle(this.m_scene));
            this.m_mainFunc = null;
        }
        #endregion

        #region Proc
        public override void Proc()
        {
            // Proc runs whichever step m_mainFunc holds; each step moves on by assigning the next
            // one.
            if (this.m_mainFunc != null)
            {
                this.m_mainFunc();
            }
        }
        #endregion

        #region Ui

        


        private void OnButton(NAButton button)
        {
            // A tap starts a fade-out, and FadeOutWait then passes control to Change.
            this.m_mainFunc = FadeOut;
        }
        #endregion

    }
}
