using System.Collections.Generic;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// A gacha's result screen as the voice, film and story scenes come back to it
    /// (layOut_gacha_result): the gacha's name and its items from the master data, six a page. No
    /// gacha is drawn here. Back and menu go to the top menu.
    /// </summary>
    public class SceneGachaResult : Scene
    {
        private const int ITEM_MAX = 6;
        private const int ITEM_IMAGE = (int)layOut_gacha_result.sam_tme_01;
        private const int ITEM_TEXT = (int)layOut_gacha_result.txtbox_01;

        private NALayOut m_layout;
        private NATextMesh m_titleText;
        private NATextMesh m_pageText;
        private NATextMesh[] m_itemText = new NATextMesh[ITEM_MAX];

        private string m_gachaID;
        private List<GachaItemList> m_itemList = new List<GachaItemList>();
        private int m_page;

        /// <summary>
        /// bReturn (always true: coming back from an item), kind (1 a voice, 2 a film or story) and
        /// gachaInfo are what the callers had; the screen is the same for all.
        /// </summary>
        public SceneGachaResult(SceneMng scene, string gachaID, bool bReturn, int kind = 0, GachaInfo gachaInfo = null)
        {
            m_scene = scene;
            m_gachaID = gachaID;
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/gacha/gacha_result", OnButton);
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            m_titleText = Text(m_layout.GetMesh((int)layOut_gacha_result.txtbox_title));
            m_pageText = Text(m_layout.GetMesh((int)layOut_gacha_result.txtbox_pagea));
            for (int i = 0; i < ITEM_MAX; i++)
            {
                m_itemText[i] = Text(m_layout.GetMesh(ITEM_TEXT + i));
            }

            GachaMst gacha;
            if (DataBase.Inst().Master().Gacha().TryGetValue(m_gachaID, out gacha))
            {
                m_titleText.Draw(gacha.name);
                m_itemList = gacha.itemlist;
            }
            ShowPage(0);
            m_mainFunc = FadeIn;
        }

        public override void Release()
        {
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
            if (m_titleText != null)
            {
                m_titleText.Release();
                m_pageText.Release();
                for (int i = 0; i < ITEM_MAX; i++)
                {
                    m_itemText[i].Release();
                }
                m_titleText = null;
            }
        }

        public override void Proc()
        {
            if (m_mainFunc != null)
            {
                m_mainFunc();
            }
        }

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

        private void Updata()
        {
            m_layout.Proc();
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
                m_scene.ChangeScene(new SceneMenuTop(m_scene));
                m_mainFunc = null;
            }
        }

        private void OnButton(NAButton button)
        {
            switch (button.GetVarInt())
            {
                case (int)layOut_gacha_result.arr_left:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    ShowPage(m_page - 1);
                    break;
                case (int)layOut_gacha_result.arr_right:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    ShowPage(m_page + 1);
                    break;
                case (int)layOut_gacha_result.btn_back:
                case (int)layOut_gacha_result.btn_menu:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE003);
                    m_mainFunc = FadeOut;
                    break;
            }
        }

        private void ShowPage(int page)
        {
            m_page = page;
            for (int i = 0; i < ITEM_MAX; i++)
            {
                int no = page * ITEM_MAX + i;
                m_layout.GetMesh(ITEM_IMAGE + i).Visible(no < m_itemList.Count);
                m_itemText[i].Draw(no < m_itemList.Count ? m_itemList[no].caption : string.Empty);
            }
            int pageMax = Mathf.Max(1, (m_itemList.Count + ITEM_MAX - 1) / ITEM_MAX);
            m_layout.GetButton((int)layOut_gacha_result.arr_left).Visible(page > 0);
            m_layout.GetButton((int)layOut_gacha_result.arr_right).Visible(page < pageMax - 1);
            m_pageText.Draw((page + 1) + "/" + pageMax);
        }

        private static NATextMesh Text(NAMesh mesh)
        {
            NATextMesh text = new NATextMesh();
            text.SetPositionToNAMesh(mesh, NATextMesh.AnchorType.LEFT_MID, true);
            text.FontSize(18);
            return text;
        }
    }
}
