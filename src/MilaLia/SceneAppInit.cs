using System.IO;
using UnityEngine;
using PrileLin;

namespace MilaLia
{
    /// <summary>
    /// Starts the game again after the player's account changed (SceneOther, PurchaseGameMoneyDialog:
    /// "アカウントが初期化されました。アプリを再起動します"). When GameState.AllDeleteFlag() says so,
    /// every file the game keeps on the device (save data and downloads) is deleted first; then the
    /// game goes back to the splash scene, as a freshly started app does.
    /// </summary>
    public class SceneAppInit : Scene
    {
        /// <summary>NAFileSave's folder under persistentDataPath.</summary>
        private const string SAVE_DIR = "savedata";

        public SceneAppInit(SceneMng scene)
            : base(scene)
        {
        }

        public override void Init()
        {
            if (GameState.AllDeleteFlag())
            {
                DeleteLocalData(false);
                NAFileSave.Inst().LoadInit();
            }
            // A started app has no account change pending, so the splash's login keeps the account
            // HSP is in now.
            NAHsp.IS_CHANGED_ID = false;
            m_mainFunc = Change;
        }

        private void Change()
        {
            m_scene.ChangeScene(SceneMng.emSceneNo.Splash);
            m_mainFunc = null;
        }

        /// <summary>
        /// Deletes everything under persistentDataPath; with keepSave the save data stays (the title's
        /// data renewal).
        /// </summary>
        public static void DeleteLocalData(bool keepSave)
        {
            DirectoryInfo dir = new DirectoryInfo(Application.persistentDataPath);
            if (!dir.Exists)
            {
                return;
            }
            foreach (DirectoryInfo sub in dir.GetDirectories())
            {
                if (!keepSave || sub.Name != SAVE_DIR)
                {
                    sub.Delete(true);
                }
            }
            foreach (FileInfo file in dir.GetFiles())
            {
                file.Delete();
            }
            NADebug.Log("local data deleted" + (keepSave ? " (save data kept)" : ""));
        }
    }
}
