// Stand-in for the HSP SDK's App Store product info (StoreProductInfo); only its name is used.
public class StoreProductInfo
{
}
