using System.Collections.Generic;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// A gacha's result screen as the voice, film and story scenes come back to it
    /// (layOut_gacha_result): the gacha's name and its items from the master data, six a page. No
    /// gacha is drawn here. Back and menu go to the top menu. SceneGacha_minicolle shows its own
    /// layout through the protected constructor.
    /// </summary>
    public class SceneGachaResult : Scene
    {
        private string m_layoutName;
        /// <summary>Items a page, and the parts of the first item's image and text.</summary>
        private int m_itemMax;
        private int m_itemImageNo;
        private int m_itemTextNo;
        /// <summary>The parts of the title, caption (-1: none), page and menu (-1: none).</summary>
        private int m_titleNo;
        private int m_captionNo;
        private int m_pageNo;
        private int m_menuNo;

        private NALayOut m_layout;
        private NATextMesh m_titleText;
        private NATextMesh m_captionText;
        private NATextMesh m_pageText;
        private NATextMesh[] m_itemText;

        private string m_gachaID;
        private List<GachaItemList> m_itemList = new List<GachaItemList>();
        private int m_page;

        /// <summary>
        /// bReturn (always true: coming back from an item), kind (1 a voice, 2 a film or story) and
        /// gachaInfo are what the callers had; the screen is the same for all.
        /// </summary>
        public SceneGachaResult(SceneMng scene, string gachaID, bool bReturn, int kind = 0, GachaInfo gachaInfo = null)
            : this(scene, gachaID, "ui/gacha/gacha_result", 6, (int)layOut_gacha_result.sam_tme_01, (int)layOut_gacha_result.txtbox_01,
                (int)layOut_gacha_result.txtbox_title, -1, (int)layOut_gacha_result.txtbox_pagea, (int)layOut_gacha_result.btn_menu)
        {
        }

        /// <summary>
        /// Another gacha layout with its parts; back and the arrows sit at the same parts in every
        /// gacha layout (btn_back, arr_left, arr_right).
        /// </summary>
        protected SceneGachaResult(SceneMng scene, string gachaID, string layoutName, int itemMax, int itemImageNo, int itemTextNo,
            int titleNo, int captionNo, int pageNo, int menuNo)
            : base(scene)
        {
            m_gachaID = gachaID;
            m_layoutName = layoutName;
            m_itemMax = itemMax;
            m_itemImageNo = itemImageNo;
            m_itemTextNo = itemTextNo;
            m_titleNo = titleNo;
            m_captionNo = captionNo;
            m_pageNo = pageNo;
            m_menuNo = menuNo;
            m_itemText = new NATextMesh[itemMax];
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad(m_layoutName, OnButton);
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            m_titleText = Text(m_layout.GetMesh(m_titleNo));
            if (m_captionNo >= 0)
            {
                m_captionText = Text(m_layout.GetMesh(m_captionNo));
            }
            m_pageText = Text(m_layout.GetMesh(m_pageNo));
            for (int i = 0; i < m_itemMax; i++)
            {
                m_itemText[i] = Text(m_layout.GetMesh(m_itemTextNo + i));
            }

            GachaMst gacha;
            if (DataBase.Inst().Master().Gacha().TryGetValue(m_gachaID, out gacha))
            {
                m_titleText.Draw(gacha.name);
                if (m_captionText != null)
                {
                    m_captionText.Draw(gacha.caption);
                }
                m_itemList = gacha.itemlist;
            }
            ShowPage(0);
            FadeIn(Updata);
        }

        public override void Release()
        {
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
            ReleaseText(ref m_titleText);
            ReleaseText(ref m_captionText);
            ReleaseText(ref m_pageText);
            for (int i = 0; i < m_itemMax; i++)
            {
                ReleaseText(ref m_itemText[i]);
            }
        }

        private void Updata()
        {
            m_layout.Proc();
        }

        private void OnButton(NAButton button)
        {
            int id = button.GetVarInt();
            if (id == (int)layOut_gacha_result.arr_left || id == (int)layOut_gacha_result.arr_right)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                ShowPage(m_page + (id == (int)layOut_gacha_result.arr_left ? -1 : 1));
            }
            else if (id == (int)layOut_gacha_result.btn_back || id == m_menuNo)
            {
                CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                FadeOut(new SceneMenuTop(m_scene));
            }
        }

        private void ShowPage(int page)
        {
            m_page = page;
            for (int i = 0; i < m_itemMax; i++)
            {
                int no = page * m_itemMax + i;
                m_layout.GetMesh(m_itemImageNo + i).Visible(no < m_itemList.Count);
                m_itemText[i].Draw(no < m_itemList.Count ? m_itemList[no].caption : string.Empty);
            }
            int pageMax = Mathf.Max(1, (m_itemList.Count + m_itemMax - 1) / m_itemMax);
            m_layout.GetButton((int)layOut_gacha_result.arr_left).Visible(page > 0);
            m_layout.GetButton((int)layOut_gacha_result.arr_right).Visible(page < pageMax - 1);
            m_pageText.Draw((page + 1) + "/" + pageMax);
        }
    }
}
