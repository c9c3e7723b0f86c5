using UnityEngine;
using System.Collections.Generic;
using System;
using EVDANO.Hsp;

/*
 * HSP 서비스 기본 관리 Class
 * 싱글톤 클래스로 제공되며, HSP 고유 인증 정보를 관리하며, 로그인/로그아웃을 처리한다.
 */
public class HSPCore
{
    public enum HSPState
    {
        HSP_STATE_INIT = 0,
        HSP_STATE_ONLINE = 1,
        HSP_STATE_OFFLINE = 2,
        HSP_STATE_UNAVAILABLE = 3
    }

    public interface HSPSuspendCB
    {
        void OnSuspend(HSPResult result);
    }

    public interface HSPWithdrawAccountCB
    {
        void OnAccountWithdraw(HSPResult result);
    }

    public interface HSPRequestMappingToAccountCB
    {
        void OnIdpIDMap(HSPResult result);
    }

	public interface HSPReMappingAndMemberNoCB {
		void OnIdpIDMap(HSPResult result, long prevMemberNo);
	}

    public interface HSPRequestServerUTCCB
    {
        void OnServerUTCReceive(DateTime serverTime, HSPResult result);
    }

    public interface HSPRequestChangeGuestMemberNoCB
    {
        void OnChangeGuestMemberNo(HSPResult result);
    }

    public interface HSPResetAccountCB
    {
        void OnAccountReset(HSPResult result);
    }

    public enum HSPOAuthProviderType
    {
        FACEBOOK = 2,
        GOOGLE = 4,
        HANGAME = 5,
        NAVER = 6,
        HANGAME_EX = 10,
        POKETROKET = 12,
        TOAST = 13,
        GUEST = 14,
        WEIBO = 15,
        HANGAME_JP_EMAIL = 17,
        HANGAME_JP = 16,
        LINE = 20,
        PAYCO = 21,
        BAIDU = 30,
        _91 = 31,
        _360 = 32,
        XIAOMI = 33,
		UC = 34,
		BILIBILI = 35,
		FLYME = 36,
        _37 = 37
    }

    public enum HSPMappingType
    {
        HANGAME = 0,
        TOAST = 1,
        FACEBOOK = 2,
        TWITTER = 3,        
        NAVER = 5,
        GOOGLE = 4,        
        PAYCO = 7,
        KAKAO = 8 
    }

    public enum HSPLoginType
    {
        UNKNOWN = 0,
        GUEST = 1,
        FACEBOOK = 3,
        KAKAO = 4,
        TOAST = 6,
        NAVER = 9,
        LINE = 11,
        HANGAME = 12,
        GOOGLE = 8,
        PAYCO = 13,
        BAIDU = 30,
        _91 = 31,
        _360 = 32,
        XIAOMI = 33,
		UC = 34,
		BILIBILI = 35,
		FLYME = 36,
        _37 = 37
    }

    //Delegate for third party plugin
    public delegate void ResultDelegate(HSPResult result);

    public delegate void DataDelegate(HSPResult result, string data);

    public delegate void VoidDelegate();

    public interface HSPLoginCB
    {
        void OnLogin(HSPResult result, bool isPlayable);
    }

    public interface HSPLogoutCB
    {
        void OnLogout(HSPResult result);
    }

    public interface HSPAfterLoginListener
    {
        void OnAfterLogin();
    }

    public interface HSPAfterLogoutListener
    {
        void OnAfterLogout();
    }

    public interface HSPAfterMappingToAccountListener
    {
        void OnAfterMappingToAccount();
    }

    public interface HSPAfterResetAccountListener
    {
        void OnAfterResetAccount();
    }

    public interface HSPBeforeLoginListener
    {
        void OnBeforeLogin();
    }

    public interface HSPBeforeLogoutListener
    {
        void OnBeforeLogout();
    }

    public interface HSPBeforeMappingToAccountListener
    {
        void OnBeforeMappingToAccount();
    }

    public interface HSPBeforeResetAccountListener
    {
        void OnBeforeResetAccount();
    }

    private static HSPCore instance = null;

    private HSPServiceProperties serviceProperties = new HSPServiceProperties();

