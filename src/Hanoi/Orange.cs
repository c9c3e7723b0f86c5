/*
 * Offers one static entry point over four service components: launching data, authentication,
 * player settings and profiles. Init must run first, because it creates the components, ensures a
 * scene object exists and configures auth; the other methods call the fields directly, and only
 * IsLoggedIn, MemberNo and Ticket fall back to defaults when auth is missing. Login runs auth.Init
 * before the real login, and Logout and every modify, upload and profile call first ask
 * auth.CheckLoggedin and return without calling the component when it reports false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Hanoi
{
    public sealed class Orange
    {
        /// <summary>
        /// Shared by all callers; set by LoadService and never cleared in this class.
        /// </summary>
        private static ILaunching launching;
        private static IAuth auth;
        private static IPlayer player;
        private static IProfile profile;

		public static bool IsLoggedIn
		{
			get {
				if (auth != null) {
					return auth.IsLoggedIn;
				}
				else {
					return false;
				}
			}
		}

		public static long MemberNo
		{
			get {
				if (auth != null) {
					return auth.MemberNo;
				}
				else {
					// -1 means no auth component exists yet, that is, Init has not run.
					return -1L;
				}
			}
		}

		public static string Ticket
		{
			get {
				if (auth != null) {
					return auth.Ticket;
				}
				else {
					return string.Empty;
				}
			}
		}
	
        public static void Init(int gameNo, string gameId, string gameVersion, MarketType market, String serverAddress)
		{
			HanoiFactory.OrangeLog.ComponentName = "HSPUnitySDK";
			HanoiFactory.OrangeLog.LogLevel = HanoiFactory.LogLevelType.DEBUG;

			// Order matters: auth must exist before SetConfig below.
			LoadService();
            CreateObject ();
			
			// Platform code sent to auth: iPhone 1, Android 2, web player 9, anything else -1.
			int myOs = -1; // default value is -1.
			
			if (Application.platform == RuntimePlatform.IPhonePlayer)
			{
				myOs = 1; // IOS
			}
			else if (Application.platform == RuntimePlatform.Android || Application.isEditor)
			{
				// The editor matches here whatever its host, so editor runs report 2.
				myOs = 2; // ANDROID (or editor)
			}
			else if (Application.isWebPlayer) {
				myOs = 9; // WEB
			}                

			auth.SetConfig(gameNo, gameId, gameVersion, market, serverAddress, myOs);
		}
		
		private static void LoadService()
        {
                // Each field is created only when null, so calling Init again keeps the existing
                // components and their state.
                if (launching == null)
                {
						launching = new Hanoi.Component.Launching();
                }
                if (auth == null)
                {
						auth = new Hanoi.Component.Auth();
                }
                if (profile == null)
                {
						profile = new Hanoi.Component.Profile();  
                }
                if(player == null)
                {
						player = new Hanoi.Component.Player();
                }
        }
        
		
	
        private static void CreateObject()
        {
            // Looks up by name, so a repeated Init adds no second object while one with that name
            // exists.
            if(GameObject.Find(OrangeObject.ORANGE_OBJECT_NAME) == null)
            {
                GameObject gameObject = new GameObject(OrangeObject.ORANGE_OBJECT_NAME);
                gameObject.AddComponent(typeof(OrangeObject));
            }
        }
	
        public static void LoadLaunchingData (OrangeDelegate onLoadLaunchingDataCompleted)
		{
			// launching is null until Init runs, so calling this earlier throws
			// NullReferenceException.
			launching.LoadLaunchingInfo (onLoadLaunchingDataCompleted);
		}

		public static string LaunchingData (string key)
		{
			return launching.GetLaunchingData (key);
		}

		public static Dictionary<string, string> LaunchingDataAll ()
		{
			return launching.GetLaunchingDataAll();
		}

        public static void Login(LoginType loginType, OrangeDelegate onLoginCompleted, String data = null)
		{
			// auth.Init runs on every Login call; the real login starts only from its success
			// callback.
			auth.Init(
				delegate(OrangeResult result) {
					
					if (result.IsSuccess()) {
					auth.Login(loginType, onLoginCompleted, data, null);
					} else {
						// On init failure the caller gets the init result and no login is
						// attempted.
						onLoginCompleted(result);
					}
				}
			);
			
		}

		public static void Login(string testUserKey, OrangeDelegate onLoginCompleted)
		{
			auth.Init(
				delegate(OrangeResult result) {
					
					if (result.IsSuccess()) {
						// Test logins always go as GUEST, with the key in the last argument and no
						// extra data.
						auth.Login(LoginType.GUEST, onLoginCompleted, null, testUserKey);
					} else {
						onLoginCompleted(result);
					}
				}
				);
		}

		public static void Logout(OrangeDelegate onLogoutCompleted) {
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				// Returns without invoking onLogoutCompleted; CheckLoggedin receives this method's
				// name through reflection.
				return;
			}

			auth.Logout(onLogoutCompleted);
		}

		public static string PlayerProfile (PlayerInfoType type)
		{
			// No login check here, unlike the modify calls.
			return player.GetPlayerProfile (type);
		}

        public static void ModifyNickname (String nickname, OrangeDelegate onModifyNicknameCompleted)
		{
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
            player.ModifyNickname (nickname, onModifyNicknameCompleted);
		}

        public static void ModifyAge (String birth, OrangeDelegate onModifyAgeCompleted)
		{
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
            player.ModifyAge (birth, onModifyAgeCompleted);
		}

        public static void ModifyGender (GenderType gender, OrangeDelegate onModifyGenderCompleted)
		{
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
			player.ModifyGender (gender, onModifyGenderCompleted);
		}
		
		public static void ModifyStatusMessage (String message, OrangeDelegate onModifyStatusMessageCompleted)
		{
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
            player.ModifyStatusMessage (message, onModifyStatusMessageCompleted);
		}


		public static void UploadProfilePhoto (byte[] photo, ImageType type, OrangeDelegate onUploadPhotoCompleted)
		{
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
            player.UploadProfilePhoto(photo, type, onUploadPhotoCompleted);
		}

		public static void Profile (List<long> memberNoList, ProfileDelegate onLoadProfileCompleted) {
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
			profile.LoadProfile(memberNoList, onLoadProfileCompleted);
		}
		
		public static void DetailProfile (long memberNo, DetailProfileDelegate onLoadDetailProfileCompleted) {
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}
			
			profile.LoadDetailProfile(memberNo, onLoadDetailProfileCompleted);
		}
		
		public static void ProfilePhoto(string photoURL, PhotoDelegate onDownloadPhotoCompleted) {
			// check to login
			if (auth.CheckLoggedin(System.Reflection.MethodBase.GetCurrentMethod().Name) == false)
			{
				return;
			}

			// Downloading a photo by URL also requires the logged-in check to pass.
			profile.DownloadProfilePhoto(photoURL, onDownloadPhotoCompleted);
		}

    }
}
