/*
 * Keeps the game's session with the HSP SDK in static state and exposes it through polling
 * methods. Request methods such as Login, Profile, DispCode and TransferKey clear their flags,
 * start an SDK call and return at once. The SDK answers later through the NAHspCallBack adapters
 * or the two delegates, which fill the fields and set the flags that callers poll, such as
 * LoginFlg or DispKeyProgress. IS_HSP is raised when an SDK screen or request starts, and lowered
 * by a UI close or a finished transfer. A successful account transfer leaves IS_CHANGED_ID set, so
 * the next Login logs in again.
 */
using System;

using PrileLin;

// HSP管理
public class NAHsp
{
    // -------------------------------------
    // メンバー変数
    // -------------------------------------
    private static bool m_loginFlg;
    /// <summary>
    /// Starts true, so LoginSuccessFlg reports success before any request; Login sets it false
    /// until Response_Login stores the real result.
    /// </summary>
    private static bool m_loginSuccess = true;
    /// <summary>
    /// Code, detail code and message come from the most recent login response, whether it succeeded
    /// or not.
    /// </summary>
    private static int m_code;
    private static int m_detailCode;
    private static string m_message;
    private static bool m_profileFlg;
    private static bool m_profileSuccess = true;
    private static string m_memberNo = string.Empty;
    /// <summary>
    /// Set by OnMyProfileLoad even when the load fails; Sno reads it only after a successful load.
    /// </summary>
    private static HSPMyProfile m_profile;
    private static string m_ticket = string.Empty;

    private static bool m_dispKeySuccess;                               // 表示キー取得成功フラグ
    private static bool m_dispKeyProgress;                              // 表示キー取得処理中
    private static string m_dispKey = string.Empty;                     // 表示キー
    private static string m_dispKeyResult = string.Empty;               // 表示キー取得結果

    private static bool m_transferKeySuccess;                           // 引継ぎキー実行成功フラグ
    private static bool m_transferKeyProgress;                          // 引継ぎキー取得処理中
    private static string m_transferKeyResult = string.Empty;           // 引継ぎキー実行結果

    private static HSPUtil.HSPAgeRequirement m_ageRequirement;          // 年齢制限

    // HSP起動時のcallbackを判別
    public static bool IS_HSP = false; 
    // デバイスIDが変更されたか確認
    public static bool IS_CHANGED_ID = false;
    // 年齢制限認証の結果が帰ってきたか
    public static bool IS_CHECKEND_AGE = false;

    // 引継コード取得
    private static HSPCore.DataDelegate onLoadTransferKey = delegate(HSPResult result, string key)
    {
        // Runs when the LoadTransferKey call started by DispCode answers. On success only the key
        // is stored, and m_dispKeyResult keeps the empty string that DispCode set.
        m_dispKeySuccess = result.IsSuccess();
        if(m_dispKeySuccess)
        {
            m_dispKey = key;
        }
        else
        {
            m_dispKeyResult = string.Format("エラーが発生しました。\ncode:{0}\nmessage:{1}", result.GetDetailCode(), result.GetMessage());
        }
        // Progress is cleared last, so a caller that sees it false can already read the key or the
        // message.
        m_dispKeyProgress = false;
    };   

    // 引継コード実行
    private static HSPCore.ResultDelegate onTransferAccount = delegate(HSPResult result)
    {
        // Runs when the TransferAccount call started by TransferKey answers. One specific result
        // code gets a fixed message, and every other outcome gets the formatted code and message.
        m_transferKeySuccess = result.IsSuccess();
        if(result.GetCode() == 0x210003)
        {
            m_transferKeyResult = "無効な引継ぎコードです。";
        }
        else
        {
            m_transferKeyResult = string.Format("エラーが発生しました。\ncode:{0}\nmessage:{1}", result.GetDetailCode(), result.GetMessage());
        }
        // The result is read before OnChangeGuestMemberNo disposes it, and IS_HSP is lowered only
        // after that.
        m_transferKeyProgress = false;
        OnChangeGuestMemberNo(result);
        IS_HSP = false;
    };

    // -------------------------------------
    // メンバー関数
    // -------------------------------------
    // 初期化
    public static void Init()
    {
        int cpId = 0;
        string gameId = "YOUR_GAME_ID";
        string gameVer = DeviceMemory.BundleVersion();

        // A failed CreateInstance is only logged, and the UI listener below is still registered.
        if(!HSPCore.CreateInstance(cpId, gameId, gameVer))
        {
            NADebug.Log("HSPエラー");
        }

        // The listener raises IS_HSP when an SDK screen shows and lowers it when the screen
        // closes.
        HSPUiLauncher.GetInstance().AddUiEventListener(new NAHspCallBack.UiEventListerner());
    }