    /**
     * HSP Client 인스턴스를 가져옵니다.
	 */
    public static HSPCore GetInstance()
    {
        return HSPCore.instance;
    }

    /**
	 * HSP Client 서비스의 속성을 관리하는 클래스를 가져옵니다.
	 */
    public HSPServiceProperties GetServiceProperties()
    {
        return this.serviceProperties;
    }

    /**
     * HSP Client 로그인 상태를 얻어옵니다.
	 */
    public static bool IsLoggedIn
    {
        get {
            return HspCoreImpl.Instance.IsLoggedIn;
        }
    }

    /**
     * HSPCore 의 싱글톤 객체를 생성한다.
	 * 싱글톤 생성시에는 HSPCore 초기화 로직이 수행되며, logLevel 에러 레벨을 설정한다.(로그레벨 설정은 HSPConfiguration Class 의 static 함수를 이용하여 설정한다.)
	 * 
	 * @return 싱글톤 생성 여부에 대한 OK / NOK
	 */
    public static bool CreateInstance(int gameNo, string gameId, string gameVersion)
    {
        // A second call returns true without re-running initialization, so new game values or a
        // changed configuration are ignored until the process restarts.
        if (HSPCore.instance != null)
        {
            HSPLog.Warn("Already initialized");
            return true;
        }

        // The instance is assigned before the ObjectName check and dropped again when it fails,
        // so a later CreateInstance call initializes.
        HSPCore.instance = new HSPCore();

        HSPLog.ComponentName = "HSPUnitySDK";
        //로그 레벨을 설정한다.
        if (HSPConfiguration.LogLevel == HSPLogLevelType.HIGH)
        {
            HSPLog.LogLevel = LogLevelType.DEBUG;
        }
        else if (HSPConfiguration.LogLevel == HSPLogLevelType.MIDDLE)
        {
            HSPLog.LogLevel = LogLevelType.INFO;
        }
        else if (HSPConfiguration.LogLevel == HSPLogLevelType.LOW)
        {
            HSPLog.LogLevel = LogLevelType.ERROR;
        }
        else
        {
            HSPLog.LogLevel = LogLevelType.NONE;
        }

        // ObjectName is the Unity object the native side is given at initialization, so an empty
        // name stops initialization with false.
        if (string.IsNullOrEmpty(HSPUnityPlugin.ObjectName))
        {
            HSPLog.Error("HSPUnityPlugin.ObjectName is empty!");
            HSPCore.instance = null;
            return false;
        }

        // The game values are stored before the native call, so GetGameNo and the init log show
        // them even when initialization fails.
        HSPUnityPlugin.GameNo = gameNo;
        HSPUnityPlugin.GameId = gameId;
        HSPUnityPlugin.GameVersion = gameVersion;

		bool success = HspNativeBridge.CoreGet<bool>(HspCoreContract.Initialize, HSPUnityPlugin.GameNo, HSPUnityPlugin.GameId, HSPUnityPlugin.GameVersion, HSPUnityPlugin.ObjectName);

        HSPCore.instance.WriteInitLog(success);

        return success;
    }

