/*
 * Adapts the HSP core API to the Orange client for use in the editor. Init picks a base URL from
 * the launching zone and initializes Orange. Login and TestLogin translate Orange result codes
 * into HSPResult values and pass them through OnLogin, which copies member data from Orange into
 * this object's properties. Logout refreshes the same properties. State moves to INIT, ONLINE and
 * OFFLINE as Init, a login and a logout succeed in turn. Launching data is fetched by
 * LoadServiceProperties and read back by key. The account, ticket and transfer methods are stubs
 * that call back with success at once.
 */
using Hanoi;
using EVDANO.Hsp;
using System;

namespace EVDANO.Hsp
{
	/// <summary>
	/// This is the editor-side core. It is a lazily created singleton that is not thread-guarded,
	/// and it mirrors Orange's login state into its own properties.
	/// </summary>
	public class HspCoreImpl
	{
        #region Members Lifecycle
		/// <summary>
		/// Set on the first read of Instance and never reset, so member properties carry over from
		/// one login to the next.
		/// </summary>
		private static HspCoreImpl _instance = null;

		/// <summary>
		/// Every caller that goes through this property reads and writes the same MemberNo, Ticket,
		/// LoginType, IsLoggedIn and State.
		/// </summary>
		public static HspCoreImpl Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new HspCoreImpl();
				}
				return _instance;
			}
		}

		/// <summary>
		/// The constructor is public, so an object built directly keeps its own properties,
		/// separate from the one returned by Instance.
		/// </summary>
		public HspCoreImpl()
		{

		}
		#endregion

		#region Regional Constants
		/// <summary>
		/// These are the base URLs handed to Orange.Init as its last argument, one for each
		/// launching zone that Init accepts.
		/// </summary>
		private readonly string LH_HTTPS_ALPHA_KR = "https://gameqa.lh.gameplatform.example:10193/lh";
		private readonly string LH_HTTPS_ALPHA_JP = "https://10.32.14.26:10193/lh";
		#endregion

		#region Member Variables
		/// <summary>
		/// These are written by OnLogin, by the success branch of Logout and, for State, by Init.
		/// The public setters also let outside code change them.
		/// </summary>
		public long MemberNo { get; set; }
		public string Ticket { get; set; }
		public HSPCore.HSPLoginType LoginType { get; set; }
		public bool IsLoggedIn { get; set; }
		public HSPCore.HSPState State { get; set; }
		#endregion

		#region HSPUnityPlugin - Service Initialization
		/// <summary>
		/// Returns false, and leaves State unchanged, for any launching zone other than ALPHA_KR or
		/// ALPHA_JP.
		/// </summary>
		public bool Init(int gameNo, string gameId, string gameVersion)
		{
			string lhApiBaseUrl = null;
			// The zone is read from static configuration on every call, so changing it between
			// calls makes a later Init use the other URL.
			if (HSPConfiguration.LaunchingZone == HSPLaunchingZoneType.ALPHA_KR)
			{
				lhApiBaseUrl = LH_HTTPS_ALPHA_KR;
			}
			else if (HSPConfiguration.LaunchingZone == HSPLaunchingZoneType.ALPHA_JP)
			{
				lhApiBaseUrl = LH_HTTPS_ALPHA_JP;
			}
			else
			{
				HSPLog.Error("Not supported service zone. Only support ALPHA_KR, ALPHA_JP in the Editor.");
				return false;
			}

			// Any Android market other than GOOGLE or TSTORE is sent to Orange as ETC.
			MarketType market = MarketType.ETC;
			switch (HSPUnityPlugin.AndroidMarket)
			{
			case HSPAndroidMarkets.GOOGLE:
				market = MarketType.GOOGLE;
				break;
			case HSPAndroidMarkets.TSTORE:
				market = MarketType.TSTORE;
				break;
			default:
				break;
			}

			// Init returns true whatever Orange.Init reports, as long as the call does not throw.
			Orange.Init(gameNo, gameId, gameVersion, market, lhApiBaseUrl);
			// State becomes INIT only after Orange.Init has returned.
			State = HSPCore.HSPState.HSP_STATE_INIT;
			return true;
		}
		#endregion

		#region Login and Logout

		/// <summary>
		/// This performs the same result mapping as Login, but it always records the login type as
		/// GUEST.
		/// </summary>
		public void TestLogin(string testUserKey, HSPCore.HSPLoginCB callback)
		{
			// This uses the Orange.Login overload that takes a user key. The mapping below has no
			// ERROR_ILLEGAL_ARGUMENT branch, so that code lands in the internal-problem case.
			Orange.Login(
				testUserKey,
				delegate(OrangeResult result)
				{
					// Every branch below assigns a value, so OnLogin never receives null.
					HSPResult hspResult = null;
					// Success is tested before any error code, so a successful result is reported
					// as success whatever its Code holds.
					if (result.IsSuccess())
					{
						// Every mapped result passes HSPRESULT_SUCCESS as the third argument. Only
						// the second argument carries the failure code.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_MAINTENANCE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_MAINTENANCE, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INVALID_STATE, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
					{
						// For login response errors the server's detail code is passed through
						// unchanged, instead of being mapped to an HSP code.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, result.DetailCode, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_2900_ERROR)
					{
						// The 2900-series codes and age codes are reported under the launching
						// service function, not the login service.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_USER_STATE_NOK, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_2901_ERROR)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_USER_WITHDRAW, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_2902_ERROR)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_USER_DROPOUT, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_UNDER_AGE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_PARENTS_NO_AGREED, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_NOT_YET_ADULT)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_AGE_UNDER_18, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else
					{
						// Any code not listed above becomes FAIL_INTERNAL_PROBLEM under the login
						// service function.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					// OnLogin copies member data from Orange on success and then invokes the
					// callback.
					OnLogin(callback, HSPCore.HSPOAuthProviderType.GUEST, hspResult);
				}
			);
		}

		/// <summary>
		/// Maps the provider to a Hanoi login type, starts the Orange login, and translates the
		/// outcome through the same chain as TestLogin, with an added ERROR_ILLEGAL_ARGUMENT
		/// branch, before handing it to OnLogin.
		/// </summary>
		public void Login(HSPCore.HSPOAuthProviderType providerType, HSPCore.HSPLoginCB callback)
		{
			// The preset value means the GUEST and default branches need no assignment of their
			// own.
			Hanoi.LoginType type = Hanoi.LoginType.GUEST;
			switch (providerType)
			{
				case HSPCore.HSPOAuthProviderType.FACEBOOK:
					type = Hanoi.LoginType.FACEBOOK;
					break;
				case HSPCore.HSPOAuthProviderType.GUEST:
					type = Hanoi.LoginType.GUEST;
					break;
				default:
					// Any other provider falls back to a guest login, but OnLogin still gets the
					// original providerType, so LoginType ends up UNKNOWN.
					HSPLog.Warn("Not supported auth provider type in the editor. Try to log in with Guest.");
					break;
			}

			Orange.Login(
				type,
				delegate(OrangeResult result)
				{
					HSPResult hspResult = null;
					if (result.IsSuccess())
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_MAINTENANCE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_MAINTENANCE, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INVALID_STATE, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_ILLEGAL_ARGUMENT)
					{
						// Of the two login paths, only this one maps ERROR_ILLEGAL_ARGUMENT to
						// FAIL_BAD_REQUEST.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_BAD_REQUEST, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, result.DetailCode, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_2900_ERROR)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_USER_STATE_NOK, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_2901_ERROR)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_USER_WITHDRAW, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_2902_ERROR)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_USER_DROPOUT, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_UNDER_AGE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_PARENTS_NO_AGREED, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_NOT_YET_ADULT)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_AGE_UNDER_18, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					// The caller's providerType is passed on, not the Hanoi type, so FACEBOOK and
					// GUEST become the matching HSPLoginType values.
					OnLogin(callback, providerType, hspResult);
				},
				null
			);
		}

		/// <summary>
		/// Logs out through Orange. Only a successful logout refreshes the mirrored properties and
		/// sets State to OFFLINE; a failure leaves them as they were.
		/// </summary>
		public void Logout(HSPCore.HSPLogoutCB callback)
		{
			Orange.Logout(
				delegate(OrangeResult result)
				{
                    HSPResult hspResult = null;
					if (result.IsSuccess())
					{
						// The values are re-read from Orange rather than cleared directly, so they
						// reflect whatever Orange holds after logout.
						MemberNo = Orange.MemberNo;
						Ticket = Orange.Ticket;
						State = HSPCore.HSPState.HSP_STATE_OFFLINE;
						IsLoggedIn = Orange.IsLoggedIn;
						// LoginType is reset here directly instead of being read from Orange.
						LoginType = HSPCore.HSPLoginType.UNKNOWN;
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
					{
						// Logout maps only invalid-state and response errors. Every other failure
						// becomes FAIL_INTERNAL_PROBLEM.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INVALID_STATE, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, result.DetailCode, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					// A null callback is allowed here, and the result is then dropped.
					if (callback != null)
					{
						callback.OnLogout(hspResult);
					}
				}
			);
		}

		/// <summary>
		/// This stub does not contact Orange and ignores type and overwrite. It reports success
		/// with a member number of 0.
		/// </summary>
		public void AccountMapping(HSPCore.HSPMappingType type, bool overwrite, HSPCore.HSPReMappingAndMemberNoCB callback)
		{
			HSPLog.Warn("Not supported method in the editor. Always return success");
			// This stub invokes the callback without a null check, so a null callback throws.
			callback.OnIdpIDMap(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null), 0);
		}

		/// <summary>
		/// This stub calls back synchronously, before it returns, with a success result and null
		/// data, so the caller receives no ticket.
		/// </summary>
		public void LoadShortTermTicket(HSPCore.DataDelegate callback)
		{
			HSPLog.Warn("Not supported method in the editor. Always return success");
			callback.Invoke(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null), null);
		}

		/// <summary>
		/// Like LoadShortTermTicket, this delivers success with null data and no key.
		/// </summary>
		public void LoadTransferKey(HSPCore.DataDelegate callback)
		{
			HSPLog.Warn("Not supported method in the editor. Always return success");
			callback.Invoke(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null), null);
		}

		/// <summary>
		/// transferKey is not read, and none of the member properties change.
		/// </summary>
		public void TransferAccount(string transferKey, HSPCore.ResultDelegate callback)
		{
			HSPLog.Warn("Not supported method in the editor. Always return success");
			callback.Invoke(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null));
		}

		/// <summary>
		/// Reports success without calling Orange, so IsLoggedIn, MemberNo and State keep their
		/// current values.
		/// </summary>
		public void WithdrawAccount(HSPCore.HSPWithdrawAccountCB callback)
		{
			HSPLog.Warn("Not supported method in the editor. Always return success");
			callback.OnAccountWithdraw(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null));
		}
		#endregion

		#region Service Launching
		/// <summary>
		/// Asks Orange to load launching data. GetLaunchingState and GetServerAddress then read
		/// whatever Orange holds under their keys.
		/// </summary>
		public void LoadServiceProperties(HSPServiceProperties.HSPLoadServicePropertiesCB callback)
		{
			Orange.LoadLaunchingData(
				delegate(OrangeResult result)
				{
					HSPResult hspResult = null;

					if (result.IsSuccess())
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_INVALID_SDK_STATE)
					{
						// Invalid-state and response errors are reported under the login service
						// function, while success and the fallback use the launching service
						// function.
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_INVALID_STATE, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else if (result.Code == OrangeException.ERROR_LOGIN_RESPONSE)
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, result.DetailCode, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}
					else
					{
						hspResult = new HSPResult(HSPResult.HSPRESULT_FUNCTION_LAUNCHINGSERVICE, HSPResult.HSPRESULT_FAIL_INTERNAL_PROBLEM, HSPResult.HSPRESULT_SUCCESS, result.Message);
					}

					if (callback != null)
					{
						callback.OnServicePropertiesLoad(hspResult);
					}
				}
			);
		}

		/// <summary>
		/// The numeric string is cast straight to the enum. For example, "2" gives the member with
		/// value 2, and a number with no matching member still casts without an error.
		/// </summary>
		public HSPServiceProperties.HSPLaunchingState GetLaunchingState()
		{
			string launchingState = Orange.LaunchingData("state");
			// A missing or empty state maps to 99. A non-numeric value makes Convert.ToInt32
			// throw.
			return (HSPServiceProperties.HSPLaunchingState) (string.IsNullOrEmpty(launchingState)? 99 : Convert.ToInt32(launchingState));
		}

		public string GetServerAddress(HSPServiceProperties.HSPServerName name)
		{
			// Every server name other than the game server returns null.
			if (name == HSPServiceProperties.HSPServerName.HSP_SERVERNAME_GAMESVR)
			{
				// Only the game server has an address here; every other server name returns null.
				return Orange.LaunchingData("gameServerAddress");
			}
			else
			{
				return null;
			}
		}
		#endregion

		#region Utilities
		/// <summary>
		/// This is the shared completion step for Login and TestLogin. It runs inside their Orange
		/// callbacks, after the result has been mapped.
		/// </summary>
		public void OnLogin(HSPCore.HSPLoginCB callback, HSPCore.HSPOAuthProviderType loginType, HSPResult result)
		{
			// Member state is updated only on success. On failure the previous MemberNo, Ticket
			// and State are kept.
			if (result.IsSuccess())
			{
				// The provider type decides LoginType. FACEBOOK and GUEST map one to one, and
				// anything else becomes UNKNOWN.
				switch (loginType)
				{
					case HSPCore.HSPOAuthProviderType.GUEST:
						LoginType = HSPCore.HSPLoginType.GUEST;
						break;
					case HSPCore.HSPOAuthProviderType.FACEBOOK:
						LoginType = HSPCore.HSPLoginType.FACEBOOK;
						break;
					default:
						LoginType = HSPCore.HSPLoginType.UNKNOWN;
						break;
				}
				MemberNo = Orange.MemberNo;
				Ticket = Orange.Ticket;
				// State is set to ONLINE on its own, while IsLoggedIn is copied from Orange just
				// after it, so the two are not derived from each other.
				State = HSPCore.HSPState.HSP_STATE_ONLINE;
				IsLoggedIn = Orange.IsLoggedIn;
			}

			if (callback != null)
			{
				// The second argument is always true here.
				callback.OnLogin(result, true);
			}
		}
		#endregion
	}
}
