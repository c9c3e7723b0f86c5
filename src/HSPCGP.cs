/*
 * Handles cross-promotion through two APIs over HspNativeBridge. The current one treats a single
 * promotion: CheckPromotion and SendCustomData send commands whose replies reach a callback, while
 * LaunchPromotion, CompletePromotion and every HSPPromotionInfo getter read a value back
 * synchronously through CgpGet or PromoInfoGet. The deprecated one, inside the hsp_deprecated
 * regions, lists several promotions by shape: GetPromotionInfo(HSPShapeType) parses a string of
 * bridge indices into HSPPromotionItem objects, whose indices then go to the item getters and to
 * the item overloads of LaunchPromotion and CompletePromotion. Several getters and both completion
 * calls come in two forms picked by isInstall, each mapped to its own command.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using EVDANO.Hsp;

public class HSPCGP
{
    #region hsp_deprecated
    public interface HSPCheckPromotionCB
    {
        /// <summary>
        /// Reports the state of the one current promotion as an HSPPromotionState code.
        /// </summary>
        void OnCheckPromotion(HSPPromotionState promotionState, HSPResult result);
    }

    public interface HSPSendCustomDataCB
    {
        void OnSendCustomData(HSPResult result);
    }

    public interface HSPCheckPromotionMapCB
    {
        void OnCheckPromotion(Dictionary<int, int> promotionStateMap, HSPResult hspResult);
    }

    /// <summary>
    /// Cast to int for GetPromotionList, so NORMAL is sent as 0, ENDING as 1 and FREECHARGE as 2.
    /// </summary>
    public enum HSPShapeType
    {
        NORMAL,
        ENDING,
        FREECHARGE,
    }


    public enum HSPPromotionState
    {
        /// <summary>
        /// Values are fixed explicitly, so these codes stay the same if members are reordered.
        /// </summary>
        HSP_CGP_NONE = 0,
        HSP_CGP_PROMOTION_EXISTS = 1,
        HSP_CGP_REWARD_REQUIRED = 2,
        HSP_CGP_PROMOTION_REWARD_EXISTS = 3
    }

    /// <summary>
    /// Holds no fields; every getter asks the bridge about the current promotion, so any two
    /// instances read from the same source.
    /// </summary>
    public class HSPPromotionInfo
    {
        public int GetPromotionId()
        {
            return HspNativeBridge.PromoInfoGet<int>(HSPCGPEnum.HspPromoInfoFunc.GetPromotionId);
        }
        public int GetTypeCode()
        {
            return HspNativeBridge.PromoInfoGet<int>(HSPCGPEnum.HspPromoInfoFunc.GetTypeCode);
        }
        public string GetEventUrl(bool isInstall = false)
        {
            // isInstall only picks which command is sent; nothing besides the command reaches the
            // bridge.
            return
                isInstall ?
                HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetEventUrlInstall)
                : HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetEventUrlNone)
                ;
        }
        public string GetRewardCode(bool isInstall = false)
        {
            return
                isInstall ?
                HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetRewardCodeInstall)
                : HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetRewardCodeNone)
                ;
        }
        public int GetRewardValue(bool isInstall = false)
        {
            // Unlike the other getters, this one also passes isInstall to the bridge as an
            // argument, on top of choosing the command.
            return
                isInstall ?
                HspNativeBridge.PromoInfoGet<int>(HSPCGPEnum.HspPromoInfoFunc.GetRewardValueInstall, isInstall)
                : HspNativeBridge.PromoInfoGet<int>(HSPCGPEnum.HspPromoInfoFunc.GetRewardValueNone, isInstall)
                ;
        }
        public string GetBubbleText(bool isInstall = false)
        {
            return
                isInstall ?
                HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetBubbleTextInstall)
                : HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetBubbleTextNone)
                ;
        }
        public string GetButtonUrl(bool isInstall = false)
        {
            return
                isInstall? 
                HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetButtonUrlInstall)
                : HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetButtonUrlNone)
                ;
        }
        public string GetPromotionBannerPortUrl(bool isInstall = false)
        {
            return
                isInstall ?
                HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetPromotionBannerPortUrlInstall)
                : HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetPromotionBannerPortUrlNone)
                ;
        }
        public string GetPromotionBannerLandUrl(bool isInstall = false)
        {
            return
                isInstall ?
                HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetPromotionBannerLandUrlInstall)
                : HspNativeBridge.PromoInfoGet<string>(HSPCGPEnum.HspPromoInfoFunc.GetPromotionBannerLandUrlNone)
                ;
        }
    }

    /// <summary>
    /// Carries only a bridge-side index; the item's data stays on the native side and is fetched on
    /// each getter call.
    /// </summary>
    public class HSPPromotionItem : IDisposable
    {
        /// <summary>
        /// Index read from the GetPromotionList string; it names the item in every bridge call and
        /// in release.
        /// </summary>
        private int _index;

        public HSPPromotionItem(int index)
        {
            _index = index;
        }

        public void Dispose()
        {
            // Releases this item's index on the bridge side.
            HspNativeBridge.ReleaseObject(_index);
        }

        /// <summary>
        /// Exposes the raw index so the static LaunchPromotion and CompletePromotion overloads can
        /// name the item.
        /// </summary>
        public int GetHSPPromotionItemId()
        {
            return _index;
        }

        public int GetPromotionId()
        {
            // Each getter sends its own command plus the index, so the bridge answers for this
            // item only.
            return HspNativeBridge.PromoItemGet<int>(HSPCGPEnum.HspPromoItemFunc.GetPromotionId, _index);
        }
        public int GetPromotionType()
        {
            return HspNativeBridge.PromoItemGet<int>(HSPCGPEnum.HspPromoItemFunc.GetPromotionType, _index);
        }
        public int GetTypeCode()
        {
            return HspNativeBridge.PromoItemGet<int>(HSPCGPEnum.HspPromoItemFunc.GetTypeCode, _index);
        }
        public string GetEventUrl()
        {
            return HspNativeBridge.PromoItemGet<string>(HSPCGPEnum.HspPromoItemFunc.GetEventUrl, _index);
        }
        public string GetRewardCode()
        {
            return HspNativeBridge.PromoItemGet<string>(HSPCGPEnum.HspPromoItemFunc.GetRewardCode, _index);
        }
        public int GetRewardValue()
        {
            return HspNativeBridge.PromoItemGet<int>(HSPCGPEnum.HspPromoItemFunc.GetRewardValue, _index);
        }
        public string GetBubbleText()
        {
            return HspNativeBridge.PromoItemGet<string>(HSPCGPEnum.HspPromoItemFunc.GetBubbleText, _index);
        }
        public string GetButtonUrl()
        {
            return HspNativeBridge.PromoItemGet<string>(HSPCGPEnum.HspPromoItemFunc.GetButtonUrl, _index);
        }
        public string GetPromotionBannerPortUrl()
        {
            return HspNativeBridge.PromoItemGet<string>(HSPCGPEnum.HspPromoItemFunc.GetPromotionBannerPortUrl, _index);
        }
        public string GetPromotionBannerLandUrl()
        {
            return HspNativeBridge.PromoItemGet<string>(HSPCGPEnum.HspPromoItemFunc.GetPromotionBannerLandUrl, _index);
        }
    }
    #endregion hsp_deprecated


    /// <summary>
    /// Method : CheckPromotion
    /// </summary>
    /// <param name="callback">HSPCallback</param>
    /// <returns>true</returns>
    public static bool CheckPromotion(HSPCheckPromotionCB callback)
    {
        // Returns true right after sending the request; the check's outcome arrives only through
        // the callback.
        HspNativeBridge.CgpCall(HSPCGPEnum.HspCgpFunc.CheckPromotion, callback);
        return true;
    }

    /// <summary>
    /// Method : GetPromotionInfo
    /// </summary>
    /// <returns>HSPPromotionInfo</returns>
    public static HSPPromotionInfo GetPromotionInfo()
    {
        // Builds a new stateless wrapper without any bridge call; data is read only when its
        // getters run.
        return new HSPPromotionInfo();
    }

    /// <summary>
    /// Method : LaunchPromotion
    /// </summary>
    /// <returns>bool</returns>
    public static bool LaunchPromotion()
    {
        // as a boolean
        return HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.LaunchPromotion);
    }

    /// <summary>
    /// Method : CompletePromotion
    /// </summary>
    /// <param name="isInstall">bool isInstall</param>
    /// <returns>bool</returns>
    public static bool CompletePromotion(bool isInstall = false)
    {
        // Install and non-install completion map to separate commands; the returned bool is the
        // bridge's answer.
        return
            isInstall ?
            HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.CompletePromotionInstall)
            : HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.CompletePromotionNone)
            ;
    }

    /// <summary>
    /// Method : SendCustomData
    /// </summary>
    /// <param name="key">RewardCode</param>
    /// <param name="value">RewardValue</param>
    /// <param name="callback">HSPCallback</param>
    public static void SendCustomData(string key, long value, HSPSendCustomDataCB callback)
    {
        // key and value go to the bridge in that order, after the callback.
        HspNativeBridge.CgpCall(HSPCGPEnum.HspCgpFunc.SendCustomData, callback, key, value);
	}

    #region hsp_deprecated

    /// <summary>
    /// Method : CheckPromotion
    /// </summary>
    /// <param name="callback">HSPCallback</param>
    /// <returns>bool</returns>
    public static bool CheckPromotion(HSPCheckPromotionMapCB callback)
    {
        // Differs from the other CheckPromotion only by callback type, which selects the
        // map-returning command.
        HspNativeBridge.CgpCall(HSPCGPEnum.HspCgpFunc.CheckPromotionMap, callback);
        return true;
    }

    /// <summary>
    /// Method : GetPromotionInfo
    /// </summary>
    /// <param name="shapeType">int ShapeTypeCode</param>
    /// <returns>List of HSPPromotionItem</returns>
    public static List<HSPPromotionItem> GetPromotionInfo(HSPShapeType shapeType)
    {
        // Filled only when the bridge returns a string; otherwise the method returns null rather
        // than this empty list.
        List<HSPPromotionItem> promotionItemList = new List<HSPPromotionItem>();

        // The shape is sent as its int value, 0 to 2.
        string itemIndexStrings = HspNativeBridge.CgpGet<string>(HSPCGPEnum.HspCgpFunc.GetPromotionList, (int)shapeType);
        if(null != itemIndexStrings)
        {
            // GetIntValue takes the string by ref and reads from its front, so each call consumes
            // one number; the first is the item count.
            int count = NativePluginUtil.StringBuilder.GetIntValue(ref itemIndexStrings);

            for(int i=0; i<count; ++i)
            {
                // Each later read yields one item index; with a count of 3 the loop reads three
                // more numbers and builds three items in that order.
                int itemIndex = NativePluginUtil.StringBuilder.GetIntValue(ref itemIndexStrings);
                promotionItemList.Add(new HSPPromotionItem(itemIndex));
            }        
            // Items are handed over unreleased; disposing each one frees its index on the bridge.
            return promotionItemList;
        }
        // A null from the bridge gives null, so callers must tell null apart from an empty list.
        return null;
    }

    /// <summary>
    /// Method : LaunchPromotion
    /// </summary>
    /// <param name="item">HSPPromotionItem</param>
    /// <returns>bool</returns>
    public static bool LaunchPromotion(HSPPromotionItem item)
    {
        // as a boolean
        return HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.LaunchPromotionItem, item.GetHSPPromotionItemId());
    }

    /// <summary>
    /// Method : CompletePromotion
    /// </summary>
    /// <param name="item">HSPPromotionItem</param>
    /// <param name="isInstall">bool</param>
    /// <returns>bool</returns>
    public static bool CompletePromotion(HSPPromotionItem item, bool isInstall = false)
    {
        // item must not be null, since its index is read for either command.
        return
        isInstall ?
        HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.CompletePromotionInstallItem, item.GetHSPPromotionItemId())
        : HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.CompletePromotionNoneItem, item.GetHSPPromotionItemId())
        ;
	}

	/// <summary>
	/// Method : LaunchPromotionListInWeb
	/// </summary>
	/// <returns>bool</returns>
	public static bool LaunchPromotionListInWeb()
	{
		// Takes no item or shape; the bool is whatever the bridge returns for this command.
		return HspNativeBridge.CgpGet<bool>(HSPCGPEnum.HspCgpFunc.LaunchPromotionList);
	}
    #endregion hsp_deprecated
}
