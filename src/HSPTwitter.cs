using UnityEngine;
using EVDANO.Hsp;
using System;
using System.Collections.Generic;

/// <summary>
/// Twitter 관련 기능 등을 제공합니다.
/// </summary>
[Obsolete("HSPTwitter is deprecated")]
public class HSPTwitter
{
    /// <summary>
    /// Twitter에 로그인하는 메서드입니다.
    /// </summary>
    /// <returns>
    /// void
    /// </returns>
    public static void Login (bool force, HSPTwitterLoginCB callback)
    {
		// The integer from TwitterApis selects the native operation, and the remaining arguments
		// follow it in a fixed order. The native side reads them in that order, so keep force
		// before the callback's data.
		HspNativeBridge.TwitterCall ((int)HspNativeBridge.TwitterApis.LOGIN, callback, force);
    }

    /// <summary>
    /// Twitter에 로그아웃하는 메서드입니다.
    /// </summary>
    public static void Logout (HSPTwitterLogoutCB callback)
    {
		HspNativeBridge.TwitterCall ((int)HspNativeBridge.TwitterApis.LOGOUT, callback);
    }


    /// <summary>
    /// Twitter에 로그인했는지를 인증하는 메서드입니다.
    /// </summary>
    /// <returns>
    /// void
    /// </returns>
    public static void VerifyAuthentication (HSPTwitterVerifyAuthenticationCB callback)
    {
		HspNativeBridge.TwitterCall ((int)HspNativeBridge.TwitterApis.VERIFY_AUTHENTICATION, callback);
    }

    /// <summary>
    /// 텍스트 메시지를 트위터에 피드합니다.
    /// </summary>
    /// <param name='message'>
    /// 보낼 텍스트 메시지
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void Feed (bool doAuthentication, string message, HSPTwitterFeedCB callback)
    {
		// The arguments go across as doAuthentication and then message. Reordering them here
		// without changing the native reader would break the message.
		HspNativeBridge.TwitterCall ((int)HspNativeBridge.TwitterApis.FEED, callback, doAuthentication, message);
    }


    /// <summary>
    /// 화면캡쳐한 이미지와 함께 트위터에 피드합니다.
    /// </summary>
    /// <param name='message'>
    /// 보낼 텍스트 메시지
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void FeedScreenShot (bool doAuthentication, string message, HSPTwitterFeedScreenShotCB callback)
    {
		// The screenshot is written under this fixed file name, and FEED_SCREEN_SHOT gets no path,
		// so the capture has to come before the bridge call. A second call overwrites the same
		// file.
		Application.CaptureScreenshot ("twitterScreenShot.png");
        HspNativeBridge.TwitterCall((int) HspNativeBridge.TwitterApis.FEED_SCREEN_SHOT, callback, doAuthentication, message);
    }

    /// <summary>
    /// 이미지와 함께 트위터에 피드합니다.
    /// </summary>
    /// <param name='message'>
    /// 보낼 텍스트 메시지
    /// </param>
    /// <param name='imagePath'>
    /// 보낼 이미지
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void FeedImage (bool doAuthentication, string message, string imagePath, HSPTwitterFeedScreenShotCB callback)
    {
		// Unlike the screenshot variants, the image path is passed explicitly. The caller owns the
		// file at imagePath.
		HspNativeBridge.TwitterCall ((int) HspNativeBridge.TwitterApis.FEED_IMAGE, callback, doAuthentication, message, imagePath);
    }

    /// <summary>
    /// 텍스트 메시지를 트위터에 피드합니다. SNS에 포스팅할 수 있는 UI가 제공됩니다.
    /// </summary>
    /// <param name='message'>
    /// 보낼 텍스트 메시지
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void FeedByUI (bool doAuthentication, string message, HSPTwitterFeedByUICB callback)
    {
        HspNativeBridge.TwitterCall((int)HspNativeBridge.TwitterApis.FEED_BY_UI, callback, doAuthentication, message);
    }

    /// <summary>
    /// 화면캡쳐한 이미지와 함께 트위터에 피드합니다. SNS에 포스팅할 수 있는 UI가 제공됩니다.
    /// </summary>
    /// <param name='message'>
    /// 보낼 텍스트 메시지
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void FeedScreenShotByUI (bool doAuthentication, string message, HSPTwitterFeedScreenShotByUICB callback)
    {
		// The fixed name is shared with FeedScreenShot, so a capture from one can be overwritten
		// by the other before the native layer reads it.
		Application.CaptureScreenshot ("twitterScreenShot.png");
		HspNativeBridge.TwitterCall ((int)HspNativeBridge.TwitterApis.FEED_SCREEN_SHOT_BY_UI, callback, doAuthentication, message);
    }

