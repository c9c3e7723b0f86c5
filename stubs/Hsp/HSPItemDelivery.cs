// Stand-in for the HSP SDK's item delivery (HSPItemDelivery): hands back the paid purchases not yet
// delivered, with a transaction id for the game server.
using System;
using System.Collections.Generic;

public class HSPItemDelivery
{
    public interface HSPRequestItemDeliveryCB
    {
        void OnRequestItemDelivery(HSPResult result, long transactionId, List<HSPItemInfo> itemInfoList, string receipt);
    }

    public class HSPItemInfo
    {
        private long m_itemSequence;

        public HSPItemInfo(long itemSequence)
        {
            m_itemSequence = itemSequence;
        }

        public long GetItemSequence()
        {
            return m_itemSequence;
        }
    }

    /// <summary>Sequence numbers start from the time, so ids of different runs differ.</summary>
    private static long m_lastSequence = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    private static List<HSPItemInfo> m_undelivered = new List<HSPItemInfo>();

    /// <summary>A paid purchase, waiting for delivery.</summary>
    internal static void AddPurchase()
    {
        m_undelivered.Add(new HSPItemInfo(++m_lastSequence));
    }

    /// <summary>The transaction id is the sequence of the last purchase delivered (0 if none).</summary>
    public static void RequestItemDelivery(HSPRequestItemDeliveryCB callback)
    {
        List<HSPItemInfo> items = new List<HSPItemInfo>(m_undelivered);
        m_undelivered.Clear();
        long transactionId = items.Count > 0 ? items[items.Count - 1].GetItemSequence() : 0;
        callback.OnRequestItemDelivery(new HSPResult(HSPResult.HSPRESULT_FUNCTION_PAYMENT, HSPResult.HSPRESULT_SUCCESS, HSPResult.HSPRESULT_SUCCESS, null), transactionId, items, string.Empty);
    }
}
