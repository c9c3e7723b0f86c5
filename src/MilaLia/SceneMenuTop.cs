using System.Collections.Generic;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// The menu (layout "ui/menu/menu", layOut_menu): back to the title, the main and extra stories,
    /// the notices (InfoDialog, with the banners CommonBanner loads here and the login bonus card),
    /// the collection, the other menu, the dictionary and the silver shop. The shops, "play" and
    /// "recommend" buttons and the New marks have nothing to do and stay hidden. Each login bonus waiting
    /// for the player is claimed through RewardDialog when the menu opens; then an urgent notice is
    /// shown once a run.
    /// </summary>
    public class SceneMenuTop : Scene
    {
        /// <summary>The last load step.</summary>
        private const byte LOAD_END = 6;

        /// <summary>
        /// Static, so it lasts across scene changes and the urgent notice shows only once a run.
        /// </summary>
        private static bool s_urgentShown;

        private NALayOut m_layout;
        private InfoDialog m_info;
        private LoginBonusDialog m_bonus;
        private PurchaseGameMoneyDialog m_purchase;
        private RewardDialog m_reward;
        /// <summary>The keys of User().Login()[0].list waiting when the menu opened, and the next one to open.</summary>
        private List<int> m_bonusKeys;
        private int m_bonusNo;

        public SceneMenuTop(SceneMng scene)
            : base(scene)
        {
        }

        public override void Load(byte count)
        {
            switch (count)
            {
                case 0:
                    m_layout = new NALayOut();
                    m_layout.FileLoad("ui/menu/menu", OnButton);
                    break;
                case 1:
                    // Cleared first, so banners from an earlier visit are not kept.
                    CommonBanner.Ins().Clear();
                    CommonBanner.Ins().Load();
                    break;
                case 2:
                    m_info = new InfoDialog(ref m_scene);
                    m_info.Load(0);
                    break;
                case 3:
                    m_info.Load(1);
                    break;
                case 4:
                    m_bonus = new LoginBonusDialog();
                    m_bonus.Load(0);
                    break;
                case 5:
                    m_purchase = new PurchaseGameMoneyDialog(ref m_scene);
                    m_purchase.Load(0);
                    break;
                case LOAD_END:
                    m_reward = new RewardDialog(ref m_scene);
                    m_reward.Load(0);
                    break;
            }
        }

        public override bool IsDone(byte count)
        {
            bool done = false;
            switch (count)
            {
                case 0:
                    done = m_layout.FileWait();
                    break;
                case 1:
                    CommonBanner.Ins().Proc();
                    // Returns without OneMoreLoad, so the load count stays at 1 and Init sees the
                    // error.
                    if (CommonBanner.Ins().EndFlg() && CommonBanner.Ins().ErrorFlg())
                    {
                        // No more steps: Init shows the error.
                        return true;
                    }
                    done = CommonBanner.Ins().EndFlg();
                    break;
                case 2:
                    done = m_info.IsDone(0);
                    break;
                case 3:
                    done = m_info.IsDone(1);
                    break;
                case 4:
                    done = m_bonus.IsDone(0);
                    break;
                case 5:
                    done = m_purchase.IsDone(0);
                    break;
                case LOAD_END:
                    // The last step asks for no further step.
                    return m_reward.IsDone(0);
            }
            if (done)
            {
                m_scene.OneMoreLoad();
            }
            return done;
        }

        public override void Init()
        {
            // A count of 1 with a banner error means loading stopped at the banner step.
            if (m_scene.GetLoadCount() == 1 && CommonBanner.Ins().ErrorFlg())
            {
                CommonDialog.Inst().Open(CommonDialog.emType.OK, CommonDialog.emSize.Large);
                CommonDialog.Inst().SetTextDirect(TEXTDefine.DB_ERROR_TITLE, TEXTDefine.DB_ERROR_BANNER);
                m_mainFunc = BannerErrorWait;
                return;
            }
            // Unless every step has loaded, the dialogs below may not exist yet.
            if (m_scene.GetLoadCount() < LOAD_END)
            {
                return;
            }

            m_info.Init();
            m_bonus.Init();
            m_reward.Init();

            int[] hidden = {
                (int)layOut_menu.btn_shop1, (int)layOut_menu.btn_shop2, (int)layOut_menu.btn_s_play, (int)layOut_menu.btn_s_recomend,
            };
            foreach (int no in hidden)
            {
                m_layout.GetButton(no).Visible(false);
            }
            // Relies on every New mark lying between ui_new_main and ui_pop_icon in layOut_menu.
            for (int no = (int)layOut_menu.ui_new_main; no <= (int)layOut_menu.ui_pop_icon; no++)
            {
                m_layout.GetMesh(no).Visible(false);
            }
            DrawSilver();

            // Goes through this class's FadeIn, which also sets up the wait that then walks the
            // login bonuses.
            m_mainFunc = FadeIn;
        }

        public override void Release()
        {
            if (m_info != null)
            {
                m_info.Release();
                m_info = null;
            }
            if (m_bonus != null)
            {
                m_bonus.Release();
                m_bonus = null;
            }
            if (m_purchase != null)
            {
                m_purchase.Release();
                m_purchase = null;
            }
            if (m_reward != null)
            {
                m_reward.Release();
                m_reward = null;
            }
            if (m_layout != null)
            {
                m_layout.Release();
                m_layout = null;
            }
        }

        private void DrawSilver()
        {
            m_layout.GetButton((int)layOut_menu.btn_silver).TextDraw(DataBase.Inst().User().User().silver + TEXTDefine.CURRENCY_UNIT);
        }

        private void FadeIn()
        {
            m_fade.FadeIn(0, true);
            m_mainFunc = FadeInWait;
        }

        private void FadeInWait()
        {
            if (m_fade.EndFlg())
            {
                return;
            }
            // A copy of the keys present now, so the walk keeps its own order and count while
            // bonuses are claimed. Assumes Login() has an entry 0.
            m_bonusKeys = new List<int>(DataBase.Inst().User().Login()[0].list.Keys);
            m_bonusNo = 0;
            m_mainFunc = BonusNext;
        }

        /// <summary>Opens the next waiting login bonus; after the last, the urgent notice (once a run) or the menu.</summary>
        private void BonusNext()
        {
            if (m_bonusNo < m_bonusKeys.Count)
            {
                int key = m_bonusKeys[m_bonusNo++];
                m_reward.Open(DataBase.Inst().User().Login()[0].list[key], key);
                m_mainFunc = BonusWait;
                return;
            }
            // The menu by default; replaced below when the urgent notice opens.
            m_mainFunc = Update;
            if (!s_urgentShown && DataBase.Inst().Master().UrgentInfo() != null)
            {
                // Marked before opening, so the notice is never shown twice in a run.
                s_urgentShown = true;
                m_info.Open(InfoDialog.Info_Type.Emergency, m_bonus);
                m_mainFunc = InfoWait;
            }
        }

        private void Update()
        {
            m_layout.Proc();
        }

        /// <summary>The notices dialog answers Yes when it closes (a banner may change the scene first).</summary>
        private void InfoWait()
        {
            m_info.Proc();
            if (m_info.Result == DialogBase.emResult.Yes)
            {
                m_mainFunc = Update;
            }
        }

        /// <summary>The reward dialog answers Yes when the bonus is claimed or its error text is closed (the bonus then stays waiting).</summary>
        private void BonusWait()
        {
            m_reward.Proc();
            if (m_reward.Result == DialogBase.emResult.Yes)
            {
                // Closed only after its answer, then the next waiting bonus opens.
                m_reward.Close();
                m_mainFunc = BonusNext;
            }
        }

        private void PurchaseWait()
        {
            m_purchase.Proc();
            if (m_purchase.Result == DialogBase.emResult.Yes)
            {
                // Redraws the balance after a purchase.
                DrawSilver();
                m_purchase.Close();
                m_mainFunc = Update;
            }
        }

        private void BannerErrorWait()
        {
            CommonDialog.Inst().Proc();
            if (CommonDialog.Inst().Result == DialogBase.emResult.Yes)
            {
                CommonDialog.Inst().Close();
                m_scene.ChangeScene(new SceneTitle(m_scene));
                // Nothing more runs in this scene once the title is on its way.
                m_mainFunc = null;
            }
        }

        private void OnButton(NAButton button)
        {
            int id = button.GetVarInt();
            Scene next;
            // The title button plays SE003, as back buttons do elsewhere; every other button plays
            // SE001.
            CommonSE.Inst().Play(id == (int)layOut_menu.btn_title ? CommonSE.SE_TYPE.SE003 : CommonSE.SE_TYPE.SE001);
            switch (id)
            {
                case (int)layOut_menu.btn_title:
                    next = new SceneTitle(m_scene);
                    break;
                case (int)layOut_menu.btn_main:
                    next = new SceneSelectStory(m_scene, COMMDefine.StoryType.MainVolume, true);
                    break;
                case (int)layOut_menu.btn_another:
                    next = new SceneSelectStory(m_scene, COMMDefine.StoryType.Extra, true);
                    break;
                case (int)layOut_menu.btn__s_collection:
                    // The collection opens on the voice tab at the list of characters, not as a
                    // return.
                    next = new SceneCollectionBase(m_scene, CollectionMenu.emMenuType.Voice, 0, 0, false);
                    break;
                case (int)layOut_menu.btn__s_another:
                    next = new SceneOther(m_scene);
                    break;
                case (int)layOut_menu.btn_dictionary:
                    next = new SceneDictionary(m_scene, null, true);
                    break;
                case (int)layOut_menu.btn_s_news:
                    m_info.Open(m_bonus);
                    m_mainFunc = InfoWait;
                    return;
                case (int)layOut_menu.btn_silver:
                    m_purchase.Open(PurchaseGameMoneyDialog.emType.Normal);
                    m_mainFunc = PurchaseWait;
                    return;
                default:
                    // Any other button has nothing to do; its sound has already played.
                    return;
            }
            FadeOut(next);
        }
    }
}