    // HSPのメンテナンスチェック
    public static bool isMainte()
    {
        // Any of the three inspection launching states counts as maintenance; every other state
        // returns false.
        HSPServiceProperties.HSPLaunchingState emState = HSPCore.GetInstance().GetServiceProperties().GetLaunchingState();
        if((emState == HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_HANGAME_INSPECTION)
            || (emState == HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_GAME_INSPECTION)
            || (emState == HSPServiceProperties.HSPLaunchingState.HSP_LAUNCHINGSTATE_PLATFORM_INSPECTION))
        {
            return true;
        }
        
        return false;
    }

    // ログイン
    public static void Login(bool bResume)
    {
        // 引継ぎID→再ログイン
        if(IS_CHANGED_ID)
        {
            // After a transfer, a login is requested whatever the SDK state is. In this class only
            // a failed transfer clears IS_CHANGED_ID, so while it stays set each call takes this
            // branch.
            m_loginFlg = false;
            m_loginSuccess = false;

            // bResume picks the HSPCore.Login overload that takes a bool, passed false; otherwise
            // the guest-provider overload is used.
            if (bResume)
            {
                HSPCore.GetInstance().Login(false, new NAHspCallBack.LoginCD());
            }
            else
            {
                HSPCore.GetInstance().Login(HSPCore.HSPOAuthProviderType.GUEST, new NAHspCallBack.LoginCD());
            }

            return;
        }

        // The current member number is saved before any new login. It is an empty string if no
        // login response has arrived yet.
        GameState.SetBeforeSno(GetMemberNo());
        IS_CHANGED_ID = false;

        HSPCore.HSPState emState = HSPCore.GetInstance().GetState();	// HSPの状態を取得
        // Only an offline or init state triggers a login; otherwise the existing session and
        // flags are kept.
        if(emState == HSPCore.HSPState.HSP_STATE_OFFLINE				// 通信は使われていない
            || emState == HSPCore.HSPState.HSP_STATE_INIT)
        {												
            m_loginFlg = false;
            m_loginSuccess = false;
        
            // HSPにログイン要求をする
            if(bResume)
            {
                HSPCore.GetInstance().Login(false, new NAHspCallBack.LoginCD());
            }
            else
            {
                HSPCore.GetInstance().Login(HSPCore.HSPOAuthProviderType.GUEST, new NAHspCallBack.LoginCD());
            }
        }
    }

    // プロフィール
    public static void Profile()
    {
        // Both profile flags drop until OnMyProfileLoad runs, so ProfileFlg turning true marks the
        // end of the load.
        IS_HSP = true;
        m_profileFlg = false;
        m_profileSuccess = false;

        HSPMyProfile.LoadMyProfile(new NAHspCallBack.LoadMyProfileCB());
           
    }

    // サポート窓口（カスタマーサポート）
    public static void Supports()
    {
        // Each launcher raises IS_HSP first; UiEventListerner.OnClose lowers it when the screen
        // closes.
        IS_HSP = true;
        HSPUiUri uri = HSPUiFactory.GetUiUri("supports.cscenter");
        HSPUiLauncher.GetInstance().Launch(uri);
    }

    // HSPお知らせ一覧
    public static void HspInfo()
    {
        IS_HSP = true;
        // HSPお知らせ一覧

        HSPUiUri uri = HSPUiFactory.GetUiUri("webview");
        // The member number goes into the sno parameter, so before login the page gets an empty
        // value.
        uri.SetParameter("weburl", string.Format("https://hsp.touch.hangame.co.jp/ghsp/inquiry.nhn?cpid=PA&gid=YOUR_GAME_ID&sno={0}&gver=1.0&pver=1.0", GetMemberNo()));
        uri.SetParameter("_gnbShow", "false");
        HSPUiLauncher.GetInstance().Launch(uri);
    }

    // 引継ぎ管理
    public static void HSPRequestMappingToAccount()
    {
        IS_HSP = true;
        HSPUiUri uri = HSPUiFactory.GetUiUri("settings.account");
        HSPUiLauncher.GetInstance().Launch(uri);
    }

    // プロフィール
    public static void HspProfile()
    {
        IS_HSP = true;
        // プロファイル
        HSPUiUri uri = HSPUiFactory.GetUiUri("profile.myprofile");
        HSPUiLauncher.GetInstance().Launch(uri);
    }

    // HSPヘルプ
    public static void HspHelp()
    {
        IS_HSP = true;
        // HSPヘルプ
        HSPUiUri uri = HSPUiFactory.GetUiUri("webview");
        uri.SetParameter("weburl", "http://hsp.touch.hangame.co.jp/help/notice/index.nhn?m=read&bbsid=2513&docid=9051313");
        uri.SetParameter("_gnbShow", "false");
        HSPUiLauncher.GetInstance().Launch(uri);
    }

