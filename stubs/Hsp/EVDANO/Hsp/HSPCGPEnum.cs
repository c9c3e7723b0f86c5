// Stand-in for the HSP SDK's cross-promotion command ids (HSPCGP's calls through HspNativeBridge).
namespace EVDANO.Hsp
{
    public class HSPCGPEnum
    {
        public enum HspCgpFunc
        {
            CheckPromotion,
            LaunchPromotion,
            CompletePromotionInstall,
            CompletePromotionNone,
            SendCustomData,
            CheckPromotionMap,
            GetPromotionList,
            LaunchPromotionItem,
            CompletePromotionInstallItem,
            CompletePromotionNoneItem,
            LaunchPromotionList,
        }

        public enum HspPromoInfoFunc
        {
            GetPromotionId,
            GetTypeCode,
            GetEventUrlInstall,
            GetEventUrlNone,
            GetRewardCodeInstall,
            GetRewardCodeNone,
            GetRewardValueInstall,
            GetRewardValueNone,
            GetBubbleTextInstall,
            GetBubbleTextNone,
            GetButtonUrlInstall,
            GetButtonUrlNone,
            GetPromotionBannerPortUrlInstall,
            GetPromotionBannerPortUrlNone,
            GetPromotionBannerLandUrlInstall,
            GetPromotionBannerLandUrlNone,
        }

        public enum HspPromoItemFunc
        {
            GetPromotionId,
            GetPromotionType,
            GetTypeCode,
            GetEventUrl,
            GetRewardCode,
            GetRewardValue,
            GetBubbleText,
            GetButtonUrl,
            GetPromotionBannerPortUrl,
            GetPromotionBannerLandUrl,
        }
    }
}
