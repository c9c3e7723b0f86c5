// Stand-in for the HSP SDK's native bridge (the phone's native HSP library). Core calls go to the
// game's editor implementation HspCoreImpl (sign-in on this machine through Hanoi.Orange),
// so that HSPCore's reads of HspCoreImpl.Instance hold what the login set; transfer codes are
// issued and checked by the sign-in stand-in (Hanoi.Component.Auth). Configuration values
// are kept here. Amigo, CGP, Twitter and the core calls HspCoreImpl has no method for are not
// available here: their callbacks get a failed HSPResult.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace EVDANO.Hsp
{
    public static class HspNativeBridge
    {
        public enum TwitterApis
        {
            LOGIN,
            LOGOUT,
            VERIFY_AUTHENTICATION,
            FEED,
            FEED_SCREEN_SHOT,
            FEED_IMAGE,
            FEED_BY_UI,
            FEED_SCREEN_SHOT_BY_UI,
            FEED_IMAGE_BY_UI,
            REQUEST_USER_NAME,
            REQUEST_FRIEND_LIST,
            REQUEST_FRIEND_INFOS,
        }

        /// <summary>Configuration values by contract (and key, for Generic).</summary>
        private static Dictionary<string, object> m_config = new Dictionary<string, object>();

        public static T CoreGet<T>(HspCoreContract contract, params object[] args)
        {
            HspCoreImpl core = HspCoreImpl.Instance;
            switch (contract)
            {
                case HspCoreContract.Initialize:
                    // gameNo, gameId, gameVersion, object name
                    return (T)(object)core.Init((int)args[0], (string)args[1], (string)args[2]);
                case HspCoreContract.GetState:
                    return (T)(object)(int)core.State;
                default:
                    return default(T);
            }
        }

        public static void CoreCall(HspCoreContract contract, object callback, params object[] args)
        {
            HspCoreImpl core = HspCoreImpl.Instance;
            switch (contract)
            {
                case HspCoreContract.Login:
                    core.Login(HSPCore.HSPOAuthProviderType.GUEST, (HSPCore.HSPLoginCB)callback);
                    break;
                case HspCoreContract.LoginWithProvider:
                    core.Login((HSPCore.HSPOAuthProviderType)(int)args[0], (HSPCore.HSPLoginCB)callback);
                    break;
                case HspCoreContract.Logout:
                    core.Logout((HSPCore.HSPLogoutCB)callback);
                    break;
                case HspCoreContract.WithdrawAccount:
                    core.WithdrawAccount((HSPCore.HSPWithdrawAccountCB)callback);
                    break;
                case HspCoreContract.RequestReMappingToAccount:
                    core.AccountMapping((HSPCore.HSPMappingType)(int)args[0], (bool)args[1], (HSPCore.HSPReMappingAndMemberNoCB)callback);
                    break;
                case HspCoreContract.LoadShortTermTicket:
                    core.LoadShortTermTicket((HSPCore.DataDelegate)callback);
                    break;
                case HspCoreContract.LoadTransferKey:
                    // The sign-in stand-in issues the code that names the signed-in member.
                    ((HSPCore.DataDelegate)callback)(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null), Hanoi.Component.Auth.IssueTransferKey(core.MemberNo));
                    break;
                case HspCoreContract.TransferAccount:
                    // A code the sign-in stand-in issued names the account taken over; the next login signs in as it.
                    if (!Hanoi.Component.Auth.Transfer((string)args[0]))
                    {
                        ((HSPCore.ResultDelegate)callback)(new HSPResult(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, HSPResult.HSPRESULT_FAIL_BAD_REQUEST, HSPResult.HSPRESULT_SUCCESS, "Invalid transfer key."));
                        break;
                    }
                    core.TransferAccount((string)args[0], (HSPCore.ResultDelegate)callback);
                    break;
                default:
                    NotAvailable(HSPResult.HSPRESULT_FUNCTION_LOGINSERVICE, contract.ToString(), callback);
                    break;
            }
        }

        public static T ConfigGet<T>(HspConfigContract contract, string key = null)
        {
            object value;
            if (m_config.TryGetValue(contract + "/" + key, out value))
            {
                return (T)value;
            }
            return default(T);
        }

        public static void ConfigCall(HspConfigContract contract, object value)
        {
            m_config[contract + "/"] = value;
        }

        public static void ConfigCall(HspConfigContract contract, string key, string value)
        {
            m_config[contract + "/" + key] = value;
        }

        public static void AmigoCall(DeprecatedCommand.AmigoFunc func, object callback, params object[] args)
        {
            NotAvailable(HSPResult.HSPRESULT_FUNCTION_PLUGIN, "Amigo." + func, callback);
        }

        public static void CgpCall(HSPCGPEnum.HspCgpFunc func, object callback, params object[] args)
        {
            NotAvailable(HSPResult.HSPRESULT_FUNCTION_PLUGIN, "CGP." + func, callback);
        }

        public static T CgpGet<T>(HSPCGPEnum.HspCgpFunc func, params object[] args)
        {
            return default(T);
        }

        public static T PromoInfoGet<T>(HSPCGPEnum.HspPromoInfoFunc func, params object[] args)
        {
            return default(T);
        }

        public static T PromoItemGet<T>(HSPCGPEnum.HspPromoItemFunc func, int index)
        {
            return default(T);
        }

        public static void ReleaseObject(int index)
        {
        }

        public static void TwitterCall(int api, object callback, params object[] args)
        {
            NotAvailable(HSPResult.HSPRESULT_FUNCTION_PLUGIN, "Twitter." + (TwitterApis)api, callback);
        }

        /// <summary>
        /// Answers the callback (an HSP callback interface or delegate) with a failed HSPResult;
        /// its other arguments are empty.
        /// </summary>
        private static void NotAvailable(int function, string name, object callback)
        {
            HSPLog.Warn(name + " is not available here.");
            if (callback == null)
            {
                return;
            }
            HSPResult result = new HSPResult(function, HSPResult.HSPRESULT_FAIL_NOT_SUPPORTED, HSPResult.HSPRESULT_SUCCESS, name + " is not available here.");
            MethodInfo method = callback is Delegate ? callback.GetType().GetMethod("Invoke") : callback.GetType().GetInterfaces()[0].GetMethods()[0];
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (type == typeof(HSPResult))
                {
                    values[i] = result;
                }
                else if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
                {
                    values[i] = Activator.CreateInstance(type);
                }
            }
            method.Invoke(callback, values);
        }
    }
}
