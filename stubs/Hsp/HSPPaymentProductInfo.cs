// Stand-in for the HSP SDK's store product info (HSPPaymentProductInfo): a product id and its price.
using System;

public class HSPPaymentProductInfo : IDisposable
{
    private string m_productId;
    private double m_price;

    public string GetProductID() { return m_productId; }

    public double GetPrice() { return m_price; }

    public void Dispose() { }
}
