using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// A mini-collection gacha's screen as the story scenes come back to it (layOut_gacha_minicolle):
    /// SceneGachaResult's screen with the gacha's caption and nine items a page. No gacha is drawn
    /// here. Back goes to the top menu.
    /// </summary>
    public class SceneGacha_minicolle : SceneGachaResult
    {
        public SceneGacha_minicolle(SceneMng scene, GachaInfo gachaInfo)
            : base(scene, gachaInfo.id, "ui/gacha/gacha_minicolle", 9, (int)layOut_gacha_minicolle.btn_mini_01_01, (int)layOut_gacha_minicolle.capter_01_01,
                (int)layOut_gacha_minicolle.txtarea_title, (int)layOut_gacha_minicolle.txtarea_txt, (int)layOut_gacha_minicolle.txtbox_pagea, -1)
        {
        }
    }
}