    // WebViewを起動
    public static void WebView(string url)
    {
        IS_HSP = true;
        HSPUiUri uri = HSPUiFactory.GetUiUri("webview");
        uri.SetParameter("weburl", url);
        uri.SetParameter("_gnbShow", "false");
        HSPUiLauncher.GetInstance().Launch(uri);
    }   

    // ログインフラグ取得
    public static bool LoginFlg()
    {
        return m_loginFlg;
    }

    // ログイン成功フラグ取得
    public static bool LoginSuccessFlg(bool save_sno)
    {
        // With save_sno true, the stored number is decrypted and compared with the current member
        // number, and only a difference makes it encrypt and save. Example: stored value empty,
        // member number "123": the compared value is empty, so the encrypted "123" is written to
        // the version save. The login result is returned either way.
        if(save_sno)
        {
            string sno = string.Empty;
            if(!string.IsNullOrEmpty(NAFileSave.Inst().Version().sno))
            {
                sno = UIUtil.DecryptString(NAFileSave.Inst().Version().sno, "PLACEHOLDER_KEY1");
            }

            if(sno != GetMemberNo())
            {
                string val = GetMemberNo();
                NADebug.Log("before_sno:" + val);
                val = UIUtil.EncryptString(val, "PLACEHOLDER_KEY1");
                NADebug.Log("after_sno:" + val);
                NAFileSave.Inst().Version().sno = val;
                NAFileSave.Inst().FileSave(NAFileSave.Type.Version);
            }
        }

        return m_loginSuccess;
    }

    // エラーコードの取得
    public static int getCode()
    {
        return m_code;
    }

    // エラー詳細コードの取得
    public static int getDetailCode()
    {
        return m_detailCode;
    }

    // エラーメッセージの取得
    public static string getMessage()
    {
        return m_message;
    }

    // プロフィールフラグ取得
    public static bool ProfileFlg()
    {
        return m_profileFlg;
    }

    // プロフィール成功フラグ取得
    public static bool ProfileSuccessFlg()
    {
        return m_profileSuccess;
    }

    // チケット取得
    public static string GetTicket()
    {
        // m_loginFlg means a login response arrived, not that it succeeded. After a failed
        // response this returns the ticket last stored, which is empty if no login has succeeded.
        if(!m_loginFlg)
        {
            return string.Empty;
        }
        return m_ticket;
    }

    // membernoを取得
    public static string GetMemberNo()
    {
        if(!m_loginFlg)						// ログインフラグ
        {
            return string.Empty;
        }
        return m_memberNo;
    }

    // Snoを取得
    public static string Sno()
    {
        // A failed load leaves no usable profile, so only a successful one gives the number.
        if(!m_profileFlg || !m_profileSuccess)
        {
            return string.Empty;
        }
        // This number comes from the loaded profile, not from the login state behind GetMemberNo.
        return m_profile.GetMemberNo().ToString();
    }

    // 年齢制限認証
    public static void AlertView()
    {
        HSPUtil.AlertViewWithAgeRequirement(new NAHspCallBack.AlertView());
    }

    // 表示キー取得完了?
    public static bool DispKeyProgress()
    {
        return m_dispKeyProgress;
    }

    // 表示キー取得成功?
    public static bool DispKeySuccess()
    {
        return m_dispKeySuccess;
    }

    // 表示キー取得
    public static string DispKey()
    {
        return m_dispKey;
    }

    // 表示キー取得結果
    public static string DispKeyResult()
    {
        return m_dispKeyResult;
    }

    // 表示キー取得・ボタンイベント
    public static void DispCode()
    {
        IS_HSP = true;
        // Progress is raised before the online check. When offline, the call ends at once with a
        // fixed message; when online, onLoadTransferKey clears progress later.
        m_dispKeyProgress = true;
        m_dispKeyResult = string.Empty;

        if(HSPCore.GetInstance().GetState() != HSPCore.HSPState.HSP_STATE_ONLINE)
        {
            NADebug.Log("HSP State is not ONLINE.");
            m_dispKeyResult = "予期せぬエラーが発生しました。";
            m_dispKeyProgress = false;
            return;
        }

        HSPCore.GetInstance().LoadTransferKey(onLoadTransferKey);
    }

    // 引継ぎ取得完了?
    public static bool TransferKeyProgress()
    {
        return m_transferKeyProgress;
    }

    // 引継ぎ成功?
    public static bool TransferKeySuccess()
    {
        return m_transferKeySuccess;
    }

    // 引継ぎ取得結果
    public static string TransferKeyResult()
    {
        return m_transferKeyResult;
    }

