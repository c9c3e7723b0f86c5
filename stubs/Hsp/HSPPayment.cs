// Stand-in for the HSP SDK's store billing (HSPPayment). No store is reached here: a purchase
// answers unpaid (the user cancelled, 524296) unless a test's own call to SetPaidForTest has set
// it paid; a paid purchase waits in HSPItemDelivery. Product infos answer that the store is not
// available.
using System.Collections.Generic;
using UnityEngine;

public class HSPPayment
{
    public interface HSPPurchaseCB
    {
        void OnPurchase(HSPResult result);
    }

    public interface HSPProductInfosCB
    {
        void onProductInfos(List<HSPPaymentProductInfo> productInfos, HSPResult result);
    }

    public interface HSPGoogleProductInfoCB
    {
        void onProductInfos(List<GoogleProductInfo> googleProductInfoList);
    }

    public interface HSPStoreProductInfoCB
    {
        void onProductInfos(List<StoreProductInfo> storeProductInfoList);
    }

    private static bool m_paid = false;

    /// <summary>For tests only: makes the following purchases paid (true) or unpaid (false).</summary>
    public static void SetPaidForTest(bool paid)
    {
        m_paid = paid;
    }

    public static void Purchase(string productId, HSPPurchaseCB callback)
    {
        if (!m_paid)
        {
            Debug.Log("[HSP payment] " + productId + ": not paid");
            callback.OnPurchase(new HSPResult(HSPResult.HSPRESULT_FUNCTION_PAYMENT, HSPResult.HSPRESULT_FAIL_USER_CANCELED, HSPResult.HSPRESULT_SUCCESS, "User canceled."));
            return;
        }
        Debug.Log("[HSP payment] " + productId + ": paid");
        HSPItemDelivery.AddPurchase();
        callback.OnPurchase(new HSPResult(HSPResult.HSPRESULT_FUNCTION_PAYMENT, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null));
    }

    public static void LoadProductInfos(HSPProductInfosCB callback)
    {
        callback.onProductInfos(new List<HSPPaymentProductInfo>(), new HSPResult(HSPResult.HSPRESULT_FUNCTION_PAYMENT, HSPResult.HSPRESULT_FAIL_NOT_SUPPORTED, HSPResult.HSPRESULT_SUCCESS, "The store is not available here."));
    }
}
