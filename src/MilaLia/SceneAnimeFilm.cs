using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// Shows an anime film: the pictures its pack unpacked on the device, film/&lt;filmID&gt;/01.png,
    /// 02.png, ... (layOut_film); a tap on the picture steps on to the next one, after the last back
    /// to the first. Back returns to the gacha result it came from, else to the collection.
    /// </summary>
    public class SceneAnimeFilm : Scene
    {
        private NALayOut m_layout;
        private NAFileMng m_fileMng;
        private NATextMesh m_titleText;
        private NATextMesh m_countText;

        private int m_characterID;
        private string m_filmID;
        private GachaInfo m_gachaInfo;
        private int m_currentPage;

        private int m_pictureMax;
        private int m_pictureNo;

        public SceneAnimeFilm(SceneMng scene, int characterID, string filmID, GachaInfo gachaInfo, int page)
        {
            m_scene = scene;
            m_characterID = characterID;
            m_filmID = filmID;
            m_gachaInfo = gachaInfo;
            m_currentPage = page;
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/film/film", OnButton);

            m_fileMng = new NAFileMng();
            m_pictureMax = 0;
            // Counts pictures by probing 01.png, 02.png, ... and stops at the first one missing,
            // so a gap ends the film there.
            while (m_fileMng.CheckFile(Picture(m_pictureMax) + ".png", 0))
            {
                // Picture n is added at index n, the index ShowPicture selects for it.
                m_fileMng.SetSelect(m_pictureMax);
                m_fileMng.Add(Picture(m_pictureMax));
                m_pictureMax++;
            }
            // Starts loading only after every picture is added; IsDone waits for the end.
            m_fileMng.LoadStart(true);
        }

        public override bool IsDone(byte count)
        {
            // Drives the loading, so it must run on each IsDone call.
            m_fileMng.Proc();
            return m_layout.FileWait() && m_fileMng.EndFlg();
        }

        public override void Init()
        {
            m_titleText = Text(m_layout.GetMesh((int)layOut_film.txtbox_title));
            // Every film master is searched; no match leaves the title blank, and with several
            // matches the last one's name stays.
            foreach (FilmMst data in DataBase.Inst().Master().Film().Values)
            {
                foreach (FilmList film in data.list)
                {
                    if (film.id == m_filmID)
                    {
                        m_titleText.Draw(film.name);
                    }
                }
            }
            m_countText = Text(m_layout.GetMesh((int)layOut_film.txt_js), NATextMesh.AnchorType.CENTER_MID);

            // With no pictures nothing is shown, the counter stays blank and taps on the picture
            // do nothing.
            if (m_pictureMax > 0)
            {
                ShowPicture(0);
            }
            FadeIn(Updata);
        }

        public override void Release()
        {
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
            if (m_fileMng != null)
            {
                m_fileMng.Release();
                m_fileMng = null;
            }
            ReleaseText(ref m_titleText);
            ReleaseText(ref m_countText);
        }

        private void Updata()
        {
            m_layout.Proc();
        }

        private void OnButton(NAButton button)
        {
            if (button.GetVarInt() == (int)layOut_film.btn_back)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                if (m_gachaInfo != null)
                {
                    FadeOut(new SceneGachaResult(m_scene, m_gachaInfo.id, true, 2, m_gachaInfo));
                }
                else
                {
                    FadeOut(new SceneCollectionBase(m_scene, CollectionMenu.emMenuType.AnimeFilm, m_currentPage, m_characterID, true));
                }
            }
            else if (m_pictureMax > 0)
            {
                // Wraps to the first: with 5 pictures, (4 + 1) % 5 = 0 takes 5/5 to 1/5.
                ShowPicture((m_pictureNo + 1) % m_pictureMax);
            }
        }

        private void ShowPicture(int no)
        {
            m_pictureNo = no;
            m_fileMng.SetSelect(no);
            m_layout.GetButton((int)layOut_film.film_00).ChangeMaterial(m_fileMng.GetMaterial());
            // Counts from 1, so picture 0 of 5 reads "1/5".
            m_countText.Draw((no + 1) + "/" + m_pictureMax);
        }

        /// <summary>Picture no's path (without extension), numbered from 01.</summary>
        private string Picture(int no)
        {
            // no 0 gives "film/<filmID>/01" and no 9 gives "10"; from no 99 on, the number takes
            // three digits.
            return "film/" + m_filmID + "/" + (no + 1).ToString("00");
        }
    }
}
