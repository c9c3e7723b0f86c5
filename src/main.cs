/*
 * Root Unity component that starts the game. Start targets 30 fps, initializes the resource,
 * payment, utility, touch, save-data and database singletons, chooses the download URL and opens
 * the splash scene. Each frame clears the screen, updates the frame timer, runs the scene and then
 * the utility processing. OnDestroy releases all of these.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using MilaLia;
using PrileLin;



public class main : MonoBehaviour
{
    private SceneMng m_scene;

    void Start()
    {
        Application.targetFrameRate = 30;

        //資源管理化 初期化
        ResourceManager.Initialize();
        
		/***********  HSP  ***********/

        NAHspPaymentController.Initialize();

        PrileLin.NAUtil.Init();

        NAUtil.Orientation(ScreenOrientation.LandscapeLeft); //landscapeRight or landscapeLeft

        NATouch.Initialize();

        NAFileSave.Inst().LoadInit();

        DataBase.Inst();

        //real用
        GameState.DL_URL = URLDefine.BASE_URL;
        string app_url = NAFileSave.Inst().Version().app_url;
        // A non-empty app_url from the saved version data overrides the built-in BASE_URL, for
        // example to point downloads at another server.
        if (!string.IsNullOrEmpty(app_url))
        {
            GameState.DL_URL = app_url;
        }

        NADebug.Log("dl_url:" + GameState.DL_URL);

        m_scene = new SceneMng();
        m_scene.Init(SceneMng.emSceneNo.Splash);

    }

    void OnApplicationPause(bool pauseStatus)
    {
        NADebug.Log("pause:" + pauseStatus);

        // Only pausing is passed on; when the app resumes, SetPause is not called here.
        if( pauseStatus == true )
        {
            GameState.SetPause( pauseStatus ) ;
        }
    }

    void OnDestroy()
    {
        if (m_scene != null)
        {
            m_scene.Release();
        }

        NAFileSave.Inst().Release();
        DataBase.Inst().Release();
        
        //資源管理化 解放
        ResourceManager.Release();
    }



    void Update()
    {
        //背景クリア
        GL.Clear(true, true, Color.black);

        //1/FPSごとの計測　（リアルタイム時間に依存しない処理のため）
        NARealTime.Update();

        
        
        if (m_scene != null)
        {
            m_scene.Proc();
        }
            
        NAUtil.Proc();
    }
    
    void OnGUI()
    {
        if (m_scene != null)
        {
            m_scene.Gui();
        }
    }
}