	/// <summary>
	/// Overload that takes every setting from HSPUnityPlugin and pushes it into HSPConfiguration,
	/// then initializes. Unlike the other overload, it sets the configuration from the managed log
	/// level instead of the other way round.
	/// </summary>
	public static bool CreateInstance() 
	{		
	    if (HSPCore.instance != null)
	    {
            HSPLog.Warn("Already initialized");
            return true;
	    }
	
		HSPCore.instance = new HSPCore();
        HSPLog.ComponentName = "HSPUnitySDK";
		HSPLog.LogLevel = HSPUnityPlugin.LogLevel;
        // DEBUG maps to HIGH, INFO to MIDDLE and NONE to NONE; every other level collapses to LOW.
        switch (HSPUnityPlugin.LogLevel)
        {
            case LogLevelType.DEBUG:
                HSPConfiguration.LogLevel = HSPLogLevelType.HIGH;
                break;
            case LogLevelType.INFO:
                HSPConfiguration.LogLevel = HSPLogLevelType.MIDDLE;
                break;
            case LogLevelType.NONE:
                HSPConfiguration.LogLevel = HSPLogLevelType.NONE;
                break;
            default:
                HSPConfiguration.LogLevel = HSPLogLevelType.LOW;
                break;
        }
		
        // Market, store, zone and UI flags have to be written before the Initialize call below, or
        // the native service would not pick them up.
        HSPCore.instance.SetAndroidMarketAndStore(HSPUnityPlugin.AndroidMarket);
        HSPCore.instance.SetIOSMarketAndStore(HSPUnityPlugin.IOSMarket);
		
        HSPConfiguration.LaunchingZone = HSPUnityPlugin.ServiceZone;
        HSPConfiguration.UseUiForMaintenance = HSPUnityPlugin.UseUiForMaintenance;
        HSPConfiguration.UseUiForVersionCheck = HSPUnityPlugin.UseUiForVersionCheck;
        HSPConfiguration.UseUiForWelcomeMessage = HSPUnityPlugin.UseUiForWelcomeMessage;
		
		// Unlike the first overload, every configuration setting above has already been changed
		// when this check fails.
		if (string.IsNullOrEmpty(HSPUnityPlugin.ObjectName))
        {
            HSPLog.Error("HSPUnityPlugin.ObjectName is empty!");
            HSPCore.instance = null;
            return false;
        }

		bool success = HspNativeBridge.CoreGet<bool>(HspCoreContract.Initialize, HSPUnityPlugin.GameNo, HSPUnityPlugin.GameId, HSPUnityPlugin.GameVersion, HSPUnityPlugin.ObjectName);

        HSPCore.instance.WriteInitLog(success);

        return success;
	}

    private void SetAndroidMarketAndStore(HSPAndroidMarkets type)
    {
        switch (type)
        {
            case HSPAndroidMarkets.GOOGLE:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.GOOGLE;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.GOOGLE;
                break;
            case HSPAndroidMarkets.TSTORE:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.TSTORE;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.TSTORE;
                break;
            case HSPAndroidMarkets._360:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets._360;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores._360;
                break;
            case HSPAndroidMarkets.BAIDU:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.BAIDU;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.BAIDU;
                break;
            case HSPAndroidMarkets.XIAOMI:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.XIAOMI;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.XIAOMI;
                break;
            case HSPAndroidMarkets.UC:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.UC;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.UC;
                break;
            case HSPAndroidMarkets.BILIBILI:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.BILIBILI;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.BILIBILI;
                break;
            case HSPAndroidMarkets.FLYME:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.FLYME;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.FLYME;
                break;
            case HSPAndroidMarkets._37:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets._37;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores._37;
                break;
            case HSPAndroidMarkets.RAKUTEN:
                HSPConfiguration.MarketCode = HSPConfiguration.Markets.RAKUTEN;
                HSPConfiguration.StoreId = HSPConfiguration.AndroidStores.RAKUTEN;
                break;
            // Unlisted markets leave MarketCode and StoreId as they were.
            default:
                break;
        }
    }

    /// <summary>
    /// Empty, so the iOS market setting has no effect here.
    /// </summary>
    private void SetIOSMarketAndStore(HSPIOSMarkets type)
    {
    }

    private void WriteInitLog(bool success)
    {
        if (success)
        {
            HSPLog.Info("Initialize success");
        }
        else
        {
            HSPLog.Info("Failed to Initialize");
        }

        // The banner is logged whether initialization worked or failed, so the version details are
        // there when diagnosing a failure.
        string log = "\n****************************************\n";
        log += string.Format("Game No : {0}\nGame ID : {1}\nGame Version : {2}\n", HSPUnityPlugin.GameNo, HSPUnityPlugin.GameId, HSPUnityPlugin.GameVersion);
        log += string.Format("HSP Native SDK Version : {0}\n", HSPUtil.HSPNativeSdkVersion);
        log += string.Format("HSP Unity SDK Version : {0}\n", HSPUtil.HSPUnitySdkVersion);
        log += "****************************************";

        HSPLog.Info(log);
    }

    /**
     * 게임의 No 를 가져온다.
	 * HSPCore의 생성과 함께 서비스 내역에 정의한 게임 No 를 가져온다.
	 */
    public int GetGameNo()
    {
        return HSPUnityPlugin.GameNo;
    }