    /// <summary>
    /// 이미지와 함께 트위터에 피드합니다. SNS에 포스팅할 수 있는 UI가 제공됩니다.
    /// </summary>
    /// <param name='message'>
    /// 보낼 텍스트 메시지
    /// </param>
    /// <param name='imagePath'>
    /// 보낼 이미지
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void FeedImageByUI (bool doAuthentication, string message, string imagePath, HSPTwitterFeedScreenShotByUICB callback)
    {
        // The callback type is HSPTwitterFeedScreenShotByUICB, not HSPTwitterFeedImageByUICB, so
        // the result arrives through that interface's OnFeed.
        HspNativeBridge.TwitterCall((int) HspNativeBridge.TwitterApis.FEED_IMAGE_BY_UI, callback, doAuthentication, message, imagePath);
    }

    /// <summary>
    /// Twitter 이름을 요청합니다.
    /// </summary>
    /// <param name='idCode'>
    /// Twitter 고유 번호
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void RequestUserName (string idCode, HSPTwitterRequestUserNameCB callback)
    {
		HspNativeBridge.TwitterCall((int) HspNativeBridge.TwitterApis.REQUEST_USER_NAME, callback, idCode);
    }

    /// <summary>
    /// Twitter 친구 리스트를 요청합니다.
    /// friendIds는 자신이 트위터에서 팔로우(follow)하는 사람들의 리스트를 나타냅니다.
    /// </summary>
    /// <param name='idCode'>
    /// Twitter 고유 번호
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void RequestFriendList (string idCode, HSPTwitterRequestFriendListCB callback)
    {
		HspNativeBridge.TwitterCall((int) HspNativeBridge.TwitterApis.REQUEST_FRIEND_LIST, callback, idCode);
    }

    /// <summary>
    /// Twitter 사용자 정보를 요청합니다.
    /// </summary>
    /// <param name='idCodes'>
    /// Twitter 고유 번호
    /// </param>
    /// <returns>
    /// void
    /// </returns>
    public static void RequestFriendInfos (List<long> idCodes, HSPTwitterRequestFriendInfosCB callback)
    {
		// The list of ids is sent as a count followed by each value, using MakeMessage's
		// List<long> encoding.
		HspNativeBridge.TwitterCall((int) HspNativeBridge.TwitterApis.REQUEST_FRIEND_INFOS, callback, idCodes);
    }

    /// <summary>
    /// Twitter 로그인 후 콜백
    /// </summary>
    public interface HSPTwitterLoginCB
    {
        void OnLogin(HSPResult result);
    }

    /// <summary>
    /// Twitter 로그아웃 후 콜백
    /// </summary>
    public interface HSPTwitterLogoutCB
    {
        void OnLogout(HSPResult result);
    }

    /// <summary>
    /// Twitter 인증 확인 콜백
    /// </summary>
    public interface HSPTwitterVerifyAuthenticationCB
    {
        void OnAuthenticationVerify(HSPResult result);
    }

    /// <summary>
    /// Twitter 피드 콜백
    /// </summary>
    public interface HSPTwitterFeedCB
    {
        void OnFeed(HSPResult result);
    }

    /// <summary>
    /// Twitter 피드 스크린 샷 콜백
    /// </summary>
    public interface HSPTwitterFeedScreenShotCB
    {
        void OnFeed(HSPResult result);
    }

    /// <summary>
    /// Twitter 피드 이미지 콜백
    /// </summary>
    public interface HSPTwitterFeedImageCB
    {
        void OnFeed(HSPResult result);
    }

    /// <summary>
    /// Twitter UI 피드 콜백
    /// </summary>
    public interface HSPTwitterFeedByUICB
    {
        void OnFeed(HSPResult result);
    }

    /// <summary>
    /// Twitter UI 피드 스크린 샷 콜백
    /// </summary>
    public interface HSPTwitterFeedScreenShotByUICB
    {
        void OnFeed(HSPResult result);
    }

    /// <summary>
    /// Twitter UI 피드 이미지 콜백
    /// </summary>
    public interface HSPTwitterFeedImageByUICB
    {
        void OnFeed(HSPResult result);
    }

    /// <summary>
    /// Twitter 사용자 이름 요청 콜백
    /// </summary>
    public interface HSPTwitterRequestUserNameCB
    {
        void OnUserNameReceive(string name, HSPResult result);
    }

    /// <summary>
    /// Twitter 친구 리스트 요청 콜백
    /// </summary>
    public interface HSPTwitterRequestFriendListCB
    {
        void OnFriendListReceive(List<long> friendIds, HSPResult result);
    }

    /// <summary>
    /// Twitter 친구 정보 요청 콜백
    /// </summary>
    public interface HSPTwitterRequestFriendInfosCB
    {
        /// <summary>
        /// The three lists run in parallel, with the id, name and image URL for one user at the
        /// same position.
        /// </summary>
        void OnFriendInfosReceive(List<long> idArray, List<string> nameArray, List<string> imageUrlArray, HSPResult result);
    }
}
