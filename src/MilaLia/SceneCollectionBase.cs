using System.Collections.Generic;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The collection: tabs for anime films, voices and drama CDs (layOut_collection_base), a page of
    /// the characters that have entries of the chosen kind (layOut_collection_top) and a page of one
    /// character's entries from the master data (layOut_collection_chara). An entry opens its player,
    /// or its download first when its pack is not on the device. Coming back (bReturn) shows the
    /// character's entries at the page that was left.
    /// </summary>
    public class SceneCollectionBase : Scene
    {
        /// <summary>Characters or entries on one page.</summary>
        private const int PAGE_MAX = 6;
        /// <summary>The first of the six slots in layOut_collection_top / layOut_collection_chara.</summary>
        private const int TOP_SLOT = (int)layOut_collection_top.clc_tme_01;
        /// <summary>
        /// Slot i is CHARA_SLOT + i, so the six slots must stay consecutive layOut_collection_chara
        /// values.
        /// </summary>
        private const int CHARA_SLOT = (int)layOut_collection_chara.clc_btn01;

        private NALayOut m_base;
        private NALayOut m_top;
        private NALayOut m_chara;
        private GameObject m_topParent;
        private GameObject m_charaParent;
        private NATextMesh m_titleText;
        private NATextMesh m_topPageText;
        private NATextMesh m_charaPageText;

        private CollectionMenu.emMenuType m_type;
        private int m_currentPage;
        private int m_characterID;
        private bool m_bReturn;
        /// <summary>
        /// Page of the character list; m_currentPage is the page of one character's entries.
        /// </summary>
        private int m_charaPage;

        /// <summary>The characters with entries of m_type, in the master's character order.</summary>
        private List<CharacterMst> m_charaList = new List<CharacterMst>();
        /// <summary>The shown character's entries (ids and names) of m_type.</summary>
        private List<string> m_idList = new List<string>();
        /// <summary>
        /// Same order as m_idList: index n holds the name of entry n.
        /// </summary>
        private List<string> m_nameList = new List<string>();

        public SceneCollectionBase(SceneMng scene, CollectionMenu.emMenuType type, int page, int characterID, bool bReturn)
        {
            m_scene = scene;
            m_type = type;
            m_currentPage = page;
            m_characterID = characterID;
            m_bReturn = bReturn;
        }

        public override void Load(byte count)
        {
            m_base = new NALayOut();
            m_base.FileLoad("ui/collection/collection_base", OnBaseButton);
            m_top = new NALayOut();
            m_top.FileLoad("ui/collection/collection_top", OnTopButton);
            m_chara = new NALayOut();
            m_chara.FileLoad("ui/collection/collection_chara", OnCharaButton);
        }

        public override bool IsDone(byte count)
        {
            return m_base.FileWait() && m_top.FileWait() && m_chara.FileWait();
        }

        public override void Init()
        {
            // Each page gets its own parent, so ShowTop and ShowChara can switch a whole page with
            // SetActive.
            m_topParent = new GameObject("collection_top");
            m_top.SetParent(m_topParent);
            m_charaParent = new GameObject("collection_chara");
            m_chara.SetParent(m_charaParent);

            m_base.GetButton((int)layOut_collection_base.btn_story).TextDraw("アニメフィルム");
            m_base.GetButton((int)layOut_collection_base.btn_voice).TextDraw("ボイス");
            m_base.GetButton((int)layOut_collection_base.btn_anther).TextDraw("ドラマCD");
            m_titleText = Text(m_base.GetMesh((int)layOut_collection_base.txtbox_title));
            m_topPageText = Text(m_top.GetMesh((int)layOut_collection_top.txtbox_pagea));
            m_charaPageText = Text(m_chara.GetMesh((int)layOut_collection_chara.txtbox_pagea));

            // Must come before the page is worked out, since it fills m_charaList.
            SetType(m_type);
            if (m_bReturn)
            {
                // The character page holding the one that was left: index 8 gives page 1. If the
                // character has no entries of this kind, FindIndex gives -1 and Max makes it page
                // 0.
                m_charaPage = Mathf.Max(0, m_charaList.FindIndex(c => c.id == m_characterID)) / PAGE_MAX;
                ShowChara();
            }
            else
            {
                ShowTop();
            }
            FadeIn(Updata);
        }

        public override void Release()
        {
            ReleaseText(ref m_titleText);
            ReleaseText(ref m_topPageText);
            ReleaseText(ref m_charaPageText);
            if (m_base != null)
            {
                m_base.Release();
                m_base = null;
            }
            if (m_top != null)
            {
                m_top.Release();
                m_top = null;
            }
            if (m_chara != null)
            {
                m_chara.Release();
                m_chara = null;
            }
            if (m_topParent != null)
            {
                GameObject.Destroy(m_topParent);
                m_topParent = null;
            }
            if (m_charaParent != null)
            {
                GameObject.Destroy(m_charaParent);
                m_charaParent = null;
            }
        }

        private void Updata()
        {
            m_base.Proc();
            m_top.Proc();
            m_chara.Proc();
        }

        /// <summary>Back, and the tabs (anime film, voice, drama CD).</summary>
        private void OnBaseButton(NAButton button)
        {
            switch (button.GetVarInt())
            {
                case (int)layOut_collection_base.btn_back:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                    // From a character's entries, back returns to the characters; from the
                    // characters it leaves the collection.
                    if (m_charaParent.activeSelf)
                    {
                        ShowTop();
                        return;
                    }
                    FadeOut(new SceneMenuTop(m_scene));
                    return;
                case (int)layOut_collection_base.btn_story:
                    SetType(CollectionMenu.emMenuType.AnimeFilm);
                    break;
                case (int)layOut_collection_base.btn_voice:
                    SetType(CollectionMenu.emMenuType.Voice);
                    break;
                case (int)layOut_collection_base.btn_anther:
                    SetType(CollectionMenu.emMenuType.Other);
                    break;
            }
            // Every tab and any other id land here, and the list of characters starts again at its
            // first page.
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            // Reset because the new kind's character list may have fewer pages.
            m_charaPage = 0;
            ShowTop();
        }

        /// <summary>Page arrows and the character slots.</summary>
        private void OnTopButton(NAButton button)
        {
            int id = button.GetVarInt();
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            if (id == (int)layOut_collection_top.arr_left)
            {
                m_charaPage--;
                ShowTop();
            }
            else if (id == (int)layOut_collection_top.arr_right)
            {
                m_charaPage++;
                ShowTop();
            }
            else
            {
                // Slot to list index: page 1, third slot (TOP_SLOT + 2) gives 1 * 6 + 2 = 8. Slots
                // past the list are hidden, so the index stays in range.
                m_characterID = m_charaList[m_charaPage * PAGE_MAX + id - TOP_SLOT].id;
                // Another character's entries always start at their first page.
                m_currentPage = 0;
                ShowChara();
            }
        }

        /// <summary>Page arrows and the entry slots.</summary>
        private void OnCharaButton(NAButton button)
        {
            int id = button.GetVarInt();
            CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
            if (id == (int)layOut_collection_chara.arr_left)
            {
                m_currentPage--;
                ShowChara();
            }
            else if (id == (int)layOut_collection_chara.arr_right)
            {
                m_currentPage++;
                ShowChara();
            }
            else
            {
                // Same slot-to-index mapping as the character slots, over m_idList.
                OpenEntry(m_currentPage * PAGE_MAX + id - CHARA_SLOT);
            }
        }

        /// <summary>
        /// Opens entry index of the shown list: a film or track whose pack is on the device in its
        /// player, else its download. The player steps through the whole list.
        /// </summary>
        private void OpenEntry(int index)
        {
            // The voice scenes receive this same instance; a film only uses it for the directory
            // check.
            NAFileMng fileMng = new NAFileMng();
            string id = m_idList[index];
            Scene next;
            if (m_type == CollectionMenu.emMenuType.AnimeFilm)
            {
                // A film's pack is taken as present when its directory exists; SceneAnimeFilm then
                // probes the pictures in it.
                if (fileMng.CheckDir("film/" + id))
                {
                    next = new SceneAnimeFilm(m_scene, m_characterID, id, null, m_currentPage);
                }
                else
                {
                    next = new SceneAnimeFilmDownLoad(m_scene, m_characterID, id, null, m_currentPage);
                }
            }
            else
            {
                // Keyed by position 0 to Count - 1, so index is also the key of the chosen track.
                Dictionary<int, string> list = new Dictionary<int, string>();
                for (int i = 0; i < m_idList.Count; i++)
                {
                    list.Add(i, m_idList[i]);
                }
                // The same check SceneVoice makes before stepping to a track.
                if (fileMng.CheckFile("cd/header/" + id, 4))
                {
                    next = new SceneVoice(m_scene, m_characterID, index, list, string.Empty, SceneVoice.emReturnType.Collection, fileMng, m_currentPage);
                }
                else
                {
                    next = new SceneVoiceDownLoad(m_scene, m_characterID, index, list, string.Empty, SceneVoice.emReturnType.Collection, m_currentPage, fileMng);
                }
            }
            FadeOut(next);
        }

        /// <summary>Picks the kind of entries and the characters that have some.</summary>
        private void SetType(CollectionMenu.emMenuType type)
        {
            m_type = type;
            m_charaList.Clear();
            foreach (CharacterMst chara in DataBase.Inst().Master().Chara())
            {
                // Overwrites m_idList and m_nameList each time; afterwards they hold the last
                // character's entries, so ShowChara fills them again.
                Entries(chara.id);
                if (m_idList.Count > 0)
                {
                    m_charaList.Add(chara);
                }
            }
        }

        /// <summary>Fills m_idList/m_nameList with the character's entries of m_type.</summary>
        private void Entries(int characterID)
        {
            m_idList.Clear();
            m_nameList.Clear();
            MasterInterface master = DataBase.Inst().Master();
            // A character missing from the kind's master dictionary gets no entries and is left
            // out of m_charaList.
            if (m_type == CollectionMenu.emMenuType.Voice && master.Voice().ContainsKey(characterID))
            {
                foreach (VoiceList data in master.Voice()[characterID].list)
                {
                    m_idList.Add(data.id);
                    m_nameList.Add(data.name);
                }
            }
            else if (m_type == CollectionMenu.emMenuType.Other && master.CD().ContainsKey(characterID))
            {
                foreach (CDList data in master.CD()[characterID].list)
                {
                    m_idList.Add(data.id);
                    m_nameList.Add(data.name);
                }
            }
            else if (m_type == CollectionMenu.emMenuType.AnimeFilm && master.Film().ContainsKey(characterID))
            {
                foreach (FilmList data in master.Film()[characterID].list)
                {
                    m_idList.Add(data.id);
                    m_nameList.Add(data.name);
                }
            }
        }

        /// <summary>Shows the page m_charaPage of the characters.</summary>
        private void ShowTop()
        {
            m_topParent.SetActive(true);
            m_charaParent.SetActive(false);
            m_titleText.Draw(TypeName());
            for (int i = 0; i < PAGE_MAX; i++)
            {
                int no = m_charaPage * PAGE_MAX + i;
                NAButton slot = m_top.GetButton(TOP_SLOT + i);
                // Hidden slots take no taps, so OnTopButton never indexes past m_charaList.
                slot.Visible(no < m_charaList.Count);
                // Clears the label of an empty slot so a shorter page shows no old name.
                slot.TextDraw(no < m_charaList.Count ? m_charaList[no].name : string.Empty);
            }
            PageArrow(m_top.GetButton((int)layOut_collection_top.arr_left), m_top.GetButton((int)layOut_collection_top.arr_right),
                m_topPageText, m_charaPage, m_charaList.Count);
        }

        /// <summary>Shows the page m_currentPage of m_characterID's entries.</summary>
        private void ShowChara()
        {
            m_topParent.SetActive(false);
            m_charaParent.SetActive(true);
            Entries(m_characterID);
            string name = string.Empty;
            // An id missing from the master leaves the name empty; with duplicates the last one
            // wins.
            foreach (CharacterMst chara in DataBase.Inst().Master().Chara())
            {
                if (chara.id == m_characterID)
                {
                    name = chara.name;
                }
            }
            // A full-width space separates the kind and the character's name.
            m_titleText.Draw(TypeName() + "　" + name);
            for (int i = 0; i < PAGE_MAX; i++)
            {
                int no = m_currentPage * PAGE_MAX + i;
                NAButton slot = m_chara.GetButton(CHARA_SLOT + i);
                slot.Visible(no < m_idList.Count);
                slot.TextDraw(no < m_idList.Count ? m_nameList[no] : string.Empty);
            }
            PageArrow(m_chara.GetButton((int)layOut_collection_chara.arr_left), m_chara.GetButton((int)layOut_collection_chara.arr_right),
                m_charaPageText, m_currentPage, m_idList.Count);
        }

        /// <summary>Arrows only where there is a page to go to, and "page/pages".</summary>
        private static void PageArrow(NAButton left, NAButton right, NATextMesh text, int page, int count)
        {
            // Rounds up, with at least one page: 0 entries give "1/1", 6 give 1 page, 7 give 2.
            int pageMax = Mathf.Max(1, (count + PAGE_MAX - 1) / PAGE_MAX);
            left.Visible(page > 0);
            right.Visible(page < pageMax - 1);
            text.Draw((page + 1) + "/" + pageMax);
        }

        private string TypeName()
        {
            switch (m_type)
            {
                case CollectionMenu.emMenuType.AnimeFilm:
                    return "アニメフィルム";
                case CollectionMenu.emMenuType.Other:
                    return "ドラマCD";
            }
            // Voice and any other kind.
            return "ボイス";
        }

    }
}