    /**
     * 게임의 ID 를 가져온다.
	 * HSPCore의 생성과 함께 서비스 내역에 정의한 게임 ID를 가져온다.
	 */
    public string GetGameID()
    {
        return HSPUnityPlugin.GameId;
    }

    /**
	 * 게임 버전을 가져온다.
	 * HSPCore의 생성과 함께 서비스 내역에 정의한 게임 버전을 가져온다.
	 */
    public string GetGameVersion()
    {
        return HSPUnityPlugin.GameVersion;
    }

    /*
	 * Ticket 을 가져온다. 
	 */
    public string GetTicket()
    {
        return HspCoreImpl.Instance.Ticket;
    }

    public long GetMemberNo()
    {
		return HspCoreImpl.Instance.MemberNo;
	}

    public HSPLoginType GetLoginType()
    {
		return HspCoreImpl.Instance.LoginType;
	}

    public HSPState GetState()
    {
		// The native int is cast with no range check. Values outside 0–3 produce an HSPState with
		// no named member.
		return (HSPState)HspNativeBridge.CoreGet<int>(HspCoreContract.GetState);
	}

    /// <summary>
    /// The After lists take duplicates, so a listener added twice is kept twice; Remove takes out
    /// one copy per call.
    /// </summary>
    public void AddAfterLoginListener(HSPAfterLoginListener listener)
    {
        HSPEventListener.afterLoginListenerList.Add(listener);
    }

    public void AddAfterLogoutListener(HSPAfterLogoutListener listener)
    {
        HSPEventListener.afterLogoutListenerList.Add(listener);
    }

    public void AddAfterResetAccountListener(HSPAfterResetAccountListener listener)
    {
        HSPEventListener.afterResetAccountListenerList.Add(listener);
    }

    public void AddAfterMappingToAccountListener(HSPAfterMappingToAccountListener listener)
    {
        HSPEventListener.afterMappingToAccountListenerList.Add(listener);
    }

    /// <summary>
    /// Before listeners go into separate collections, kept apart from the After lists.
    /// </summary>
    public void AddBeforeLoginListener(HSPBeforeLoginListener listener)
    {
        HSPEventListener.sReceiveBeforeLoginListenerSet.Add(listener);
    }

    public void AddBeforeLogoutListener(HSPBeforeLogoutListener listener)
    {
        HSPEventListener.sReceiveBeforeLogoutListenerSet.Add(listener);
    }

    public void AddBeforeResetAccountListener(HSPBeforeResetAccountListener listener)
    {
        HSPEventListener.sReceiveBeforeResetAccountListenerSet.Add(listener);
    }

    public void AddBeforeMappingToAccountListener(HSPBeforeMappingToAccountListener listener)
    {
        HSPEventListener.sReceiveBeforeMappingToAccountListenerSet.Add(listener);
    }

    /// <summary>
    /// Removing a listener that was never added does nothing.
    /// </summary>
    public void RemoveAfterLoginListener(HSPAfterLoginListener listener)
    {
        if (HSPEventListener.afterLoginListenerList.Contains(listener))
        {
            HSPEventListener.afterLoginListenerList.Remove(listener);
        }
    }

    public void RemoveAfterLogoutListener(HSPAfterLogoutListener listener)
    {
        if (HSPEventListener.afterLogoutListenerList.Contains(listener))
        {
            HSPEventListener.afterLogoutListenerList.Remove(listener);
        }
    }

    public void RemoveAfterResetAccountListener(HSPAfterResetAccountListener listener)
    {
        if (HSPEventListener.afterResetAccountListenerList.Contains(listener))
        {
            HSPEventListener.afterResetAccountListenerList.Remove(listener);
        }
    }

    public void RemoveAfterMappingToAccountListener(HSPAfterMappingToAccountListener listener)
    {
        if (HSPEventListener.afterMappingToAccountListenerList.Contains(listener))
        {
            HSPEventListener.afterMappingToAccountListenerList.Remove(listener);
        }
    }

    public void RemoveBeforeLoginListener(HSPBeforeLoginListener listener)
    {
        if (HSPEventListener.sReceiveBeforeLoginListenerSet.Contains(listener))
        {
            HSPEventListener.sReceiveBeforeLoginListenerSet.Remove(listener);
        }
    }