    // 引継ぎキー発行
    public static void TransferKey(string transferKey)
    {
        IS_HSP = true;
        // IS_CHANGED_ID is raised before the online check and stays set on the early return too,
        // so the next Login takes its re-login branch.
        IS_CHANGED_ID = true;

        m_transferKeyProgress = true;
        m_transferKeyResult = string.Empty;

        if(HSPCore.GetInstance().GetState() != HSPCore.HSPState.HSP_STATE_ONLINE)
        {
            NADebug.Log("HSP State is not ONLINE.");
            m_transferKeyResult = "予期せぬエラーが発生しました。";
            m_transferKeyProgress = false;
            return;
        }
        
        HSPCore.GetInstance().TransferAccount(transferKey, onTransferAccount);
    }

    // ログイン時の処理 引数 result:HSPAPIレスポンス受信パラメータ,isPlayable:HANGAMEスマートパスコールバック
    public static void Response_Login(HSPResult result, bool isPlayalble)
    {
        // The login flag goes true on every response, failed ones included. Member number and
        // ticket change only on success, so a failed response keeps the earlier values.
        m_loginFlg = true;                              // ログイン管理フラグ
        m_loginSuccess = result.IsSuccess();            // ログインが成功したか 
        m_code = result.GetCode();                      // エラーコードの取得
        m_detailCode = result.GetDetailCode();          // エラー詳細コードの取得
        m_message = result.GetMessage();                // エラーメッセージ

        if(m_loginSuccess)                              // ログイン成功
        {
            m_memberNo = HSPCore.GetInstance().GetMemberNo().ToString();            // メンバーNOの取得
            m_ticket = HSPCore.GetInstance().GetTicket().ToString();                // チケットを取得
            m_ticket = DeviceMemory.TextShiftJIS_UTF8( m_ticket);                   // チケットのshift jis->UTF-8変換
        }
    }

    // HspProfile呼び出し時に使用
    public static void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result)
    {
        m_profileFlg = true;
        m_profileSuccess = result.IsSuccess();
        m_profile = myProfile;
    }

    // 年齢制限認証の結果
    public static void OnCheckResult(HSPUtil.HSPAgeRequirement ageRequirement)
    {
        m_ageRequirement = ageRequirement;
        // Within this class IS_CHECKEND_AGE is only set, never cleared.
        IS_CHECKEND_AGE = true;
        NADebug.Log("ageRequirement:" + ageRequirement);
    }

    // 引継ぎ実行の結果
    public static void OnChangeGuestMemberNo(HSPResult result)
    {
        // Reached from onTransferAccount and RequestChangeGuestMemberNoCB. Success clears the
        // saved earlier number and leaves IS_CHANGED_ID set for the re-login; failure drops
        // IS_CHANGED_ID, so Login returns to its normal path.
        if(result.IsSuccess())
        {
            NADebug.Log("ChangeGuestMemberNo success");
            GameState.SetBeforeSno( String.Empty);
        }
        else
        {
            NADebug.Log("ChangeGuestMemberNo fail");
            IS_CHANGED_ID = false;
        }
        // The result is disposed here, so callers must finish reading it before this call.
        result.Dispose();
    }

    // 年齢制限認証
    public static HSPUtil.HSPAgeRequirement AgeReuirement()
    {
        return m_ageRequirement;
    }
}

/// <summary>
/// Adapters that meet the SDK callback interfaces and pass each call on to the matching NAHsp
/// static method.
/// </summary>
public class NAHspCallBack
{
    public class UiEventListerner : HSPUiLauncher.HSPUiEventListener
    {
        public void OnShow()
        {
            NAHsp.IS_HSP = true;
            NADebug.Log("show");
        }

        /// <summary>
        /// Hiding leaves IS_HSP unchanged; only OnClose lowers it.
        /// </summary>
        public void OnHide()
        {
            NADebug.Log("hide");
        }

        public void OnClose()
        {
            NAHsp.IS_HSP = false;
            NADebug.Log("close");
        }
    }

    public class LoginCD : HSPCore.HSPLoginCB 
    {
        public void OnLogin(HSPResult result, bool isPlayalble)
        {
            NAHsp.Response_Login(result, isPlayalble);
        }
    }

    public class LoadMyProfileCB : HSPMyProfile.HSPLoadMyProfileCB
    {
        public void OnMyProfileLoad(HSPMyProfile myProfile, HSPResult result)
        {
            NAHsp.OnMyProfileLoad(myProfile, result);
        }
    }

    public class AlertView : HSPUtil.HSPAlertViewWithAgeRequirementCB
    {
        public void OnCheckResult(HSPUtil.HSPAgeRequirement ageRequirement)
        {
            NAHsp.OnCheckResult(ageRequirement);
        }
    }

    public class RequestChangeGuestMemberNoCB : HSPCore.HSPRequestChangeGuestMemberNoCB
    {
        public void OnChangeGuestMemberNo(HSPResult result)
        {
            NAHsp.OnChangeGuestMemberNo(result);
            // IS_HSP is lowered only after the result has been handled and disposed.
            NAHsp.IS_HSP = false;
        }
    }
}
