using System.Collections.Generic;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// A mini-collection gacha's screen as the story scenes come back to it (layOut_gacha_minicolle):
    /// the gacha's name, caption and items from the master data, nine a page. No gacha is drawn here.
    /// Back goes to the top menu.
    /// </summary>
    public class SceneGacha_minicolle : Scene
    {
        private const int ITEM_MAX = 9;
        private const int ITEM_IMAGE = (int)layOut_gacha_minicolle.btn_mini_01_01;
        private const int ITEM_TEXT = (int)layOut_gacha_minicolle.capter_01_01;

        private NALayOut m_layout;
        private NATextMesh m_titleText;
        private NATextMesh m_captionText;
        private NATextMesh m_pageText;
        private NATextMesh[] m_itemText = new NATextMesh[ITEM_MAX];

        private GachaInfo m_gachaInfo;
        private List<GachaItemList> m_itemList = new List<GachaItemList>();
        private int m_page;

        public SceneGacha_minicolle(SceneMng scene, GachaInfo gachaInfo)
        {
            m_scene = scene;
            m_gachaInfo = gachaInfo;
        }

        public override void Load(byte count)
        {
            m_layout = new NALayOut();
            m_layout.FileLoad("ui/gacha/gacha_minicolle", OnButton);
        }

        public override bool IsDone(byte count)
        {
            return m_layout.FileWait();
        }

        public override void Init()
        {
            m_titleText = Text(m_layout.GetMesh((int)layOut_gacha_minicolle.txtarea_title));
            m_captionText = Text(m_layout.GetMesh((int)layOut_gacha_minicolle.txtarea_txt));
            m_pageText = Text(m_layout.GetMesh((int)layOut_gacha_minicolle.txtbox_pagea));
            for (int i = 0; i < ITEM_MAX; i++)
            {
                m_itemText[i] = Text(m_layout.GetMesh(ITEM_TEXT + i));
            }

            GachaMst gacha;
            if (DataBase.Inst().Master().Gacha().TryGetValue(m_gachaInfo.id, out gacha))
            {
                m_titleText.Draw(gacha.name);
                m_captionText.Draw(gacha.caption);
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
                m_captionText.Release();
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
                case (int)layOut_gacha_minicolle.arr_left:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    ShowPage(m_page - 1);
                    break;
                case (int)layOut_gacha_minicolle.arr_right:
                    CommonSE.Inst().Play(CommonSE.SE_TYPE.SE001);
                    ShowPage(m_page + 1);
                    break;
                case (int)layOut_gacha_minicolle.btn_back:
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
            m_layout.GetButton((int)layOut_gacha_minicolle.arr_left).Visible(page > 0);
            m_layout.GetButton((int)layOut_gacha_minicolle.arr_right).Visible(page < pageMax - 1);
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