    public void RemoveBeforeLogoutListener(HSPBeforeLogoutListener listener)
    {
        if (HSPEventListener.sReceiveBeforeLogoutListenerSet.Contains(listener))
        {
            HSPEventListener.sReceiveBeforeLogoutListenerSet.Remove(listener);
        }
    }

    public void RemoveBeforeResetAccountListener(HSPBeforeResetAccountListener listener)
    {
        if (HSPEventListener.sReceiveBeforeResetAccountListenerSet.Contains(listener))
        {
            HSPEventListener.sReceiveBeforeResetAccountListenerSet.Remove(listener);
        }
    }

    public void RemoveBeforeMappingToAccountListener(HSPBeforeMappingToAccountListener listener)
    {
        if (HSPEventListener.sReceiveBeforeMappingToAccountListenerSet.Contains(listener))
        {
            HSPEventListener.sReceiveBeforeMappingToAccountListenerSet.Remove(listener);
        }
    }

    /**
     * HangameAuth SDK를 이용하여, Login 수행 후, HSP 시스템에 인증정보를 저장하는 함수
     * @param useManualLogin 매뉴얼로그인인지 자동로그인인지에 대한 여부 (true : 수동로그인, false : 자동로그인)
     * @param callback  HSPLoginCB 리스너
     */
    public void Login(bool useManualLogin, HSPLoginCB callback)
    {
        HSPLog.Info(string.Format("Login automatically. Use manual login? {0}", useManualLogin));
        HspNativeBridge.CoreCall(HspCoreContract.Login, callback, useManualLogin);
    }

    /**
     * 인증계정 타입에 따른 로그인을 수행. HSP 시스템에 인증정보를 저장한다.
     * @param providerType - 인증계정 타입
     * @param callback - 로그인 후 동작할 콜백 객체
     */
    public void Login(HSPOAuthProviderType providerType, HSPLoginCB callback)
    {
        HSPLog.Info(string.Format("Login with auth provider [{0}]", providerType));
        // Only _91 and WEIBO are stopped here, with a warning, and the callback is never called
        // for them. Every other provider, listed or not, goes on to the native call.
        switch (providerType)
        {
            case HSPOAuthProviderType.BAIDU:
            case HSPOAuthProviderType._360:
            case HSPOAuthProviderType.XIAOMI:
            case HSPOAuthProviderType.UC:
            case HSPOAuthProviderType.HANGAME_JP_EMAIL:
            case HSPOAuthProviderType.GOOGLE:
            case HSPOAuthProviderType.HANGAME_EX:
                break;
            case HSPOAuthProviderType._91:
            case HSPOAuthProviderType.WEIBO:
                HSPLog.Warn("Only support on iOS");
                return;
            default:
                break;
        }
        HspNativeBridge.CoreCall(HspCoreContract.LoginWithProvider, callback, (int)providerType);
    }

    /**
     * 로그아웃을 시도하여, 클라이언트 인증정보를 초기화 하는 함수
     * @param callback - 로그아웃 후 동작할 콜백 객체
     */
    public void Logout(HSPLogoutCB callback)
    {
        // When not logged in the call is dropped and the callback is never invoked, so callers
        // should not wait for it.
        if (IsLoggedIn)
        {
			HspNativeBridge.CoreCall(HspCoreContract.Logout, callback);
        }
    }

    /**
     * 로그아웃시에 네이티브 SDK 클라이언트 수행 종료를 시도하여, HSPState 객체의 객체를 초기화 한다.
     * Android 에서만 동작되며, iOS 에서는 OFFLINE 은 지원되지 않는다.
     * @deprecated 앱이 background 로 넘어갈시, 서스펜드 함수가 자동 호출된다.
     * @param callback - 종료완료 후 동작할 콜백 객체
     */
    [Obsolete("Whenever app move to background, Suspend is called automatically.")]
    public void Suspend(HSPSuspendCB callback)
    {
    }

    /**
     * 계정 초기화 함수
     * @deprecated
     * @param callback - 계정 초기화 후 수행할 콜백 객체
     */
    [Obsolete("ResetAccount() is deprecated.", false)]
    public void ResetAccount(HSPResetAccountCB callback)
    {
		HspNativeBridge.CoreCall(HspCoreContract.ResetAccount, callback);
    }

    /**
     * 계정 탈퇴 요청 처리 함수
     * @param callback - 계정 탈퇴요청 후 수행할 콜백 객체
     */
    public void WithdrawAccount(HSPWithdrawAccountCB callback)
    {
        HspNativeBridge.CoreCall(HspCoreContract.WithdrawAccount, callback);
    }

    /**
     * 계정 연동 요청 처리 함수
     * @deprecated
     * @param callback 계정 요청 처리 콜백 객체
     */
    [Obsolete("RequestMappingToAccount() is deprecated.", false)]
    public void RequestMappingToAccount(HSPRequestMappingToAccountCB callback)
    {
        HspNativeBridge.CoreCall(HspCoreContract.RequestMappingToAccount, callback);
    }

    /**
     * 계정 연동 요청 처리 함수
     * @deprecated
     * @param mappingType - 연동을 요청할 계정 종류
     * @param callback - 계정 요청 처리 콜백 객체
     */
    [Obsolete("RequestMappingToAccount() is deprecated.", false)]
    public void RequestMappingToAccount(HSPMappingType mappingType, HSPRequestMappingToAccountCB callback)
    {
        HspNativeBridge.CoreCall(HspCoreContract.RequestMappingToAccountWithType, callback, (int)mappingType);
    }

    /**
     * 계정 연동 요청 처리 함수
     * @param mappingType - 연동을 요청할 계정 종류
     * @param callback - 계정 요청 처리 콜백 객체
     */
    public void RequestMappingToAccount(HSPMappingType mappingType, bool overwrite, HSPReMappingAndMemberNoCB callback)
    {
        HspNativeBridge.CoreCall(HspCoreContract.RequestReMappingToAccount, callback, (int)mappingType, overwrite);
    }

    /**
     * 서버 UTC 시간 요청 처리 함수
     * @deprecated
     * @param callback - 서버 시간 수신 후 수행할 콜백 객체
     */
    [Obsolete("RequestServerUTC() is deprecated.", false)]
    public void RequestServerUTC(HSPRequestServerUTCCB callback)
    {
        HspNativeBridge.CoreCall(HspCoreContract.RequestServerUtc, callback);
    }

    /*
	 * ShortTermTicket 요청 처리 함수
	 */
	public void LoadShortTermTicket(DataDelegate callback)
    {
		HspNativeBridge.CoreCall(HspCoreContract.LoadShortTermTicket, callback);
	}

    /*
	 * ChangeGuestMemberNo 요청 처리 함수
	 */
	public void ChangeGuestMemberNo(HSPRequestChangeGuestMemberNoCB callback){
		HspNativeBridge.CoreCall(HspCoreContract.ChangeGuestMemberNo, callback);
	}

    /*
	 * 계정 이전에 사용할 키를 요청하는 함수.
	 */
    public void LoadTransferKey(DataDelegate callback)
    {
        HspNativeBridge.CoreCall(HspCoreContract.LoadTransferKey, callback);
    }
    
    /*
     * 키를 이용하여 타 리전 계정을 이전하는 함수
     */
    public void TransferAccount(string transferKey, ResultDelegate callback){
        HspNativeBridge.CoreCall (HspCoreContract.TransferAccount, callback, transferKey);
    }

    /**
     * OAuth 인증 후, 전달받은 OAuth에서 사용한 엑세스 토큰(Access Token)을 보여주는 함수
	 * @deprecated OAuth Delegate 의 Login 소스에서 직접 Access Token 을 얻어내며, FaceBook Provider 클래스의 AccessToken() 를 이용해 직접 접근 하며, Twitter Provider 클래스의 OAuthStorage() 함수를 이용해 직접 Access Token 을 얻어낸다.
     * @return OAuth access token
     */
    [Obsolete("GetOAuthAccessToken() is deprecated. use FB.AccessToken().", true)] // true : Compile Fault
    public string GetOAuthAccessToken()
    {
		return HspNativeBridge.CoreGet<string>(HspCoreContract.GetOAuthAccessToken);
    }
}
